/*
 * Mediator for WorldList. On register it subscribes to the view's CloseHandler and fills the list.
 * Closing sends "exitworldnotification", which it also lists and answers with ClearData, while
 * "enterworldNotification" and "update_server_flag" refill the list through SetData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;

public class WorldListMediator : Mediator
{
    public new const string NAME = "WorldListMediator";

    public WorldListMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        // Subscribes before SetData, so a close raised afterwards reaches this mediator.
        WorldList.CloseHandler += CloseHandler;
        WorldList.SetData();
    }



    void CloseHandler()
    {
        SendNotification(new WorldNotication("exitworldnotification"));
    }

    public override void OnRemove()
    {

    }

    public WorldList WorldList
    {
        // The as cast yields null if the view component isn't a WorldList.
        get { return ViewComponent as WorldList; }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
            { "enterworldNotification", UpdateData },
            { "exitworldnotification", exitWorld } ,
            { "update_server_flag", UpdateData } 
        };
    }

    private void UpdateData(INotification noti)
    {
        this.WorldList.SetData();
    }
    private void exitWorld(INotification noti)
    {
        this.WorldList.ClearData();
    }
}
