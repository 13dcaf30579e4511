/*
 * Window content for random packs. initData wraps each pack from PaymentProxy.iapRandomList as a
 * one-pack RANDOM IAPItemData, but only the first is passed to the IAPRandomItem. initData also
 * starts a one-second timer. Each tick closes the window if the list is empty, recomputes the
 * shared refreshIapTime from the first pack, schedules a reload when it drops to 1 second or less,
 * then updates the item's label. Reloads go through PaymentProxy.InitIAPRandomForUI with this
 * view's indicator show and hide methods as callbacks. Click messages from the item arrive through
 * SendMessageUpwards.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using GKClient;

[ContentID("iaprandomview")]
[SELSAVIO.MVC.Register(typeof(IAPRandomViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]  //热更请保留
public class IAPRandomView : GKContent {
    public GameObject indicator;
    public IAPRandomItem item;
    /// <summary>
    /// Shared with IAPRandomItem, which reads it for its label; it holds 10 until the first timer
    /// tick.
    /// </summary>
    public static int refreshIapTime = 10;
    /// <summary>
    /// initData only appends, so clearData must run first to avoid duplicate entries.
    /// </summary>
    private List<IAPItemData> itemDataList = new List<IAPItemData>();
    public void initData() {
        window.ChangeMaskClickEvent(false);
        Indicator dotIndicator = gameObject.GetComponentInChildren<Indicator>();
        if (null != dotIndicator) {
            dotIndicator.gameObject.SetActive(false);
        }

        var iapVoList = PaymentProxy.Instance.iapRandomList;
        foreach (IapVO iapVO in iapVoList) {
            var list = new List<IapVO>();
            list.Add(iapVO);
            itemDataList.Add(new IAPItemData((int)IAPTypeConstants.RANDOM, list));
        }
        if (!IsInvoking("refreshToNextHourTime")) {
            InvokeRepeating("refreshToNextHourTime", 0, 1f);
        }
        //初始化表格
        if (itemDataList.Count > 0)
        {
            item.initData(itemDataList[0]);
        }
            
    }

    public void clearData() {
        itemDataList.Clear();
        CancelInvoke();
    }

    protected void refreshToNextHourTime()
    {
        if ( PaymentProxy.Instance.iapRandomList == null || PaymentProxy.Instance.iapRandomList.Count == 0)
        {
            window.CloseWindow();
            return;  
        }
        // Example: NextRefreshTime 1000 and ServerTime 990 give 10 seconds left.
        refreshIapTime = PaymentProxy.Instance.iapRandomList[0].NextRefreshTime - Settings.ServerTime;
        if (refreshIapTime <= 1)
        {
            // A reload is scheduled 1.5 seconds later instead of running on this tick.
            Invoke("timeRefreshIapList",1.5f);
        }
        item.refreshToNextHourTime();
    }

    /// <summary>
    /// 点击购买按钮
    /// </summary>
    /// <param name="iapVO"></param>
    public void OnClickPaymentBuy(IapVO iapVO) {
        PaymentProxy.Instance.BuyProductID(PaymentProxy.Instance.getPrefabProductID(iapVO), iapVO.IapId,iapVO);
    }
    /// <summary>
    /// 点击更多按钮
    /// </summary>
    /// <param name="iapVO"></param>
    public void OnClickPaymentMore(IapVO iapVO) {
        GKFrameManager.Instance.Show("iaprewardview_dialog", "iaprewardview_content", iapVO, "bigtransformwindow");
    }

    public void OnClickPaymentRefresh(IapVO iapVO){
        timeRefreshIapList();
    }

    public void timeRefreshIapList() {
        PaymentProxy.Instance.InitIAPRandomForUI(ShowDialogIndicator, HIdeDialogIndicator);
    }
    /// <summary>
    /// 显示遮罩
    /// </summary>
    public void ShowDialogIndicator()
    {
        GameObject mask = null;
        GameObject icon = null;
        // Unity's overloaded equality makes a destroyed component compare equal to null, so after
        // destruction the indicator is shown without a mask or icon.
        if (this != null)
        {
            mask = gameObject;
            icon = indicator;
        }
        NetIndicatorManager.Instance.ShowCustomIndicator("IAPRANDOMVIEW_INDICATOR", mask, icon);
    }
    /// <summary>
    /// 隐藏遮罩
    /// </summary>
    public void HIdeDialogIndicator()
    {
        GameObject mask = null;
        if (this != null)
        {
            mask = gameObject;
        }
        NetIndicatorManager.Instance.HIdeCustomIndicator("IAPRANDOMVIEW_INDICATOR",mask);
    }

    /// <summary>
    /// Polled every 0.1 seconds by the mediator while IAP starts up. Once initialized, it hides the
    /// indicator, requests the list and stops its own polling; until then it does nothing.
    /// </summary>
    public void checkIAPInitializ() {
        if (PaymentProxy.Instance.isIAPInitialized()) { // 初始化成功
            HIdeDialogIndicator();
            timeRefreshIapList();
            CancelInvoke("checkIAPInitializ");
            return;
        }
    }

    public void OnDestroy() {
        // If polling is still running, the indicator shown by the mediator is still up, so it is
        // hidden before all invokes are cancelled.
        if (IsInvoking("checkIAPInitializ")) {
            HIdeDialogIndicator();
        }
        CancelInvoke();
    }
}
