/*
 * Mediator for EquipMaterialGetView: on creation it takes a string id as payload, clears the
 * view's earlier list data and rebuilds it through initData. It registers no notification
 * interests, so it acts only when the window is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.I18N;

public class EquipMaterialGetViewMediator : GKContentMediator 
{
	new public const string NAME = "EquipMaterialGetViewMediator";
	public EquipMaterialGetViewMediator(object viewComponent) : base (NAME, viewComponent)
	{}
	public override void OnRegister() {
		base.OnRegister();
	}
	
	public override void OnRemove() {
		base.OnRemove();
	}
	
	protected override void OnCreate(object data)
		
	{
		// A payload of another type throws InvalidCastException; null passes the cast as a null
		// id.
		string id = (string)data;
		this.EquipMaterialGetView.clearData();
		this.EquipMaterialGetView.initData(id);
	}
	
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests () {
		IDictionary<string, System.Action<INotification>> interests = new Dictionary<string, System.Action<INotification>>();
		
		return interests;
	}
		
	public EquipMaterialGetView EquipMaterialGetView  {
		get { return ViewComponent as EquipMaterialGetView;}
	}

}
