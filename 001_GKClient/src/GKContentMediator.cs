/*
 * Base mediator for content views. It hooks the view's create and back events to overridable
 * handlers and offers helpers for the window header. Subclasses that override OnRegister or
 * OnRemove call the base version so these subscriptions are added and removed in pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO;
using GKClient;

public class GKContentMediator : SELSAVIO.MVC.Mediator
{
    new public const string NAME = "GKContentMediator";

    public GKContentMediator(string NAME, object viewComponent) : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        GKContent.OnCreate += OnCreate;
        GKContent.OnBack += OnBack;
    }

    public override void OnRemove()
    {
        GKContent.OnCreate -= OnCreate;
        GKContent.OnBack -= OnBack;
    }

    virtual protected void OnCreate(object data)
    {

    }

    /// <summary>
    /// Going back to this content rebuilds it by running OnCreate again with the data passed back.
    /// </summary>
    virtual protected void OnBack(object data)
    {
        OnCreate(data);
    }

    public GKContent GKContent
    {
        get
        {
            return ViewComponent as GKContent;
        }
    }


    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // No notifications by default; subclasses override this to add their own.
        return new Dictionary<string, Action<INotification>>();
    }

    protected void SetTitle(string title)
    {
        // A window without a head is allowed, and the title is then dropped without error.
        if (GKContent.window.head != null)
        {
            GKContent.window.head.title = title;
        }
    }

    protected UILabel getTitleLabel()
    {
        return GKContent.window.head.lblTitle;
    }

    protected void HideHeader()
    {
        if (GKContent.window.head != null)
        {
            GKContent.window.head.Hide();
        }
    }
}
