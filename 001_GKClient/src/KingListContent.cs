/*
 * Feeds a throne's historyKings list to a GKListView. Awake wires the row callbacks so they exist
 * before SetData triggers ReloadData, and each row reuses a dequeued KingListItem or creates one
 * from the template.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO;
using GKServer;


/// <summary>
/// King List Content
/// </summary>
public class KingListContent : MonoBehaviour
{
    public GKListView listView;
    public KingListItem itemTemplate;
    public GameObject empty;

    private ThroneVO throne;

    public bool isInit = false;

    public void Awake()
    {
        listView.itemForRowAtIndexPath = GetItem;
        listView.numOfRows = GetTotal;
    }

    public void SetData(ThroneVO throneVO)
    {
        this.throne = throneVO;
        empty.SetActive(throne.historyKings.Count == 0);

        listView.ReloadData();
        // Marks that data has loaded once; ThroneInfoMediator shows a loading indicator only while
        // this is false.
        isInit = true;
    }

    /// <summary>
    /// Rows are numbered from the end: with 5 kings, index 0 is labeled 5 and index 4 is labeled 1.
    /// </summary>
    private IListItem GetItem(GKListView listView, int index)
    {
        IListItem item = listView.DequeueReusableItem(KingListItem.TypeName);
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate);
        }

        (item as KingListItem).SetData(throne.historyKings[index],throne.historyKings.Count - index);
        return item;
    }

    private int GetTotal(GKListView listView)
    {
        return throne.historyKings.Count;
    }
}
