using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class ReportTroopCapacityTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public ReportTroopCapacityListItem itemTemplate;
	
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
		
		item = listView.DequeueReusableItem(ReportTroopCapacityListItem.TypeName) as ReportTroopCapacityListItem;
		if (item == null) {
			item = listView.CreateNewItem(this.itemTemplate) as ReportTroopCapacityListItem;
		}
		(item as ReportTroopCapacityListItem).SetData(contents[index] as ReportTroopCapacityContent);
		
		return item;
	}
	
	private int GetTotal(GKListView listView) {
		return contents == null ? 0 : contents.Count;
	}
	
	private float GetHeight(GKListView listView, int index) {
		return 196;
	}
}
