/*
 * Creates and restores the payment activity content. On create it titles the window from the
 * activity data, passes the data to the view and sets the window's horizontal navigation paper. On
 * back it titles the window again and reopens the current tab without rebuilding the tabs, then
 * sets the paper again. The view's OnDisable resets that paper.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;
using GKServer;
using GKClient;
public class ActivityPaymentViewMediator : GKContentMediator {
	public new const string NAME = "ActivityPaymentViewMediator";

	public ActivityPaymentViewMediator(object viewComponent) : base(NAME, viewComponent) {
		
	}
	
	public override void OnRegister() {
		base.OnRegister();
		
	}
	
	public override void OnRemove() {
		base.OnRemove();
	}
	
	protected override void OnCreate(object data) {
        var vo = data as GKView.Activity_PaymentDataVO;
        // The data must be an Activity_PaymentDataVO. Otherwise vo is null and reading vo.info
        // throws.
        SetTitle(vo.info.activity_title);
		this.ActivityPaymentView.SetData(vo);
        Utils.setHNavigationWindowPaper(ActivityPaymentView.window);
	}
    
    protected override void OnBack(object data) {
        var vo = data as GKView.Activity_PaymentDataVO;
        SetTitle(vo.info.activity_title);
        // OpenPage shows the data stored by the earlier SetData. The object passed to OnBack is
        // used only for the title.
        this.ActivityPaymentView.OpenPage();
        Utils.setHNavigationWindowPaper(ActivityPaymentView.window);
    }
    
	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		var dic = new Dictionary<string, Action<INotification>>{
		};
		return dic;
	}

	public ActivityPaymentView ActivityPaymentView {
		get {
			return ViewComponent as ActivityPaymentView;
		}
	}

}
