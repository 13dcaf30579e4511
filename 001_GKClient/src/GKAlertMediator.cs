using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;


public class GKAlertMediator : GKContentMediator
{
	/// <summary>
	/// The name.
	/// </summary>
	public new const string NAME = "GKAlertMediator";

	/// <summary>
	/// Initializes a new instance of the <see cref="GKAlertMediator"/> class.
	/// </summary>
	/// <param name="viewComponent">View component.</param>
	public GKAlertMediator (object viewComponent) : base(NAME, viewComponent)
	{
	}

	/// <summary>
	/// Raises the register event.
	/// </summary>
	public override void OnRegister()
	{
		base.OnRegister();
	}
	
	/// <summary>
	/// Raises the remove event.
	/// </summary>
	public override void OnRemove()
	{
		base.OnRemove();
	}

	/// <summary>
	/// Raises the create event.
	/// </summary>
	/// <param name="data">Data.</param>
	protected override void OnCreate(object data)
	{
		base.OnCreate(data);
		// data is expected to be an AlertVO; anything else leaves vo null and SetData throws.
		GKClient.AlertVO vo = data as GKClient.AlertVO;
		Alert.SetData(vo);
		// An empty title falls back to the localized "notice" title.
		SetTitle(string.IsNullOrEmpty(vo.title) ? I18n.T("common.notice") : vo.title);
	}

	/// <summary>
	/// Lists the notification interests.
	/// </summary>
	/// <returns>The notification interests.</returns>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return base.ListNotificationInterests();
	}

	/// <summary>
	/// Gets the Alert.
	/// </summary>
	/// <value>The alert.</value>
	public new GKAlert Alert
	{
		get {
			return ViewComponent as GKAlert;
		}
	}
}
