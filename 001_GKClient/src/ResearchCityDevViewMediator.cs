/*
 * Mediates the city-development research content. When created, it sets the localized title,
 * clears the view, then fills it with the Worker passed as data and the CITY_DEVELOPMENT research
 * type. It handles no notifications.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class ResearchCityDevViewMediator : GKContentMediator
{
    public new const string NAME = "ResearchCityDevViewMediator";

    public ResearchCityDevViewMediator(object viewComponent) : base(ResearchCityDevViewMediator.NAME, viewComponent) { }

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
        SetTitle(I18n.T("city.development"));
        ResearchCityDevView.clearData();
        // The `as` cast turns data of any other type into null, so setData gets null rather than
        // an exception.
        ResearchCityDevView.setData(data as GKClient.Worker, (int)ResearchViewType.CITY_DEVELOPMENT);
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<String, Action<INotification>>();
    }

    //--------- Accessors ------------------------

    public ResearchCityDevView ResearchCityDevView { get { return ViewComponent as ResearchCityDevView; } }
}
