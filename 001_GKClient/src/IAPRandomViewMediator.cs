/*
 * Connects IAPRandomView to payment data and notifications. OnCreate chooses how to fill the view.
 * An existing random list is shown at once. If IAP is not initialized, it shows the indicator,
 * starts initialization and has the view poll checkIAPInitializ. Otherwise it requests a fresh
 * list. After that, purchaseRandomUpdated rebuilds the view, and PURCHASE_COMPLETE schedules a
 * reload.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class IAPRandomViewMediator : GKContentMediator {
    public const string NAME = "IAPRandomViewMediator";

    public IAPRandomViewMediator(object view) : base(IAPRandomViewMediator.NAME, view) {

    }

    public override void OnRegister() {
        base.OnRegister();
    }

    public override void OnRemove() {
        base.OnRemove();

    }

    protected override void OnCreate(object data) {
        SetTitle(string.Empty);
        
        var iapRandomView = IAPRandomView; //和MVC框架里约定的属性
        if (PaymentProxy.Instance.iapRandomList.Count > 0) // 有数据 直接初始化
        {
            iapRandomView.clearData();
            iapRandomView.initData();
        } else if (!PaymentProxy.Instance.isIAPInitialized()) {
            iapRandomView.ShowDialogIndicator();
            // Polling every 0.1 seconds continues until checkIAPInitializ finds IAP initialized or
            // the view is destroyed.
            PaymentProxy.Instance.InitIAPForLogic(); // 初始化IAP
            //检测初始化是否成功 然后 初始化表格列表
            iapRandomView.InvokeRepeating("checkIAPInitializ", 0, 0.1f);

        } else {
            UpdateIapList();
        }
    }


    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        return new Dictionary<string, Action<INotification>> {
            { "purchaseRandomUpdated", InitIapList },
            { "PURCHASE_COMPLETE", UpdateIapList }
		};
    }

    /// <summary>
    /// clearData also cancels the view's timer, and initData restarts it.
    /// </summary>
    private void InitIapList(INotification noti = null) {
        var iapRandomView = IAPRandomView; //和MVC框架里约定的属性
        if (iapRandomView != null) {
            iapRandomView.clearData();
            iapRandomView.initData();
        }
    }

    private void UpdateIapList(INotification noti = null) { // invoke这种刷新是为了动画效果更好
        var iapRandomView = IAPRandomView; //和MVC框架里约定的属性
        if (iapRandomView != null) {
            iapRandomView.Invoke("timeRefreshIapList",.1f);
          
        }
    }

    private IAPRandomView IAPRandomView {
        // The as cast yields null when the view component is not an IAPRandomView; InitIapList and
        // UpdateIapList check for that.
        get { return m_viewComponent as IAPRandomView; }
    }
}
