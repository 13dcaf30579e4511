/*
 * Lists the daily offers. initData builds one IAPItemData per IapVO in PaymentProxy.iapDailyList,
 * each wrapping just that offer, then resets the list's position and reloads it. The list takes
 * its row count from GetTotalNum and each row from ItemForRowAtIndexPath, which fills the base
 * list's item from the entry at that index. A refresh goes through timeRefreshIapList, which
 * passes ShowDialogIndicator and HIdeDialogIndicator to PaymentProxy.InitDailyIAPForUI as its two
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using GKClient;

/// <summary>
/// The daily offers that the chrome's daily button opens: a page for each offer of
/// PaymentProxy.iapDailyList, each as the store's offer item, its limit the offer's buys left today.
/// </summary>
[ContentID("daily_iap_view")]
[SELSAVIO.MVC.Register(typeof(DailyIAPViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DailyIAPView : BaseListView {
    public GameObject indicator;
    private List<IAPItemData> itemDataList = new List<IAPItemData>();

    public void initData() {
        initUI();
        clearData();
        itemDataList.Clear();
        foreach (IapVO iapVO in PaymentProxy.Instance.iapDailyList) {
            itemDataList.Add(new IAPItemData(iapVO.IapGDS.iap_type, new List<IapVO> { iapVO }));
        }
        listView.ResetPosition();
        listView.ReloadData();
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index) {
        var item = (IAPItem)base.ItemForRowAtIndexPath(listView, index);
        item.initData(itemDataList[index], 1);
        return item;
    }

    protected override int GetTotalNum(GKListView listView) {
        return itemDataList.Count;
    }

    public void OnClickPaymentBuy(IapVO iapVO) {
        PaymentProxy.Instance.BuyProductID(PaymentProxy.Instance.getPrefabProductID(iapVO), iapVO.IapId, iapVO);
    }

    public void OnClickPaymentMore(IapVO iapVO) {
        GKFrameManager.Instance.Show("iaprewardview_dialog", "iaprewardview_content", iapVO, "bigtransformwindow");
    }

    public void delayTimeRefreshIapList() {
        Invoke("timeRefreshIapList", 1.5f);
    }

    public void timeRefreshIapList() {
        PaymentProxy.Instance.InitDailyIAPForUI(ShowDialogIndicator, HIdeDialogIndicator);
    }

    public void ShowDialogIndicator() {
        // The this != null checks use Unity's destroyed-object test, since gameObject throws on a
        // destroyed component; in that case the indicator is named by its key alone.
        NetIndicatorManager.Instance.ShowCustomIndicator("DAILYIAPVIEW_INDICATOR", this != null ? gameObject : null, this != null ? indicator : null);
    }

    public void HIdeDialogIndicator() {
        NetIndicatorManager.Instance.HIdeCustomIndicator("DAILYIAPVIEW_INDICATOR", this != null ? gameObject : null);
    }
}
