/*
 * Mediator for the watchtower detail panel: when the content is created it sets the panel title
 * and hands the march record received as data to the view's SetData.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

public class WatchtowerDetailsMediator : GKContentMediator
{
	public new const string NAME = "WatchtowerDetailsMediator";

	public WatchtowerDetailsMediator(object viewComponent) : base(WatchtowerDetailsMediator.NAME, viewComponent)
	{

	}
	 
	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override void OnRemove ()
	{
		base.OnRemove();
	}

	protected override void OnCreate(object data)
	{
		GKView.WatchTowerVO vo = data as GKView.WatchTowerVO; 
		SetTitle(I18n.T("common.watchtower"));
		WatchtowerDetails.SetData(vo);
	}

	public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		// No notifications are handled, so the panel changes only through its own buttons.
		return new Dictionary<string,System.Action<SELSAVIO.MVC.INotification>>();
	}


	public WatchtowerDetails WatchtowerDetails { get { return (ViewComponent as WatchtowerDetails); } }
}
