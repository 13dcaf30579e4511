/*
 * Builds a two-tab city market: the peddler tab (id 1) and the elite shop tab (id 2). Each tab is
 * created from its prefab and added to a tab panel, and the elite page starts hidden. The tab
 * panel's own selection handler is replaced with one that skips reopening the already open index.
 * The created pages are destroyed with this view, and switchToWhiteMarket resets the selection to
 * the first tab.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[RequireComponent (typeof(__RegisterMediator))]
[ContentID("city_market_content")]
[Register (typeof(CityMarketMediator))]
public class CityMarket : GKContent {

	public CityWhiteMarket whiteMarketPrefab;
	public CityBlackMarket blackMarketPrefab;

	public TabPanel tabPage;

	private CityWhiteMarket whiteMarket;
	private CityBlackMarket blackMarket;

	private int currentIndex = -1;

	public void initData(){
		tabPage.tab.isOverlay = false;
		tabPage.tab.isScale = false;
		tabPage.tab.isCenter = true;
		tabPage.tab.isColor = true;
		tabPage.tab.colorType = 2;
		tabPage.tab.Width = this.GetComponent<ReportLayout>().width;

		// Each market is a fresh instance added as a page with its tab id as the key. The elite
		// page also gets its item type, which its SetData filters by.
		whiteMarket = GameObject.Instantiate (whiteMarketPrefab);
		if (whiteMarket != null) {
			whiteMarket.tab = 1;
			tabPage.AddPage (whiteMarket.tab.ToString(), I18n.T ("common.peddler"), whiteMarket.gameObject);
			ExtraMethods.Reset (whiteMarket.gameObject.transform);
		}

		blackMarket = GameObject.Instantiate (blackMarketPrefab);
		if (blackMarket != null) {
			blackMarket.type = (int)MerchantItemType.MERCHANT_ITEM_ELITE;
			blackMarket.tab = 2;
			tabPage.AddPage (blackMarket.tab.ToString(), I18n.T ("common.eliteshop"), blackMarket.gameObject);
			ExtraMethods.Reset (blackMarket.gameObject.transform);
			blackMarket.gameObject.SetActive (false);
		}

		tabPage.tab.setButtonToggleGroup (1);
		tabPage.tab.setColorButtonColor (0);
		tabPage.DrawLayout ();

		// Removing a new delegate over the same target and method unsubscribes the panel's own
		// handler. From then on, selection goes only through Tab_ToggleSelected.
		tabPage.tab.ToggleSelected -= new Action<int, string>(tabPage.Tab_ToggleSelected);
		tabPage.tab.ToggleSelected += new Action<int, string>(Tab_ToggleSelected);
		currentIndex = 0;
	}

	public void Tab_ToggleSelected(int index, string id) {

		// Selecting the tab that is already open does nothing, so the page is not reopened.
		if (currentIndex == index) {
			return;
		}

		tabPage.OpenPageAt (index);
				
		currentIndex = index;
	}

	public void OnDestroy() {
		// The same delegate-equality removal is used here. The two market instances are destroyed
		// because this view created them.
		tabPage.tab.ToggleSelected -= new Action<int, string>(Tab_ToggleSelected);
		GameObject.Destroy (whiteMarket.gameObject);
		GameObject.Destroy (blackMarket.gameObject);
	}

	public void switchToWhiteMarket(){
		currentIndex = 0;
		// Both toggles and currentId are set by hand so that the tab bar matches page 0 when it is
		// opened directly.
		tabPage.tab.setButtonToggleValue(1, false);
		tabPage.tab.setButtonToggleValue(0, true);
		tabPage.tab.currentId = currentIndex;
		tabPage.OpenPageAt(0);
	}
}
