/*
 * Shows one shared battle report as a two-row list: row 0 is a message header and row 1 is a
 * ReportListItem. The list view calls GetTotal, GetHeight and GetItems, which Awake registers.
 * SetData stores the report and the viewer flag, then reloads. When the report row toggles its
 * details, ChangeHeight stores the new height and reloads, so GetHeight returns the updated size.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;

using GKClient;
[ContentID("reportcontent")]
[Register(typeof(ReportSingleDialogMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ReportSingleDialog : GKContent 
{
    public GKListView listView;
    public MessageHeadItem headItemTemplate;
    public ReportListItem itemTemplate;

    private ReportContent vo;
    private bool isAttacker;
    /// <summary>
    /// Only its count is used; its single element makes GetTotal return 2.
    /// </summary>
    private List<int> reportList = new List<int>() { 0 };
    /// <summary>
    /// Starts at the row's closed height and is replaced by each OnHeightChange value.
    /// </summary>
    private int itemHeight = 800;

    public void Awake()
    {
        listView.itemForRowAtIndexPath = GetItems;
        listView.numOfRows = GetTotal;
        listView.heightForRowAtIndexPath = GetHeight;
    }

    public void SetData(GKClient.ReportContent vo, bool isAttacker)
    {
        this.vo = vo;
        this.isAttacker = isAttacker;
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
                item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
            }
            (item as MessageHeadItem).SetData(this.vo.singleheadbg(this.isAttacker), this.vo);

        }
        else
        {
            // A new report row is configured once, at creation. ChangePos(isAttacker) then
            // overrides the sides chosen by Layout, the share button is hidden and the title is
            // replaced with the single-report subtitle.
            item = listView.DequeueReusableItem(ReportListItem.TypeName) as ReportListItem;
            if (item == null)
            {
                item = listView.CreateNewItem(itemTemplate) as ReportListItem;
                (item as ReportListItem).OnHeightChange += ChangeHeight;
                (item as ReportListItem).SetData(this.vo, isAttacker, vo.GetSinglePVPReportType(isAttacker));
                (item as ReportListItem).shardBtn.gameObject.SetActive(false);
                (item as ReportListItem).ChangePos(isAttacker);
                (item as ReportListItem).lblTitle.text = vo.singleSubTitle(isAttacker);

            }


        }
        return item;
    }

    void ChangeHeight(int height)
    {
        itemHeight = height;
        listView.ReloadData();
    }

    int GetTotal(GKListView listView)
    {
        return reportList == null ? 1 : (reportList.Count + 1);
    }

    float GetHeight(GKListView listView, int index)
    {
        if (index == 0)
        {
            return MessageHeadItem.height;
        }
        else
        {
            PvPReportTypeConstants type = vo.GetSinglePVPReportType(isAttacker);
            if (type == PvPReportTypeConstants.PROTECTION_FAILED)
            {
                return 300;
            }
            else
            {
                // For example, a closed row of 800 gives 823. Protection-failed reports always get
                // a fixed 300.
                return itemHeight + 23;
            }
        }
    }

}
