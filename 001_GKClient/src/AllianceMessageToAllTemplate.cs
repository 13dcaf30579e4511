/*
 * Shows the alliance-wide public messages as a paged list of 200-unit rows. While fewer messages
 * are held than the proxy's stored count, one extra load-more row sits at the end. Awake hands
 * three callbacks to the list view. Show takes the first page from the summary and reads the
 * count. GetTotal and GetItems then choose, per index, between a message row and the load-more
 * row, and clicking that row appends the next page and reloads.
 */
using System.Collections.Generic;
using UnityEngine;
using GKClient;

public class AllianceMessageToAllTemplate : BaseMessageContentTemplate
{

	public GKListView listView;

	public AllianceMessageToAllListItem itemTemplate;
	public ListViewItemMoreLoading itemMoreTemplate;

	/// <summary>
	/// Messages loaded so far. This starts as the summary's own list and grows by one page for each
	/// load-more click.
	/// </summary>
	List<MessageContentVO> contents;
    /// <summary>
    /// Message count the proxy reports for this category and type. It is compared with
    /// contents.Count to decide whether the load-more row exists.
    /// </summary>
    int totalCount;
    /// <summary>
    /// Page last appended. Show resets it to 1 because the summary itself supplies the first page.
    /// </summary>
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
		SetTitle(message.summaryTitle);
		contents = message.contentList;
        currentPage = 1;
        totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType((int)MsgCategory.Alliance, (long)MsgAllianceType.ALL_PUBLIC_MESSAGE);
		// The view is only repositioned and reloaded when there is something to show; a null or
		// empty list leaves it as it was.
		if (contents != null && contents.Count > 0)
		{
            listView.ResetPosition();
            listView.ReloadData();
		}
	}
	
    IListItem GetItems(GKListView listView, int index)
    {

		IListItem item = null;

        // Indexes below contents.Count are messages; the single index past them is the load-more
        // row that GetTotal adds. A content item that is not a PrivateContent reaches SetData as
        // null through the as-cast.
        if (index < contents.Count)
        {
            item = listView.DequeueReusableItem(AllianceMessageToAllListItem.TypeName) as AllianceMessageToAllListItem;
            if (item == null)
            {
                item = listView.CreateNewItem(itemTemplate) as AllianceMessageToAllListItem;
            }
            (item as AllianceMessageToAllListItem).SetData(contents[index] as PrivateContent);
        }
        else
        {
            //to load more
            item = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
            // Setup and the click subscription happen only when a load-more row is newly created,
            // so a reused row is not subscribed twice. Its state is reset to Normal every time it
            // is handed out.
            if (item == null)
            {
                item = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMoreLoading;
                (item as ListViewItemMoreLoading).SetLoadingPositionX(524);
                (item as ListViewItemMoreLoading).panel = this.listView.dragPanel.panel;
                (item as ListViewItemMoreLoading).clickItemHandler += ListEndHandler;
            }
            (item as ListViewItemMoreLoading).state = ListViewItemMoreLoading.State.Normal;
        }
        
        return item;
    }

    void ListEndHandler(object sender, ViewListItem.ItemEventArgs e)
    {
        // The first click requests page 2. The count is re-read so that the load-more row
        // disappears once every message is held.
        currentPage++;
        totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType((int)MsgCategory.Alliance, (long)MsgAllianceType.ALL_PUBLIC_MESSAGE);
        List<MessageContentVO> addContents = MessageProxy.Instance.GetMessageListByType((int)MsgCategory.Alliance, (long)MsgAllianceType.ALL_PUBLIC_MESSAGE, currentPage);
        contents.AddRange(addContents);
        listView.ReloadData();
    }

    int GetTotal(GKListView listView)
    {
        int total = 0;
        if (contents == null) {
            total = 0;
        }
        else if (contents.Count < totalCount)
        {
            total = contents.Count + 1;
        }
        else
        {
            total = contents.Count;
        }
        return total;
    }

    float GetHeight(GKListView listView, int index)
    {
        return 200f;
    }

}
