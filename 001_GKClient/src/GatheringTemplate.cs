/*
 * Shows gathering messages of the summary's type as a header row, then one 175-unit row per loaded
 * item. A 130-unit load-more row follows while fewer items are held than the proxy's count for
 * that type. Awake wires the list view callbacks. Show sets a localized title, records the type,
 * takes the first page from the summary and reads the count. Clicking load-more fetches the next
 * page of the same category and type, appends it and reloads.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using System;

public class GatheringTemplate : BaseMessageContentTemplate
{

	public GKListView listView;
	public ListViewItemMoreLoading itemMoreTemplate;
    public MessageHeadItem headItemTemplate;
	public GatheringListItem itemTemplate;


	List<MessageContentVO> contents;
	/// <summary>
	/// Message type from the summary, reused for every count and page request.
	/// </summary>
	private long type;
    int totalCount;
    int currentPage = 1;

    public void Awake()
	{

		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		listView.heightForRowAtIndexPath = GetHeight;

	}
	
	public override void Show(MessageSummaryVO message)
	{
		base.Show(message);
		SetTitle(I18n.T("dialogs.message.gathering.title"));
		type = message.type;
		contents = message.contentList;
        currentPage = 1;
        totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType((int)MsgCategory.Gathering, type);
		// Nothing is reloaded for a null or empty first page.
		if (contents != null && contents.Count > 0)
		{
            listView.ResetPosition();
            listView.ReloadData();
		}
	}
	
    IListItem GetItems(GKListView listView, int index)
    {

		IListItem item = null;

        // Index 0 is the header and 1 through Count are items. Index Count + 1 is the first index
        // past the items, and GetTotal only includes it as the load-more row.
        if (index <= contents.Count)
        {
			if (index == 0)
			{
				item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
				if (item == null)
				{
					item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
				}
				(item as MessageHeadItem).SetData(this.message.headbg, (contents != null && contents.Count > 0) ? contents[0] : null);
			}
			else
			{
				item = listView.DequeueReusableItem(GatheringListItem.TypeName) as GatheringListItem;
				if (item == null)
				{
					item = listView.CreateNewItem(itemTemplate) as GatheringListItem;
				}
				(item as GatheringListItem).SetData(contents[index - 1] as GatheringContent);
			}
        }
        else
        {
        	//to load more
        	item = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
	        // Only a newly created row gets its position, panel and click handler, which keeps one
	        // subscription per row.
	        if (item == null)
	        {
	            item = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMoreLoading;
                (item as ListViewItemMoreLoading).SetLoadingPositionX(524f);
                (item as ListViewItemMoreLoading).panel = this.listView.dragPanel.panel;
                (item as ListViewItemMoreLoading).clickItemHandler += ListEndHandler;
	        }
	        (item as ListViewItemMoreLoading).state = ListViewItemMoreLoading.State.Normal;
        }
        
        return item;
    }

    void ListEndHandler(object sender, ViewListItem.ItemEventArgs e)
    {
        // Page 1 came with the summary, so the first click asks for page 2. The count is re-read
        // so the load-more row drops out once all items are held.
        currentPage++;
        totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType((int)MsgCategory.Gathering, type);
        List<MessageContentVO> addContents = MessageProxy.Instance.GetMessageListByType((int)MsgCategory.Gathering, type, currentPage);
        contents.AddRange(addContents);
        listView.ReloadData();
    }

    int GetTotal(GKListView listView)
	{
        int total = 0;
        // Null contents gives no rows at all, not even the header.
        if (contents == null)
        {
            total = 0;
        }
        else if (contents.Count < totalCount)
        {
            // Example: 20 held out of 45 gives 22 rows, with the header at 0, items at 1 to 20 and
            // load-more at 21. With all 45 held there are 46 rows.
            total = contents.Count + 2;
        }
        else
        {
            total = contents.Count + 1;
        }
		return total;
	}

    float GetHeight(GKListView listView, int index)
	{
		// Heights follow the same index split as GetItems: with 20 held, index 21 falls past the
		// items and gets 130.
		if (index <= contents.Count)
		{
			if (index == 0)
				return MessageHeadItem.height;
			return 175f;
		}

        return 130f;
	}


}
