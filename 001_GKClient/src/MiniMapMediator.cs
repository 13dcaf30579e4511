/*
 * Connects a MiniMap view to the SELSAVIO.MVC notification system. MiniMap names this type in its
 * Register attribute, and ListNotificationInterests maps notification names to handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;

public class MiniMapMediator : Mediator
{
    /// <summary>
    /// new hides the base class's NAME constant.
    /// </summary>
    public new const string NAME = "MiniMapMediator";

    public MiniMapMediator(object viewComponent)
        : base(NAME, viewComponent)
    { 
       
    }

    public override void OnRegister()
    {
    }



    void CloseHandler()
    {
        SendNotification(new DefaultNotication("exit_mini_map"));
    }

    public override void OnRemove()
    {

    }

    public MiniMap MiniMap
    {
        // The as cast yields null if the view component isn't a MiniMap.
        get { return ViewComponent as MiniMap; }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
            { "enterworldNotification", UpdateData }
        };
    }

    private void UpdateData(INotification noti)
    {
    }
}
