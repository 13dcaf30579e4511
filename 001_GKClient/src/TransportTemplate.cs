/*
 * Shows a transport message as a header row followed by one TransportListItem per
 * TransportContent. Show sets the title from message.title and reloads the list. GetTotal adds one
 * row for the header, giving 1 when the list is null. GetItems binds the header with no entry and
 * binds each later row to transportList[index - 1]. Entry rows are a fixed 400 high.
 */
using GKClient;
using System.Collections.Generic;
using GKClient;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
public class TransportTemplate : BaseMessageContentTemplate
{
	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public TransportListItem itemTemplate;
	
	private List<MessageContentVO> transportList;
	
	public void Awake() {
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem(
			this.GetItems);
		this.listView.numOfRows = new GKListView.NumOfRows(this.GetTotal);
		this.listView.heightForRowAtIndexPath = new GKListView.ItemHeight(
			this.GetHeight);
	}
	
	public override void Show(MessageSummaryVO message) {	
		base.Show(message);
		
		this.SetTitle(message.title);
		this.transportList = message.contentList;
		if (this.transportList != null && this.transportList.Count == 0) {
		}
		
		this.listView.ReloadData();
	}
	
	private IListItem GetItems(GKListView listView, int index) {
		ViewListItem item = null;
		
		if (index == 0) {
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName)
				as MessageHeadItem;
			if (item == null) {
				item = listView.CreateNewItem(
					this.headItemTemplate) as MessageHeadItem;
			}
			
			(item as MessageHeadItem).SetData(this.message.headbg, null);
		} else {
			// A reused row is bound again every time, so it always shows the entry for its current
			// index.
			item = listView.DequeueReusableItem(TransportListItem.TypeName)
				as TransportListItem;
			if (item == null) {
				item = listView.CreateNewItem(this.itemTemplate)
					as TransportListItem;
			}
			(item as TransportListItem).SetData(
				this.transportList[index - 1] as TransportContent);
		}
		
		return item;
	}
	
	private int GetTotal(GKListView listView) {
		return this.transportList == null ? 1: this.transportList.Count + 1;
	}
	
	private float GetHeight(GKListView listView, int index) {
		// The header uses MessageHeadItem's fixed height, and every entry row is 400.
		if (index == 0) {
			return MessageHeadItem.height;
		}
		
		return 400;
	}
}
