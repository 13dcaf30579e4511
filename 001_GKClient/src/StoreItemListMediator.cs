/*
 * Mediator for the store list view. On creation, and on a castle building update while the view is
 * active, it clears the list and refills it from the store entries for the view's current tab.
 */
using System;
using SELSAVIO.MVC;
using UnityEngine;
using System.Collections.Generic;
using GKClient;


public class StoreItemListMediator :GKContentMediator {
	public const string NAME = "StoreItemListMediator";
	public StoreItemListMediator(object viewComponent) : base(NAME, viewComponent)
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
		List<StoreVO> _storeList = StoreProxy.Instance.storeMap[StoreItemList.tab];
		// The list is cleared before initData refills it, here and in UpdateBuilding.
		StoreItemList.clearData();
		StoreItemList.initData(_storeList);
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>
		{
			{ "UpdateBuildingNotication", UpdateBuilding},
		};
	}
	
	private void UpdateBuilding(INotification obj){
		if(StoreItemList != null && StoreItemList.gameObject.activeSelf){
			if(obj != null){
				UpdateBuildingNotication req = (UpdateBuildingNotication) obj;
				// Other building types are ignored, and a null notification or building does
				// nothing.
				if(req.BuildingVO != null && req.BuildingVO.type_id == (int)BuildingConstants.CASTLE){
					//refresh the store and item in the store
					List<StoreVO> _storeList = StoreProxy.Instance.storeMap[StoreItemList.tab];
					StoreItemList.clearData();
					StoreItemList.initData(_storeList);
				}
			}
		}
	}
	
	public StoreItemListView StoreItemList
	{
		get{return ViewComponent as StoreItemListView;}
	}
}
