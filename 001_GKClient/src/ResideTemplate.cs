using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// Garrison report: a header at row 0, then entries at index-1, all sharing one measured height.
/// </summary>
public class ResideTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public ResideListItem itemTemplate;

	private List<MessageContentVO> resideList;

	/// <summary>
	/// Default height used until an item reports its own through ChangeHeight.
	/// </summary>
	int itemHeight = 310;

	public void Awake() {
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem(this.GetItems);
		this.listView.numOfRows = new GKListView.NumOfRows(this.GetTotal);
		this.listView.heightForRowAtIndexPath = new GKListView.ItemHeight(this.GetHeight);
	}

	public override void Show(MessageSummaryVO message) {	
		base.Show(message);
	
		this.SetTitle(message.summaryTitle);
		this.resideList = message.contentList;
		if (this.resideList != null && this.resideList.Count == 0) {

		}
		
		this.listView.ReloadData();
	}

	private IListItem GetItems(GKListView listView, int index) {
		ViewListItem item = null;
		
		if (index == 0) {
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
			if (item == null) {
				item = listView.CreateNewItem(this.headItemTemplate) as MessageHeadItem;
			}
			
			(item as MessageHeadItem).SetData(message.headbg, null);
		} else {
			item = listView.DequeueReusableItem(ResideListItem.TypeName) as ResideListItem;
			if (item == null) {
				// Data is bound only when the cell is created; a reused cell is not rebound.
				item = listView.CreateNewItem(this.itemTemplate) as ResideListItem;
				(item as ResideListItem).OnHeightChange += ChangeHeight;
				(item as ResideListItem).SetData(resideList[index - 1] as ResideContent);
			}
		}
		
		return item;
	}
	
	private int GetTotal(GKListView listView) {
		// The header row is always counted, so the count is never zero.
		return resideList == null ? 1: resideList.Count + 1;
	}

	void ChangeHeight(int height)
	{
		// Each height change reloads the whole list, and the last reported value applies to every
		// row.
		itemHeight = height;
		listView.ReloadData ();
	}

	private float GetHeight(GKListView listView, int index) {
		if (index == 0) {
			return MessageHeadItem.height;
		}
		
		return itemHeight;
	}
}
