/*
 * Links the lord tab to the network. When the view raises RequestData, it asks NetProxy for the
 * lord log and shows a masked indicator over the list. When a "get_payment_activity_lord_log"
 * notification arrives, it passes the log's list to the view. The RequestData subscription is
 * added in OnRegister and removed in OnRemove.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;
using GKServer;
using GKClient;
public class ActivityLordViewMediator : Mediator {
	public new const string NAME = "ActivityLordViewMediator";
    
	public ActivityLordViewMediator(object viewComponent) : base(NAME, viewComponent) {
	}
	
	public override void OnRegister() {
		base.OnRegister();
        view.RequestData += RequestLogData;
	}
	
	public override void OnRemove() {
		base.OnRemove();
        view.RequestData -= RequestLogData;
	}
	
    private void RequestLogData(long obj, int type) {
        // The indicator is tied to the list's game object, so it covers only the list area while
        // the request is pending.
        NetProxy.Instance.OnGetActivityLordLog(obj, 1, type, new  NetIndicatorVO(){
           trigger = view.listView.gameObject, POS = INDICATOR_POS.LIST, Mask = true });
    }
    public void UpdateList(INotification noti) {
        // Any notification that is not an ActivityNotification gives null here, so this handler
        // expects only that type.
        var _noti = noti as ActivityNotification;
        view.UpdateList(_noti.log.list);
    }
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		var dic = new Dictionary<string, Action<INotification>>{
           {"get_payment_activity_lord_log", UpdateList}
		};
		return dic;
	}
    
	public ActivityLordView view {
		get {
			return ViewComponent as ActivityLordView;
		}
	}
}
