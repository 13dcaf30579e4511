/*
 * Shows merchant station income as a header row followed by one 350-unit row per content item.
 * Awake wires the list view callbacks and caches the drag panel's UIPanel. Show stores the
 * contents and reloads. Each item row receives its content and a depth one above that panel.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using GKClient;

public class MerchantStationIncomeTemplate : BaseMessageContentTemplate
{

	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public MerchantStationItem itemTemplate;

	List<MessageContentVO> voList;


    /// <summary>
    /// UIPanel on the list's drag panel, cached in Awake. Its depth is read each time an item row
    /// is filled.
    /// </summary>
    private UIPanel panel;

	public void Awake()
	{

		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;

        panel = listView.dragPanel.GetComponent<UIPanel>();

	}
	
	public override void Show(MessageSummaryVO message)
	{
		base.Show(message);
		SetTitle(message.title);
		voList = message.contentList;
		
		listView.ReloadData();
	}
	
	IListItem GetItems(GKListView listView, int index)
	{
		
		IListItem item = null;
		
		// The header here gets only the summary's background, with no content item.
		if (index == 0)
		{
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
			if (item == null)
			{
				item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
			}
			(item as MessageHeadItem).SetData(this.message.headbg, null);
		}
		else
		{
			// Row index minus one picks the content, because row 0 is the header.
			item = listView.DequeueReusableItem(MerchantStationItem.TypeName) as MerchantStationItem;
			if (item == null)
			{
				item = listView.CreateNewItem(itemTemplate) as MerchantStationItem;
			}
            (item as MerchantStationItem).SetData(voList[index - 1] as MerchantStationContent,panel.depth+1);
		}

		return item;
	}

	/// <summary>
	/// Null contents still yields the single header row.
	/// </summary>
	int GetTotal(GKListView listView)
	{
		//header 也当成一个item
		return voList == null ? 1 : voList.Count + 1;
	}

	float GetHeight(GKListView listView, int index)
	{
		if (index == 0)
			return MessageHeadItem.height;

        return 350;
	}

}
