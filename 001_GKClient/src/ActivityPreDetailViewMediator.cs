/*
 * Fills the pre-activity detail content and handles its link clicks. On create, an ActivityVO sets
 * the title and the view, and any other data leaves the view unchanged. Link clicks are subscribed
 * in OnRegister and dropped in OnRemove.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;
using GKView;

public class ActivityPreDetailViewMediator : GKContentMediator {
	public new const string NAME = "ActivityPreDetailViewMediator";

	/// <summary>
	/// 构造函数，接受一个界面对象作为参数.
	/// </summary>
	public ActivityPreDetailViewMediator(object viewComponent) : base(NAME, viewComponent) {
		
	}
	
	public override void OnRegister() {
		base.OnRegister();
        view.OnClickHandler += OnClickHandler;
	}
	
	public override void OnRemove() {
		base.OnRemove();
        view.OnClickHandler -= OnClickHandler;
	}
    

	/// <summary>
	/// 当界面对象创建的时候处理过程
	/// </summary>
	protected override void OnCreate(object data) {
        var vo = data as GKClient.ActivityVO;
        if(vo != null) {
           SetTitle(vo.activity_title);
        	view.SetData(data as GKClient.ActivityVO);
        }
        
	}
    
    private void OnClickHandler(string url) {
        // StartsWith("http") lets both http and https links through to the external browser. Links
        // with any other scheme are ignored.
        if(url.StartsWith("http")) {
        Application.OpenURL(url);
        }
    }
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		var dic = new Dictionary<string, Action<INotification>>{
		};
		return dic;
	}

	/// <summary>
	/// 得到界面对象.
	/// </summary>
	public ActivityPreDetailView view {
		get {
			return ViewComponent as ActivityPreDetailView;
		}
	}
}
