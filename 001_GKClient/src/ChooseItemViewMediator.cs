/*
 * Connects ChooseItemView to the MVC layer. OnCreate expects a GKView.ChooseItemVO, passes it to
 * InitUI and routes the window's custom close event to the view's OnClose.
 */
using System;
using SELSAVIO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChooseItemViewMediator : GKContentMediator {
    public new const string NAME = "ChooseItemViewMediator";

    public ChooseItemViewMediator(object viewComponent) : base(NAME, viewComponent) {
    }

    public ChooseItemView View {
        get {
            return base.ViewComponent as ChooseItemView;
        }
    }

    public override void OnRegister() {
        base.OnRegister();
    }

    public override void OnRemove() {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        // Any other data type gives null here, and InitUI then fails on its first use of the item
        // list.
        var viewData = data as GKView.ChooseItemVO;
        View.InitUI(viewData);

        View.window.OnCustomCloseHandler += View.OnClose;
    }

    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests() {
        // The dictionary is left empty, so the mediator reacts to no notifications.
        var notificationDict = new Dictionary<string, Action<SELSAVIO.MVC.INotification>>();
       
        return notificationDict;
    }
}
