using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// Shows one row per building-destroyed entry. headItemTemplate is assigned but no header row is
/// built.
/// </summary>
public class ReportBuildingDestroyTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public ReportBuildingDestroyListItem itemTemplate;
	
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
		
		item = listView.DequeueReusableItem(ReportBuildingDestroyListItem.TypeName) as ReportBuildingDestroyListItem;
		if (item == null) {
			item = listView.CreateNewItem(this.itemTemplate) as ReportBuildingDestroyListItem;
		}
		(item as ReportBuildingDestroyListItem).SetData(contents[index] as ReportAllianceBuildingDestroyContent);
		
		return item;
	}
	
	/// <summary>
	/// Zero rows when the content list is null; no extra header row is counted.
	/// </summary>
	private int GetTotal(GKListView listView) {
		return contents == null ? 0 : contents.Count;
	}
	
	private float GetHeight(GKListView listView, int index) {
		return 196;
	}
}
