/*
 * Opens the map resource detail window. The incoming data is cast to MapCellVO, a generic details
 * title is set and the cell goes to the view. No notifications are handled.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;

public class MapResourceInfoMediator : GKContentMediator
{
    public new const string NAME = "MapResourceInfoMediator";

    public MapResourceInfo MapResourceInfo
    {
        get { return ViewComponent as MapResourceInfo; }
    }

    public MapResourceInfoMediator(object viewComponent) : base(NAME, viewComponent)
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
        MapCellVO mapCell = data as MapCellVO;
        // The title is set before SetData so that a throne-tower cell can replace it.
        SetTitle(I18n.T("common.details"));
        MapResourceInfo.SetData(mapCell);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // An empty map means this mediator reacts to no notifications.
        var list = new Dictionary<string, Action<INotification>>();

        return list;
    }
}
