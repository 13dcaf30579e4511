/*
 * Shows one tab of the current caravan's goods as a recycled list and keeps it up to date with two
 * timers. SetData must run before the list draws, because the row callbacks read the items it
 * loads. It restarts a one-second countdown of the caravan's business time and a ten-second
 * request for fresh goods. Row clicks travel from each row up through ExchangeHandler to whoever
 * subscribed, which in this program is the mediator.
 */
using SELSAVIO.MVC;
using System.Collections.Generic;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;


/// <summary>
/// 商队货物列表
/// </summary>
[Register(typeof(MapMarketItemListViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapMarketItemListView : GKContent
{
    /// <summary>
    /// Raised with the clicked goods and the row icon's world position; it is null when nobody
    /// listens, which ClickHandler checks.
    /// </summary>
    public System.Action<MapMerchantItemVO, Vector3> ExchangeHandler;
    public int type;
    public int tab;
    public UISlider slider;
    public UILabel lblBusinessTime;
    public UILabel lblMarketDesc;
    public GKListView listView;
    public MapMarketListItem itemTemplate;
    MapMerchantVO merchantVO;
    List<MapMerchantItemVO> items;

    public void Awake()
    {
        // Both callbacks read items, so the list must not draw before SetData has filled it.
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotal;
    }

    public void SetData()
    {
        merchantVO = MapMerchantProxy.Instance.CurrentMerchant;
        items = merchantVO.GetItemsByTypeAndTab(type, tab);
        lblMarketDesc.text = merchantVO.desc;
        // Any running timer is cancelled first, so calling SetData again never stacks a second
        // repeat.
        if (IsInvoking("UpdateTime")) CancelInvoke("UpdateTime");
        InvokeRepeating("UpdateTime", 0, 1);
        UpdateTime();
        listView.ResetPosition();
        listView.ReloadData();
        if (IsInvoking("RefreshItemList")) CancelInvoke("RefreshItemList");
        InvokeRepeating("RefreshItemList", 0, 10);
    }

    public void RefreshItemList()
    {
        MapMerchantProxy.Instance.RefreshMerchantItemList(() =>
        {
            // this != null uses Unity's check for a destroyed object, so a reply that arrives
            // after the view is gone is ignored.
            if (this != null && listView != null)
            {
                ReloadData();
            }
        });
    }

    void OnDestroy()
    {
        CancelInvoke();
    }

    void UpdateTime()
    {
        if(merchantVO.LeftTime>=0 && merchantVO.status != MapMerchantStatus.CLOSE)
        {
            slider.value = merchantVO.progress;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param["time"] = Formatter.FormatTime(merchantVO.LeftTime);
            if (merchantVO.status == MapMerchantStatus.OPEN)
            {
                lblBusinessTime.text = I18N.T("common.merchant.open", param);
            }
            if (merchantVO.status == MapMerchantStatus.REST)
            {
                lblBusinessTime.text = I18N.T("common.merchant.close", param);
            }
            if (merchantVO.status == MapMerchantStatus.CLOSE)
            {
                lblBusinessTime.text = I18N.T("common.merchant.move", param);
            }
        }
        else if (merchantVO.status == MapMerchantStatus.CLOSE)
        {
            GKFrameManager.Instance.Hide("map_market_dialog");
        }
    }

    IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // Rows are recycled, and the click handler is attached only to newly created rows so that
        // a reused row never fires twice.
        MapMarketListItem item = listView.DequeueReusableItem(MapMarketListItem.TypeName) as MapMarketListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as MapMarketListItem;
            item.clickHandler += ClickHandler;
        }
        item.SetData(items[index]);
        return item;
    }

    int GetTotal(GKListView listView)
    {
        return items.Count;
    }

    void ClickHandler(MapMerchantItemVO vo, Vector3 position)
    {
        if (ExchangeHandler != null)
        {
            ExchangeHandler(vo, position);
        }
    }

    /// <summary>
    /// Redraws only the rows on screen from the same items list and leaves the row count alone,
    /// unlike the listView.ReloadData call in SetData.
    /// </summary>
    public void ReloadData()
    {
        foreach (var item in listView.VisibleItems)
        {
            (item as MapMarketListItem).SetData(items[item.ItemIndex]);
        }
    }
}
