/*
 * Mediates the craft research content. When created, it sets the localized title, clears the view,
 * then fills it with the Worker passed as data and the CRAFT research type. It handles no
 * notifications, and register and remove only call the base.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class ResearchCraftViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchCraftViewMediator";

    public ResearchCraftViewMediator(object viewComponent) : base(ResearchCraftViewMediator.NAME, viewComponent) { }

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
        SetTitle(I18n.T("common.craft_equipment"));
        View.clearData();
        // Data that is not a Worker becomes null through `as` and is passed on as null.
        View.setData(data as GKClient.Worker, (int)ResearchViewType.CRAFT);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<String, Action<INotification>>();
    }

    //--------- Accessors ------------------------

    public ResearchCraftView View { get { return ViewComponent as ResearchCraftView; } }
}
