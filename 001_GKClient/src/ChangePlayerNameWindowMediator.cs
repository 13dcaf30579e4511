/*
 * Mediator for ChangePlayerNameWindow. OnCreate casts the creation data to GetAndUseItemData and
 * hands it to the window's initData, and the mediator subscribes to no notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChangePlayerNameWindowMediator : GKContentMediator
{
	public new const string NAME = "ChangePlayerNameWindowMediator";
	
	public ChangePlayerNameWindowMediator(object viewComponent) : base(NAME, viewComponent) {
		
	}
	
	public override void OnRegister() {
		base.OnRegister();
	}
	
	public override void OnRemove() {
		base.OnRemove();
	}
	
	protected override void OnCreate(object data) {
		// Creation data of any other type throws InvalidCastException here.
		GetAndUseItemData itemData = (GetAndUseItemData)data;
		ChangePlayerNameWindow.initData (itemData);
	}
	
	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests() {
		Dictionary<string, Action<SELSAVIO.MVC.INotification>> dict = new Dictionary<string, Action<SELSAVIO.MVC.INotification>>();
		
		return dict;
	}

	public ChangePlayerNameWindow ChangePlayerNameWindow {
		get {
			// Yields null if the view component is not a ChangePlayerNameWindow.
			return (ViewComponent as ChangePlayerNameWindow);
		}
	}
}
