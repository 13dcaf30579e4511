/*
 * Connects MapMarketDetailsView to the content framework. On creation it passes the data, which
 * must be a GKView.ObtainViewVO, to InitUI. It also routes the window's custom close to the view's
 * OnClose, so closing plays the reverse animation when the popup uses one. It listens to no
 * notifications.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;

public class MapMarketDetailsViewMediator : GKContentMediator {
	public const string NAME = "MapMarketDetailsViewMediator";

	public MapMarketDetailsViewMediator(object viewComponent): base(NAME, viewComponent) {
		
    }
	public override void OnRegister() {
		base.OnRegister();
	}
	
	public override void OnRemove() {
		base.OnRemove();
	}
	protected override void OnCreate(object data) {
		MapMarketDetailsView.InitUI(data as GKView.ObtainViewVO);
		MapMarketDetailsView.window.OnCustomCloseHandler += MapMarketDetailsView.OnClose;
	}
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests() 
	{
		return new Dictionary<string, System.Action<INotification>>();
	}
	public MapMarketDetailsView MapMarketDetailsView {
		get {
			return ViewComponent as MapMarketDetailsView;
		}
	}
}
