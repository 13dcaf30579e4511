/*
 * Grid row that creates a StoreItem cell for each entry, indexes the cells by item id for getItem,
 * and lays them out once all are added.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GKClient;


public class StoreListGridItem : ListGridItem
{
	public static string TypeName = "StoreListGridItem";
	private Dictionary<int, StoreItem> items = new Dictionary<int, StoreItem>();
	
    public override string Type
    {
		get{
			return TypeName;
		}
	}

	public override void addItemIntoGrid(List<GKClientVO> list){
		for(int i =0, n = list.Count; i< n;i++){
			StoreItem storeItem = ItemProxy.Instance.setStoreItem(transform, item, list[i]);
			
			uigrid.AddChild(storeItem.transform);
			
			// Dictionary.Add throws on a duplicate id, so a row must hold distinct items.
			items.Add(storeItem.Id, storeItem);
		}
		
		uigrid.Reposition();
	}
	
	public override void removeGridItems(){
		lock(items){
			items.Clear();
			base.removeGridItems();
		}
	}
	
	public StoreItem getItem(int id){
		lock(items){
			if(items.ContainsKey(id)){
				return items[id];
			}
			return null;
		}
	}
	
	public void OnDestroy(){
		removeGridItems();
	}
}
