/*
 * Hosts a two-page tab panel. initData instantiates the troop and trap views from prefabs,
 * registers them as pages keyed by tab numbers 1 and 2, hides the trap page, and replaces the
 * panel's own toggle handler with Tab_ToggleSelected. That handler opens the page whose tab number
 * matches the toggled id. OnDestroy unhooks the handler and destroys both page objects.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;
using UnityEngine;
using SELSAVIO.I18N;

[ContentID("city_troop_navigation")]
[RequireComponent (typeof(__RegisterMediator))]
[Register(typeof(CityTroopInfoNavigationMediator))]
public class CityTroopInfoNavigation : GKContent {
	public TabPanel tabPage;
	public CityTroopInfoView troopInfoPrefab;
	public CityTrapInfoView trapInfoPrefab;
	
	private CityTroopInfoView troopInfo;
	private CityTrapInfoView trapInfo;
	
	public void initData() {
		//troop
		troopInfo = Instantiate (troopInfoPrefab);
		if (troopInfo != null) {
			troopInfo.tab = 1;
			tabPage.AddPage ((troopInfo).tab.ToString(), I18n.T("common.mytroop"), troopInfo.gameObject);
			troopInfo.gameObject.transform.Reset();
		}
		
		//trap
		trapInfo = Instantiate (trapInfoPrefab);
		if (trapInfo != null) {
			trapInfo.tab = 2;
			tabPage.AddPage ((trapInfo).tab.ToString(), I18n.T("common.mytrap"), trapInfo.gameObject);
			trapInfo.gameObject.transform.Reset ();
			trapInfo.gameObject.SetActive (false);
		}
		
		tabPage.tab.setColorButtonColor (0);
		tabPage.DrawLayout();
		// The panel's default handler is removed so that toggle events reach only this class's
		// handler.
		tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
		tabPage.tab.ToggleSelected += Tab_ToggleSelected;
		// Resetting to -1 means the first toggle, at any index, opens a page.
		currentIndex = -1;
	}
	
	int currentIndex = -1;
	
	public void Tab_ToggleSelected(int index, string id)
	{							
		if (currentIndex == index)
			return;
		currentIndex = index;
		int indx = Convert.ToInt32(id);
		if (indx == troopInfo.tab) {
			tabPage.OpenPageAt(index,troopInfo.gameObject);
		}else{
			tabPage.OpenPageAt(index,trapInfo.gameObject);
		}
	}
	
	public void OnDestroy(){
		tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
		Destroy(troopInfo.gameObject);
		Destroy(trapInfo.gameObject);
	}
	
	public void OnDisable(){
		Utils.resumeHNavigationWindowPaper(window);
	}
}
