/*
 * Fills the alliance point content when it is created. It sets a localized title and passes the
 * creation data to the view as a list of alliance point entries. It subscribes to no
 * notifications.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;
using GKServer;
using GKClient;
public class ActivityAllianceViewMediator : GKContentMediator {
	public new const string NAME = "ActivityAllianceViewMediator";
    
	public ActivityAllianceViewMediator(object viewComponent) : base(NAME, viewComponent) {
	}
	
	public override void OnRegister() {
		base.OnRegister();
	}
	
	public override void OnRemove() {
		base.OnRemove();
	}
	
	protected override void OnCreate(object data) {
        
        SetTitle(I18n.T("event.tab.view.alliance.pointlist"));
        
        // If data is not a list of Activity_PaymentAlliancePointVO, the `as` cast gives null and
        // the view stores null.
        view.UpdateList(data as List<GKView.Activity_PaymentAlliancePointVO>);
		
	}
	
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		var dic = new Dictionary<string, Action<INotification>>{
		};
		return dic;
	}
	
	public ActivityAllianceView view {
		get {
			return ViewComponent as ActivityAllianceView;
		}
	}
}
