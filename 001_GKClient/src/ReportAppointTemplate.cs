using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// Shows one row per appointment entry at a fixed 196 height, with no header row.
/// </summary>
public class ReportAppointTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public ReportAppointListItem itemTemplate;

	private List<MessageContentVO> contents;

	public void Awake() {
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem(this.GetItems);
		this.listView.numOfRows = new GKListView.NumOfRows(this.GetTotal);
		this.listView.heightForRowAtIndexPath = new GKListView.ItemHeight(this.GetHeight);
	}

	public override void Show(MessageSummaryVO message) {	
		base.Show(message);
		
		this.SetTitle(message.summaryTitle);
		this.contents = message.contentList;
		if (this.contents != null && this.contents.Count == 0) {
		}
		
		this.listView.ReloadData();
	}

	private IListItem GetItems(GKListView listView, int index) {
		ViewListItem item = null;
		
		item = listView.DequeueReusableItem(ReportAppointListItem.TypeName) as ReportAppointListItem;
		if (item == null) {
			item = listView.CreateNewItem(this.itemTemplate) as ReportAppointListItem;
		}
		(item as ReportAppointListItem).SetData(contents[index] as ReportAlliancePointContent);
		
		return item;
	}
	
	private int GetTotal(GKListView listView) {
		return contents == null ? 0 : contents.Count;
	}
	
	private float GetHeight(GKListView listView, int index) {
		return 196;
	}
}
