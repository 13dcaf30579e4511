/*
 * Mediator for the GPS menu that sets the localized title and calls the view's initData when the
 * content is created; it subscribes to no notifications.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO;

public class GpsBoardViewMediator : GKContentMediator
{
	public new const string NAME = "GpsBoardViewMediator";
	public GpsBoardViewMediator(object viewComponent) : base("GpsBoardViewMediator", viewComponent) {}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override void OnRemove (){
		base.OnRemove ();
	}
	
	protected override void OnCreate(object data){
		SetTitle (I18n.T ("common.gps"));
		view.initData ();
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string,Action<INotification>> _ret = new Dictionary<string,Action<INotification>>();
		
		return _ret;
	}

	/// <summary>
	/// Null when the view component is not a GpsBoardView.
	/// </summary>
	public GpsBoardView view{get{return ViewComponent as GpsBoardView;}}
}
