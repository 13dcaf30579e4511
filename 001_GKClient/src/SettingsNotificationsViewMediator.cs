/*
 * Mediator for the notification settings view. When the content is created, it sets the window
 * title and has the view load the current switches. It lists no notification interests, so the
 * view's toggles call the proxies directly.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SettingsNotificationsViewMediator : GKContentMediator
{
	public new const string NAME = "SettingsNotificationsViewMediator";

	public SettingsNotificationsView SettingsNotificationsView
	{
		get
		{
			return base.ViewComponent as SettingsNotificationsView;
		}
	}

	public SettingsNotificationsViewMediator(object viewComponent)
		: base("SettingsNotificationsViewMediator", viewComponent)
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
		SetTitle(I18n.T("settings.notifications"));
		SettingsNotificationsView.initData();
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}
}
