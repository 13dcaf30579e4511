/*
 * Mediates the fog research content. When created, it sets the localized title, clears the view,
 * then fills it with the Worker passed as data and the FOG research type. It handles no
 * notifications, and register and remove only call the base.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class ResearchFogViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchFogViewMediator";

    public ResearchFogViewMediator(object viewComponent) : base(ResearchFogViewMediator.NAME, viewComponent) { }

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
        SetTitle(I18n.T("common.fog"));
        ResearchFogView.clearData();
        // Data that is not a Worker becomes null through `as` and is passed on as null.
        ResearchFogView.setData(data as GKClient.Worker, (int)ResearchViewType.FOG);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<String, Action<INotification>>();
    }

    //--------- Accessors ------------------------

    public ResearchFogView ResearchFogView { get { return ViewComponent as ResearchFogView; } }
}
