/*
 * Binds IAPRewardView to the MVC framework. The dialog's opening data must be an IapVO, which
 * OnCreate hands to the view after clearing it; no notifications are subscribed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GKClient;
using Spine.Unity;
using SELSAVIO.MVC;
using SELSAVIO;


public class IAPRewardViewMediator : GKContentMediator
{
    public new const string NAME = "IAPRewardViewMediator";

    public IAPRewardView IAPRewardView { get { return ViewComponent as IAPRewardView; } }

    public IAPRewardViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        GKClient.IapVO iapVO = (GKClient.IapVO)data;
        // clearData must come first because initData appends to the view's reward list instead of
        // replacing it.
        this.IAPRewardView.clearData();
        this.IAPRewardView.initData(iapVO);
    }

    public override System.Collections.Generic.IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>();
    }
}
