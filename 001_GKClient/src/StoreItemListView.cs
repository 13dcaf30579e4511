/*
 * Store list that keeps only a tab's unlocked entries, hands them to the grid list base, and
 * builds each row through ItemForRowAtIndexPath, which fills a grid cell with datas[index]. As
 * getItem's nested loop shows, datas holds a list of entries per row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GKClient;


[ContentID("store")]
[SELSAVIO.MVC.Register(typeof(StoreItemListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class StoreItemListView : GridItemListView {
	public new void Awake(){
		base.Awake();
		
		
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
	}

	public void initData(List<StoreVO> storeList){
		List<GKClientVO> storeItems = getItems(storeList);

		base.initData(storeItems);
	}
	
	public IListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		ListGridItem item = initListViewCell(listView, index);
		
		item.addItemIntoGrid(datas[index]);
		
		return item;
	}

	/// <summary>
	/// Clicking the already selected item is ignored, and id must parse as an integer.
	/// </summary>
	public new void clickItem(string id){
		int itemId = Convert.ToInt32(id);
		if(itemId == currItem){
			return;
		}

		base.clickItem(id);
	}
	
	public void OnDestroy(){
		clearData();
	}
	
	/// <summary>
	/// Linear search over all rows that returns null when the id is not present.
	/// </summary>
	public StoreVO getItem(int id){
		foreach(List<GKClientVO> list in datas){
			foreach(GKClientVO vo in list){
				StoreVO storeVO = (StoreVO) vo;
				if(storeVO.storeGds.ID == id){
					return storeVO;
				}
			}
		}
		return null;
	}

	private List<GKClientVO> getItems(List<StoreVO> storeList){
		List<GKClientVO> items = new List<GKClientVO>(storeList.Count);
		foreach(StoreVO vo in storeList){
			if(ItemProxy.Instance.isItemUnlock(vo.storeGds.ID)){
				items.Add(vo);
			}
		}
		
		return items;
	}
}
