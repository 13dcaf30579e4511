/*
 * Mediator that, on creation, sets the window title, builds the troop and trap tabs through
 * initData, and passes the window to Utils.setHNavigationWindowPaper. That call is paired with the
 * resume call in CityTroopInfoNavigation.OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;
using UnityEngine;
using GKClient;
using I18N = SELSAVIO.I18N.I18n;

public class CityTroopInfoNavigationMediator : GKContentMediator
{
	public const string NAME = "CityTroopInfoNavigationMediator";

	public CityTroopInfoNavigationMediator (object viewComponent) : base (NAME, viewComponent)
	{
	
	}

	public override void OnRegister () {
		base.OnRegister ();
	}

	public override void OnRemove () {
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		SetTitle (I18N.T("common.troopinfo"));
		this.CityTroopInfoNavigation.initData ();
		Utils.setHNavigationWindowPaper(this.CityTroopInfoNavigation.window);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		// The interest map is empty, so no notification reaches this mediator.
		Dictionary<string, Action<INotification>> dic = new Dictionary<string, Action<INotification>> {

		};
		return dic;
	}

	public CityTroopInfoNavigation CityTroopInfoNavigation {
		get { return ViewComponent as CityTroopInfoNavigation; }
	}
}
