/*
 * Shows tower messages of the summary's type as a header row, then one 175-unit row per loaded
 * item. A 130-unit load-more row follows while fewer items are held than the proxy's count. Counts
 * and pages are requested under the gathering category with the summary's type. Awake wires the
 * list view callbacks. Show sets the summary's title, records the type, takes the first page and
 * reads the count. Clicking load-more appends the next page and reloads.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using GKClient;

public class MapTowerTemplate : BaseMessageContentTemplate
{

    public GKListView listView;
    public ListViewItemMoreLoading itemMoreTemplate;
    public MessageHeadItem headItemTemplate;
    public MapTowerListItem itemTemplate;

    List<MessageContentVO> contents;
    /// <summary>
    /// Type taken from the summary in Show and passed to every count and page request.
    /// </summary>
    private long type;
    int totalCount;
    /// <summary>
    /// Last page appended. Show resets it to 1 since the summary holds the first page.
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
        SetTitle(message.title);
        type = message.type;
        contents = message.contentList;
        currentPage = 1;
        totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType((int)MsgCategory.Gathering, type);
        // A null or empty first page leaves the view as it was.
        if (contents != null && contents.Count > 0)
        {
            listView.ResetPosition();
            listView.ReloadData();
        }
    }

    IListItem GetItems(GKListView listView, int index)
    {

        IListItem item = null;

        // Index 0 is the header and 1 through Count map to contents[index - 1]. Index Count + 1 is
        // reached only when GetTotal has added the load-more row.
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
                item = listView.DequeueReusableItem(MapTowerListItem.TypeName) as MapTowerListItem;
                if (item == null)
                {
                    item = listView.CreateNewItem(itemTemplate) as MapTowerListItem;
                }
                (item as MapTowerListItem).SetData(contents[index - 1] as MapTowerContent);
            }
        }
        else
        {
            //to load more
            item = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
            // Only newly created load-more rows get their position, panel and click handler, so
            // reuse never adds a second subscription.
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
        // The first click requests page 2. The count is refreshed so GetTotal stops adding the
        // load-more row once everything is held.
        currentPage++;
        totalCount = MessageProxy.Instance.GetMessageCountByCategoryAndType((int)MsgCategory.Gathering, type);
        List<MessageContentVO> addContents = MessageProxy.Instance.GetMessageListByType((int)MsgCategory.Gathering, type, currentPage);
        contents.AddRange(addContents);
        listView.ReloadData();
    }

    int GetTotal(GKListView listView)
    {
        int total = 0;
        // Null contents means no rows, header included.
        if (contents == null)
        {
            total = 0;
        }
        else if (contents.Count < totalCount)
        {
            // Example: 10 held out of 30 gives 12 rows, with the header at 0, items at 1 to 10 and
            // load-more at 11.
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
        // Uses the same split as GetItems: header height at 0, 175 for items, and 130 for the
        // load-more row.
        if (index <= contents.Count)
        {
            if (index == 0)
                return MessageHeadItem.height;
            return 175f;
        }

        return 130f;
    }

}
