/*
 * Keeps a CityTroopInfoView filled: creation clears and then loads its data, and each
 * "updateTroops" notification calls setDatas while the view exists and its game object is active.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// Mediator keeping the troop tab in sync with updateTroops notifications.
/// </summary>
public class CityTroopInfoViewMediator : GKContentMediator
{
	public const string NAME = "CityTroopInfoViewMediator";

	public CityTroopInfoViewMediator (object viewComponent) : base (NAME, viewComponent)
	{
	}

	protected override void OnCreate (object data)
	{
		this.CityTroopInfoView.clearData ();
		this.CityTroopInfoView.initData ();
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> {
			{ "updateTroops", UpdateTroops }
		};
	}

	void UpdateTroops (INotification obj)
	{
		// Updates that arrive while the view is inactive are dropped, not queued.
		if (CityTroopInfoView == null || !CityTroopInfoView.gameObject.activeSelf) { return; }
		CityTroopInfoView.setDatas();
	}

	public CityTroopInfoView CityTroopInfoView {
		get { return ViewComponent as CityTroopInfoView; }
	}
}
