/*
 * Mediator for SelectRallyTime whose hooks pass through or do nothing: OnCreate ignores its data
 * and no notifications are requested. The SelectRallyTime property casts the view component.
 */
using System;
using System.Collections.Generic;

using SELSAVIO;
using SELSAVIO.MVC;

public class SelectRallyTimeMediator : GKContentMediator 
{
	public new const string NAME = "SelectRallyTimeMediator";

	public SelectRallyTimeMediator(object viewComponent) : base(NAME, viewComponent)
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
		
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> ();
	}
	
	
	public SelectRallyTime SelectRallyTime
	{
		get
		{ 
			return ViewComponent as SelectRallyTime; 
		} 
	}
	

}
