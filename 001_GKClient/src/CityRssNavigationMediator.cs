/*
 * When the content is created, sets the localized window title, builds the navigation tabs and
 * applies the navigation window paper, which CityRssNavigation.OnDisable later restores. It
 * listens for no notifications.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.I18N;

public class CityRssNavigationMediator : GKContentMediator
{
    public new CityRssNavigation CityRssNavigation
    {
        get { return this.ViewComponent as CityRssNavigation; }
    }

    public const string NAME = "CityRssNavigationMediator";

    public CityRssNavigationMediator(object viewComponent) : base(CityRssNavigationMediator.NAME, viewComponent)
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
        SetTitle("city.rss.info".T());
        CityRssNavigation.initData();

        Utils.setHNavigationWindowPaper(CityRssNavigation.window);
    }

    #region Notification Methods

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>() {
        };
    }
    #endregion
}
