/*
 * Shows one shared scout report as a two-row list: a message header and one ScoutListItem. The
 * list view calls the three callbacks registered in Awake. SetData stores the report and reloads.
 * When the scout row reports a new height through ChangeHeight, it is stored and the list reloads
 * so GetHeight uses it.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;

using GKClient;
[ContentID("reportcontent")]
[Register(typeof(ScoutSingleDialogMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ScoutSingleDialog : GKContent 
{
    public GKListView listView;
    public MessageHeadItem headItemTemplate;
    public ScoutListItem itemTemplate;

    private ScoutContent vo;
    /// <summary>
    /// Only its count is used; its single element makes GetTotal return 2.
    /// </summary>
    private List<int> scoutList = new List<int>() { 0 };
    /// <summary>
    /// Used as the scout row's height until the row reports its own.
    /// </summary>
    private int itemHeight = 1456;

    public void Awake()
    {
        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetTotal;
        listView.heightForRowAtIndexPath = GetHeight;
    }

    public void SetData(ScoutContent vo)
    {
        this.vo = vo;
        listView.ReloadData();

        GKWindow.UpdateWindowDepth(this.gameObject, window);

    }

    IListItem GetItems(GKListView listView, int index)
    {
        IListItem item = null;
        if (index == 0)
        {
            item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
            if (item == null)
            {
                // The header is filled only when newly created; a reused header keeps its earlier
                // data.
                item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
                (item as MessageHeadItem).SetData(this.vo.headbg, this.vo);
            }
        }
        else
        {
            item = listView.DequeueReusableItem(ScoutListItem.TypeName) as ScoutListItem;
            if (item == null)
            {
                // The scout row is filled and its share button hidden only at creation.
                item = listView.CreateNewItem(itemTemplate) as ScoutListItem;
                (item as ScoutListItem).OnHeightChange += ChangeHeight;
                (item as ScoutListItem).SetData(this.vo);
                (item as ScoutListItem).shardBtn.gameObject.SetActive(false);

            }
        }
        return item;
    }

    int GetTotal(GKListView listView)
    {
        return scoutList == null ? 1 : (scoutList.Count + 1);
    }

    void ChangeHeight(int height)
    {
        itemHeight = height;
        listView.ReloadData();
    }

    float GetHeight(GKListView listView, int index)
    {
        if (index == 0)
        {
            return MessageHeadItem.height;
        }
        else
        {
            // Adds 100 to the reported height, for example 1456 becomes 1556.
            return itemHeight + 100;
        }
    }

}
