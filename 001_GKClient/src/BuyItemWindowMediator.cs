/*
 * Mediator for the buy-item dialog: when the content is created it passes the supplied BuyItemVO
 * to the view's initData, and it listens for no notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;

using GKClient;
using GKServer;

public class BuyItemWindowMediator : GKContentMediator {

    public new const string NAME = "BuyItemWindowMediator";

    public BuyItemWindowMediator(object viewComponent) : base(NAME, viewComponent) { }

    public override void OnRegister() {
        base.OnRegister();
    }

    public override void OnRemove() {
        base.OnRemove();
    }

    protected override void OnCreate(object data) {
        // data must be a BuyItemVO; with any other value the as-cast yields null and initData
        // fails on its first field access.
        BuyItemVO vo = data as BuyItemVO;
        this.BuyItemWindow.initData(vo);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        Dictionary<string, Action<INotification>> dic = new Dictionary<string, Action<INotification>> {
	    };

        return dic;
    }

    public BuyItemWindow BuyItemWindow {
        get {
            return ViewComponent as BuyItemWindow;
        }
    }
}
