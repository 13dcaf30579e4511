/*
 * Mediator for TopWindow with no behavior of its own: it forwards registration and removal to the
 * base class and returns an empty notification map.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.MVC;
using SELSAVIO;

public class TopWindowMediator : Mediator
{
	public new const string NAME = "TopWindowMediator";
	public TopWindowMediator(object viewComponent) : base(NAME, viewComponent)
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
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> notiDic = new Dictionary<string, Action<INotification>>();
		
		return notiDic;
	}

}
