/*
 * Shows a scout message as a header row bound to the first ScoutContent, followed by one
 * ScoutListItem per entry. Entry rows share one height, itemHeight, which starts at 1456. A row
 * can replace it through ChangeHeight, which then reloads the list. GetHeight adds 100 to that
 * height for every entry row. GetTotal always includes the header.
 */
using GKClient;
using System.Collections.Generic;
using GKClient;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class ScoutTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public ScoutListItem itemTemplate;

	private List<MessageContentVO> scoutList;

	/// <summary>
	/// Shared entry height, replaced by ChangeHeight.
	/// </summary>
	int itemHeight = 1456;

	public void Awake() {
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem(this.GetItems);
		this.listView.numOfRows = new GKListView.NumOfRows(this.GetTotal);
		this.listView.heightForRowAtIndexPath = new GKListView.ItemHeight(this.GetHeight);
	}

	public override void Show(MessageSummaryVO message) {	
		base.Show(message);
	
		this.SetTitle(message.summaryTitle);
		this.scoutList = message.contentList;
		if (this.scoutList != null && this.scoutList.Count == 0) {
		}
		
		this.listView.ReloadData();
	}

	private IListItem GetItems(GKListView listView, int index) {
		ViewListItem item = null;
		
		// The header gets the first scout entry, or null when there is none. Entry rows are offset
		// by one.
		if (index == 0) {
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
			if (item == null) {
				item = listView.CreateNewItem(this.headItemTemplate) as MessageHeadItem;
			}
			
			(item as MessageHeadItem).SetData(message.headbg, scoutList != null && scoutList.Count > 0 ? scoutList[0] : null);
		} else {
			item = listView.DequeueReusableItem(ScoutListItem.TypeName) as ScoutListItem;
			if (item == null) {
				// The height handler is subscribed once per created row.
				item = listView.CreateNewItem(this.itemTemplate) as ScoutListItem;
				(item as ScoutListItem).OnHeightChange += ChangeHeight;
				(item as ScoutListItem).SetData(scoutList[index - 1] as ScoutContent);
			}
		}
		
		return item;
	}

	private int GetTotal(GKListView listView) {
		// The header row is counted even when scoutList is null.
		return scoutList == null ? 1: scoutList.Count + 1;
	}

	void ChangeHeight(int height)
	{
		itemHeight = height;
		listView.ReloadData ();
	}

	private float GetHeight(GKListView listView, int index) {
		if (index == 0) {
			return MessageHeadItem.height;
		}
		
		// Example: with the default height, entry rows are 1456 + 100 = 1556 high.
		return itemHeight + 100;
	}
}
