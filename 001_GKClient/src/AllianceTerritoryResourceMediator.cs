/*
 * Links the resource-site content to AllianceTerritoryProxy. On creation it requests building info
 * and shows a masked busy indicator on the view's indicator object. Every
 * update_alliance_city_status notification pushes the proxy's current territory into the view.
 * Place events from the view become PlaceBuilding calls, and the subscription made in OnRegister
 * is removed in OnRemove.
 */
using GKClient;
using System;
using GKClient;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class AllianceTerritoryResourceMediator : GKContentMediator {
    public const string NAME = "AllianceTerritoryResourceMediator";

    public AllianceTerritoryResourceMediator(object viewComponent) : base(NAME, viewComponent) {
    }
    public override void OnRegister() {
        base.OnRegister();
        view.OnPlaceSiteHandler += OnPlaceSite;
    }
    public override void OnRemove() {
        base.OnRemove();
        view.OnPlaceSiteHandler -= OnPlaceSite;
    }
    protected override void OnCreate(object data) {
        base.OnCreate(data);
        AllianceTerritoryProxy.Instance.GetAllianceBuildingInfo(new int[] { 3, -1 }, new NetIndicatorVO() { trigger = view.indicator, POS = INDICATOR_POS.CUSTOM, Mask = true});
    }
    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        return new Dictionary<string, Action<INotification>>() {
            { "update_alliance_city_status", UpdateUI }
        };
    }

    void UpdateUI(INotification noti) {
        UpdateAllianceCityStatus(AllianceTerritoryProxy.Instance.territory);
    }
    void UpdateAllianceCityStatus(AllianceTerritoryVO vo) {
        // view is an as-cast, so it is null once the component is gone; the update is then
        // skipped.
        if (view != null) {
            view.SetData(vo);
        }
    }
    void OnPlaceSite(AllianceBuildingVO vo)
    {
        // The window closes only when PlaceBuilding returns true; otherwise it stays open.
        if (AllianceTerritoryProxy.Instance.PlaceBuilding(vo))
        {
            view.window.CloseWindow();
        }
    }
    public AllianceTerritoryResource view {
        get { return ViewComponent as AllianceTerritoryResource; }
    }
}
