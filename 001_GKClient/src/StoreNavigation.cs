/*
 * Store window with vertical tabs. initData builds the tabs once, one per non-negative tab id in
 * storeMap, all sharing a single StoreItemListView instance. Tab clicks go to Tab_ToggleSelected,
 * which retargets that view's tab and opens the page. The hot-sale label is shown only when tab 0
 * exists.
 */
using System;
using UnityEngine;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;

[ContentID("store_navigation")]
[SELSAVIO.MVC.Register(typeof(StoreNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class StoreNavigation  : GKContent {
	public TabPanel tabPage;

	public StoreItemListView storeItemViewPrefab;

	public UILabel labelHotsale;

	private int currentIndex = 0;
	
	private StoreItemListView storeItems;
	
	public void initData(){
		// Runs only while the tab panel has no pages, so later calls do nothing.
		if(tabPage.NumPages == 0){
			tabPage.tab.isHorizontal = false;
			tabPage.tab.isOverlay = true;
			tabPage.tab.setTabButtonHeight(78);
			tabPage.tab.setTabButtonWidth(190);
			bool isFoundHotsaleTabId = false;
			
			storeItems = GameObject.Instantiate(storeItemViewPrefab) as StoreItemListView;
			if(storeItems != null){
				foreach(int tabId in StoreProxy.Instance.storeMap.Keys){
					if(tabId < 0){
						continue;
					}
					// Each page registers the same game object; the tab set here is overwritten
					// after the loop.
					storeItems.tab = tabId;
		
					tabPage.AddPage(tabId.ToString(), StoreProxy.Instance.getTabName(tabId), storeItems.gameObject);
					
					if(tabId == 0){
						isFoundHotsaleTabId = true;
					}
				}
				
				ExtraMethods.Reset(storeItems.gameObject.transform);
				storeItems.gameObject.SetActive(false);
				
				// The starting tab is 0 when present, otherwise 1.
				storeItems.tab = isFoundHotsaleTabId ? 0 : 1;
			}
			
			tabPage.tab.setButtonToggleGroup(1);
			tabPage.tab.setColorButtonColor(0);
			
			tabPage.DrawLayout();

			// Swaps the panel's own handler for this class's, so a click also updates the view's
			// tab.
			tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
			tabPage.tab.ToggleSelected += Tab_ToggleSelected;
			
			GKWindow.UpdateWindowDepth(gameObject, window);
			
			// -1 keeps the following Tab_ToggleSelected call from being skipped.
			currentIndex = -1;
			// The list opens on the first tab; a jump to another tab follows.
			if(storeItems != null && tabPage.NumPages > 0){
				Tab_ToggleSelected(0, storeItems.tab.ToString());
			}
			labelHotsale.text = I18n.T("common.hot_sale");
			labelHotsale.gameObject.SetActive(isFoundHotsaleTabId);
		}
	}
	
	public void Tab_ToggleSelected (int index , string id)
	{
		// Re-selecting the current index is ignored.
		if(currentIndex == index){
			return;
		}
		
		currentIndex = index;
		
		storeItems.tab = Convert.ToInt32(id);
		tabPage.OpenPageAt(index, storeItems.gameObject);
	}
	
	public void jumpStoreTargetPoint(object tatget_index){
		// The target is a tab id; its page is at the tab's position among the shown tabs.
		Tab_ToggleSelected(getTabIndex((int)tatget_index), Convert.ToString((int)tatget_index));
	}
	
	/// <summary>
	/// Returns the tab's position among non-negative ids, so keys -1, 0, 2, 5 give tab 5 index 2.
	/// An unknown id is returned unchanged as the index.
	/// </summary>
	private int getTabIndex(int tabId){
		int i = 0;
		foreach(int id in StoreProxy.Instance.storeMap.Keys){
			if(id < 0){
				continue;
			}
			if(id == tabId){
				return i;
			}
			i++;
		}
		return tabId;
	}
	
	public void OnDestroy(){
		tabPage.tab.ToggleSelected  -= Tab_ToggleSelected;
		
		if(storeItems != null){
			GameObject.Destroy(storeItems.gameObject);
		}
	}
	
	public void OnDisable(){
		Utils.resumeVNavigationWindowPaper(window);
	}
}
