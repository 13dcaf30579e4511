/*
 * Mediator that gives the speed-up window its GetAndUseItemData on creation. While the window is
 * active, it forwards player item changes to ChangeItem and closes the window when a gold shortage
 * is reported.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class SpeedupItemWindowMediator : GKContentMediator {
	public const string NAME = "SpeedupItemWindowMediator";
	
	public SpeedupItemWindowMediator(object viewComponent) : base(NAME, viewComponent)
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
		// data must be GetAndUseItemData, since the cast throws otherwise.
		GetAndUseItemData _itemData = (GetAndUseItemData) data;
		SpeedupItemWindow.initData(_itemData);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>
		{
			{ "player_item_change", ChangePlayerItem},
			{ "gold_not_enough", GoldNotEnough},
		};
	}
	
	private void ChangePlayerItem(INotification obj){
		if(SpeedupItemWindow != null && SpeedupItemWindow.gameObject.activeSelf){
			// The notification is cast to ItemNotication to read the changed item's id and count.
			ItemNotication notication = (ItemNotication) obj;
			SpeedupItemWindow.ChangeItem(notication.item.id, notication.item.count);
		}
	}
	
	private void GoldNotEnough(INotification obj){
		if(SpeedupItemWindow != null && SpeedupItemWindow.gameObject.activeSelf){
			SpeedupItemWindow.window.OnClose();
		}
	}
	
	/// <summary>
	/// The view as a SpeedupItemWindow, or null when the view is another type.
	/// </summary>
	public SpeedupItemWindow SpeedupItemWindow
	{
		get{return ViewComponent as SpeedupItemWindow;}
	}
}
