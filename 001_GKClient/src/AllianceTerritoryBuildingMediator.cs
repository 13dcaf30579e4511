/*
 * Mediator for the territory building panel. On creation it asks the territory proxy for building
 * info while a network indicator is shown. When the "update_alliance_city_status" notification
 * arrives, it pushes the proxy's current territory into the view. View events are subscribed in
 * OnRegister and unsubscribed in OnRemove. Placing a building closes the window only when the
 * proxy reports success, relocating opens the get-and-use item window, and the info button opens
 * the tutorial dialog for the building's type id.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO;
using System.Collections.Generic;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;
using System;

public class AllianceTerritoryBuildingMediator : GKContentMediator {
	public new const string NAME = "AllianceTerritoryBuildingMediator";

	public AllianceTerritoryBuilding AllianceTerritoryBuilding
	{
		get { 
			return ViewComponent as AllianceTerritoryBuilding;
		}
	}
	public AllianceTerritoryBuildingMediator(object viewComponent) : base(NAME, viewComponent) 
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
		this.AllianceTerritoryBuilding.OnClickInfoHandler += OnClickInfoHandler;
		this.AllianceTerritoryBuilding.OnPlaceCityHandler += OnPlaceCityHandler;
		this.AllianceTerritoryBuilding.OnPlaceTowerHandler += OnPlaceTowerHandler;
		this.AllianceTerritoryBuilding.OnRePlaceCityHandler += OnRePlaceCityHandler;
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
		this.AllianceTerritoryBuilding.OnClickInfoHandler -= OnClickInfoHandler;
		this.AllianceTerritoryBuilding.OnPlaceCityHandler -= OnPlaceCityHandler;
		this.AllianceTerritoryBuilding.OnPlaceTowerHandler -= OnPlaceTowerHandler;
		this.AllianceTerritoryBuilding.OnRePlaceCityHandler -= OnRePlaceCityHandler;
	}

	protected override void OnCreate (object data)
	{
		// The indicator is anchored on the panel's own indicator object with a mask, so the panel
		// is covered until the reply arrives.
		AllianceTerritoryProxy.Instance.GetAllianceBuildingInfo (new int[]{ 1, 3 }, new NetIndicatorVO() {
			trigger = this.AllianceTerritoryBuilding.indicator,
			POS = INDICATOR_POS.CUSTOM,
			Mask = true
		});
	}

	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		IDictionary<string, Action<SELSAVIO.MVC.INotification>> interests = base.ListNotificationInterests ();
		// Keeps the base interests and adds this one; Add throws if the base dictionary already
		// holds the same name.
		interests.Add ("update_alliance_city_status", this.UpdateUI);
		return interests;
	}

	private void UpdateUI(SELSAVIO.MVC.INotification noti)
	{
		this.UpdateAllianceCityStatus (AllianceTerritoryProxy.Instance.territory);
	}

	private void UpdateAllianceCityStatus(AllianceTerritoryVO vo)
	{
		// The property uses an as-cast, so it is null when the view component is missing or of
		// another type; this check guards SetData.
		if (this.AllianceTerritoryBuilding != null) {
			this.AllianceTerritoryBuilding.SetData(vo);
		}
	}

	private void OnPlaceCityHandler(GKClient.AllianceBuildingVO vo)
	{
		if (AllianceTerritoryProxy.Instance.PlaceBuilding (vo)) {
			this.AllianceTerritoryBuilding.window.CloseWindow ();
		}
	}

	private void OnPlaceTowerHandler(GKClient.AllianceBuildingVO vo)
	{
		if (AllianceTerritoryProxy.Instance.PlaceBuilding (vo)) {
			this.AllianceTerritoryBuilding.window.CloseWindow ();
		}
	}

	private void OnRePlaceCityHandler() {
		// Opens the quick window's get-and-use item content preset to a single item id.
		GetAndUseItemData itemData = new GetAndUseItemData (new int[] {
			20006
		}, null, string.Empty, null, null, null, true);
		
		QuickWindow.instance.Show ("getanduse_item_content", itemData);
	}

	private void OnClickInfoHandler(GKClient.AllianceBuildingVO vo)
	{
		// The building's typeid is passed as data, so the tutorial content can show the page for
		// that building type.
		GKFrameManager.Instance.Show("alliance_territory_tutorial_dialog", "alliance_territory_tutorial_content", vo.typeid, "popalliancewindow");
	}
}
