/*
 * Mediator that builds the store tabs on creation, jumps to the tab id passed as data when there
 * is one, then applies the vertical navigation paper, which StoreNavigation.OnDisable resumes.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;
using GKClient;
using SELSAVIO.I18N;

public class StoreNavigationMediator :GKContentMediator
{
	public const string NAME = "StoreNavigationMediator";
	
	public StoreNavigationMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}
	
	public override void OnRegister(){
		base.OnRegister();
		
	}

	public override void OnRemove()
	{
		base.OnRemove();
		
	}

	protected override void OnCreate(object data){
		StoreNavigation.initData();
		
		if(data != null){
			// data must be a boxed int tab id, since jumpStoreTargetPoint casts it.
			StoreNavigation.jumpStoreTargetPoint(data);
		}
		
		Utils.setVNavigationWindowPaper(StoreNavigation.window);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		var result = new Dictionary<string, Action<INotification>>
		{
		};
		
		return result;
	}
	
	public StoreNavigation StoreNavigation
	{
		get{return ViewComponent as StoreNavigation;}
	}
	
}
