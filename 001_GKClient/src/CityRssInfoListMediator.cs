/*
 * Connects CityRssInfoList to the notification system: on creation it clears and fills the view,
 * and on resource_change it refreshes the view through changeResource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityRssInfoListMediator : GKContentMediator
{
    /// <summary>
    /// Yields null when the view component is not a CityRssInfoList, because of the as cast.
    /// </summary>
    public new CityRssInfoList CityRssInfoList
    {
        get { return this.ViewComponent as CityRssInfoList; }
    }

    public const string NAME = "CityRssInfoListMediator";

    public CityRssInfoListMediator(object viewComponent) : base(CityRssInfoListMediator.NAME, viewComponent)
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
        CityRssInfoList.clearData();
        CityRssInfoList.initData();
    }

    #region Notification Methods

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>() {
            {"resource_change", ChangeResource}
        };
    }

    void ChangeResource(SELSAVIO.MVC.INotification obj)
    {
        // Refreshes only while the view's object is active; an inactive view ignores the
        // notification.
        if(CityRssInfoList != null && CityRssInfoList.gameObject.activeSelf)
        {
            CityRssInfoList.changeResource();
        }
    }
    #endregion
}
