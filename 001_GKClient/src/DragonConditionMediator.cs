/*
 * Connects the DragonCondition view to the content framework. On create it runs the base step,
 * then casts the data to DragonVO and passes it to setData. Notification interests are the base
 * set, unchanged.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;

using GKClient;

public class DragonConditionMediator : GKContentMediator
{
	public const string NAME = "DragonConditionMediator";
	
	public DragonConditionMediator (object viewComponent) : base(DragonConditionMediator.NAME, viewComponent)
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
	
	public DragonCondition View
	{
		get{ return ViewComponent as DragonCondition; }
	}

	protected override void OnCreate (object data)
	{
		base.OnCreate (data);
		// A direct cast: data of another type throws InvalidCastException, and null gets through
		// to setData, which then throws on dragon.name.
		View.setData((DragonVO)data);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		IDictionary<string, Action<INotification>> dic = base.ListNotificationInterests();
		
		return dic;
	}
	
} 
