/*
 * Mediator for the flag list. It requests flag-type building info when created and refreshes the
 * view with the proxy's territory on each "update_alliance_city_status" notification. It also
 * handles place requests coming from the view.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO;
using System.Collections.Generic;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;
using System;

public class AllianceTerritoryFlagMediator : GKContentMediator {
	public new const string NAME = "AllianceTerritoryFlagMediator";
	public AllianceTerritoryFlag AllianceTerritoryFlag
	{
		get { 
			return ViewComponent as AllianceTerritoryFlag;
		}
	}
	public AllianceTerritoryFlagMediator(object viewComponent) : base(NAME, viewComponent) 
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
		this.AllianceTerritoryFlag.OnPlaceCityHandler += OnPlaceCityHandler;
	}

	protected override void OnCreate (object data)
	{
		// Same indicator setup as the building panel: a masked indicator on the view's indicator
		// object stays up while the request is out.
		AllianceTerritoryProxy.Instance.GetAllianceBuildingInfo (AllianceBuildingType.FLAG, new NetIndicatorVO() {
			trigger = this.AllianceTerritoryFlag.indicator,
			POS = INDICATOR_POS.CUSTOM,
			Mask = true
		});
	}

	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		IDictionary<string, Action<SELSAVIO.MVC.INotification>> interests = base.ListNotificationInterests ();
		interests.Add ("update_alliance_city_status", this.UpdateUI);
		return interests;
	}

	private void UpdateUI(SELSAVIO.MVC.INotification noti)
	{
		this.UpdateAllianceCityStatus (AllianceTerritoryProxy.Instance.territory);
	}

	private void UpdateAllianceCityStatus(AllianceTerritoryVO vo)
	{
		// The as-cast property is null when the view is missing or of another type, so this check
		// guards SetData.
		if (this.AllianceTerritoryFlag != null) {
			this.AllianceTerritoryFlag.SetData(vo);
		}
	}

	private void OnPlaceCityHandler(GKClient.AllianceBuildingVO vo)
	{
		// The window closes only when PlaceBuilding returns true; otherwise it stays open.
		if (AllianceTerritoryProxy.Instance.PlaceBuilding (vo)) {
			this.AllianceTerritoryFlag.window.CloseWindow ();
		} 
	}
}
