/*
 * Mediator for the buff dialog. On creation it sets the title, builds the tabs through initData
 * and applies the horizontal-navigation window paper, which the view reverts in OnDisable. It
 * listens for no notifications.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO.I18N;
using System.Collections.Generic;
using SELSAVIO.MVC;
using System;

public class HelperNavigationMediator : GKContentMediator
{
	public new const string NAME = "HelperNavigationMediator";
	public HelperNavigationMediator (object viewComponent) : base(NAME, viewComponent) {
	}
	
	public override void OnRegister () {
		base.OnRegister ();
	}
	
	public override void OnRemove () {
		base.OnRemove ();
	}
	
	protected override void OnCreate (object data) {
		SetTitle (I18n.T("common.buff"));
		HelperNavigation.initData ();
		Utils.setHNavigationWindowPaper (HelperNavigation.window);
	}

	public HelperNavigation HelperNavigation {
		get{ return ViewComponent as HelperNavigation;}
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> ();
	}
}
