/*
 * Hands the creation data to ActivityTopUpView: OnCreate casts it to Activity_PaymentDataVO and
 * calls RefreshUI. The cast throws if the data is another type. The mediator subscribes to no
 * notifications, and OnRegister and OnRemove only defer to the base class.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

public class ActivityTopUpViewMediator : GKContentMediator
{
	public new const string NAME = "ActivityTopUpViewMediator";

	public ActivityTopUpViewMediator(object viewComponent) : base(NAME, viewComponent)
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

	protected override void OnCreate(object data)
	{
		view.RefreshUI((GKView.Activity_PaymentDataVO)data);
	}

	public new ActivityTopUpView view
	{
		get
		{
			return ViewComponent as ActivityTopUpView;
		}
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}
}
