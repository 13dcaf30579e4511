/*
 * Mediator that clears and refills CityTrapInfoView on creation, and refills it again whenever an
 * updateTraps notification arrives while the view is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;
using UnityEngine;
using GKClient;
using SELSAVIO.I18N;
using I18N = SELSAVIO.I18N.I18n;

public class CityTrapInfoViewMediator : GKContentMediator
{
	public const string NAME = "CityTrapInfoViewMediator";

	public CityTrapInfoViewMediator (object viewComponent) : base (NAME, viewComponent)
	{
		
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		// Clearing comes first, then initData labels the view and loads the trap list.
		this.CityTrapInfoView.clearData ();
		this.CityTrapInfoView.initData ();
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> {
			{ "updateTraps", UpdateTroops }
		};
	}

	void UpdateTroops (INotification obj)
	{
		// An update that arrives while the tab is inactive is dropped, so the list is not
		// refreshed for it.
		if(CityTrapInfoView == null || !CityTrapInfoView.gameObject.activeSelf){return;}
		CityTrapInfoView.setDatas();
	}

	public CityTrapInfoView CityTrapInfoView {
		get { return ViewComponent as CityTrapInfoView; }
	}
}
