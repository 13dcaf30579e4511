/*
 * Mediates the military research content. When created, it sets the localized title, clears the
 * view, then fills it with the Worker passed as data and the MILITARY research type. It handles no
 * notifications.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class ResearchMilitaryViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchMilitaryViewMediator";

    public ResearchMilitaryViewMediator(object viewComponent) : base(ResearchMilitaryViewMediator.NAME, viewComponent) { }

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
        SetTitle(I18n.T("common.military"));
        ResearchMilitaryView.clearData();
        // The `as` cast turns data of any other type into null, so setData gets null rather than
        // an exception.
        ResearchMilitaryView.setData(data as GKClient.Worker,(int)ResearchViewType.MILITARY);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<String, Action<INotification>>();
    }

    //--------- Accessors ------------------------

    public ResearchMilitaryView ResearchMilitaryView { get { return ViewComponent as ResearchMilitaryView; } }
}
