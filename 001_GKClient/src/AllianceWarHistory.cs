/*
 * Paginated list of alliance war history, one row per entry showing type, attacker, defender and
 * time. UpdateData replaces the entries and minId. While the last entry's his_id is above minId
 * the list adds one load-more row. Tapping that row asks AllianceProxy for the entries after the
 * last his_id, then appends them and reloads. GetTotal and GetItems both read titles, so they
 * depend on UpdateData having stored a non-empty list.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AllianceWarHistory : GKContent
{
    public int type { get; set; }

    public UISprite empty;
    public UILabel lblTitle0;
    public UILabel lblTitle1;
    public UILabel lblTitle2;
    public UILabel lblTitle3;
    public GKListView listView;
    public AllianceWarHistoryItem itemTemplate;
    public ListViewItemMoreLoading itemMoreTemplate;

    List<AlianceWarHistoryItemVO> titles;
    long minId;
    int currentPage = 1;
    public void Awake()
    {
        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetTotal;
        empty.gameObject.SetActive(false);
        lblTitle0.text = I18n.T("common.warhistory.type");
        lblTitle1.text = I18n.T("dialgos.report.attacker.title");
        lblTitle2.text = I18n.T("dialogs.report.defender.title");
        lblTitle3.text = I18n.T("alliancestore.history.time");
    }

    /// <summary>
    /// A null or empty list shows the empty sprite and hides the list without reloading it. The
    /// list reloads only when there is at least one entry.
    /// </summary>
    public void UpdateData(List<AlianceWarHistoryItemVO> titles, long minId)
    {
        this.titles = titles;
        currentPage = 1;
        this.minId = minId;
        if ((titles == null || titles.Count == 0))
        {
            empty.gameObject.SetActive(true);
            listView.gameObject.SetActive(false);
        }
        else
        {
            empty.gameObject.SetActive(false);
            listView.gameObject.SetActive(true);
            listView.ReloadData();
        }
    }

    IListItem GetItems(GKListView listView, int index)
    {
        IListItem _item = null;
        // Indices below the entry count are history rows; the index equal to the count is the
        // load-more row.
        if (index < titles.Count)
        {
            _item = listView.DequeueReusableItem(AllianceWarHistoryItem.TypeName) as AllianceWarHistoryItem;
            if (_item == null)
            {
                _item = listView.CreateNewItem(itemTemplate) as AllianceWarHistoryItem;
            }
            // The index is set before SetData because the row uses it to choose its background.
            _item.ItemIndex = index;
            (_item as AllianceWarHistoryItem).SetData(titles[index]);
        }
        else
        {
            _item = listView.DequeueReusableItem(ListViewItemMoreLoading.TypeName) as ListViewItemMoreLoading;
            if (_item == null)
            {
                // Setup runs only for a newly created loading row, so a reused row never gets
                // ListEndHandler added twice.
                _item = listView.CreateNewItem(itemMoreTemplate) as ListViewItemMoreLoading;
                (_item as ListViewItemMoreLoading).SetLoadingPositionX(507f);
                (_item as ListViewItemMoreLoading).panel = this.listView.dragPanel.panel;
                (_item as ListViewItemMoreLoading).clickItemHandler += ListEndHandler;
            }

            (_item as ListViewItemMoreLoading).state = ListViewItemMoreLoading.State.Normal;
        }
        return _item;
    }

    void ListEndHandler(object sender, ViewListItem.ItemEventArgs e)
    {
        currentPage += 1;
        // The request starts after the his_id of the last loaded entry. The callback skips the
        // update if the list has been destroyed in the meantime.
        AllianceProxy.Instance.GetWarHistoryList(titles[titles.Count - 1].his_id, (long minId, List<AlianceWarHistoryItemVO> titleList) =>
        {
            if (listView != null)
            {
                this.minId = minId;
                titles.AddRange(titleList);
                listView.ReloadData();
            }
        });

    }


    int GetTotal(GKListView listView)
    {
        // If the last his_id is 120 and minId is 100, there are count+1 rows. Once the last his_id
        // is no longer above minId, the extra row goes away.
        return titles[titles.Count - 1].his_id > minId ? titles.Count + 1 : titles.Count;
    }
}
