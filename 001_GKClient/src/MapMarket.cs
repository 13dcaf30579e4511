/*
 * Builds a two-tab shop panel. The first tab hosts a market navigation instance made from a
 * prefab. The second tab is an empty page that only shows a coming-soon alert. initData must run
 * before tab clicks are handled, because it replaces the panel's own toggle handler with this
 * class's handler and sets the current index.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("map_market_content")]
[Register(typeof(MapMarketViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapMarket : GKContent {
	public TabPanel tabPage;
	public MapMarketNavigation marketNavigationPrefab;
	private MapMarketNavigation marketNavigation;
	private int currentIndex = -1;
	public void initData() {
		tabPage.tab.isOverlay = false;
		tabPage.tab.isScale = false;
		tabPage.tab.isCenter = true;
		tabPage.tab.isColor = true;
		tabPage.tab.colorType = 2;
		tabPage.tab.Width = GetComponent<ReportLayout>().width;
		// 精英商店
		marketNavigation = Instantiate(marketNavigationPrefab) as MapMarketNavigation;
		if (marketNavigation != null)
		{
			marketNavigation.window = window;
			marketNavigation.type = 1;
			tabPage.AddPage("0", I18N.T("common.eliteshop"), marketNavigation.gameObject);
			marketNavigation.gameObject.transform.Reset();
		}
		tabPage.AddPage("1", I18N.T("common.personalshop"), new GameObject());
		tabPage.tab.setButtonToggleGroup(1);
		tabPage.tab.setColorButtonColor(0);
		tabPage.DrawLayout();
		// Removing the panel's default handler means pages only switch through Tab_ToggleSelected
		// below, which can refuse a selection.
		tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
		tabPage.tab.ToggleSelected += Tab_ToggleSelected;
		currentIndex = 0;
	}
	public void Tab_ToggleSelected(int index, string id) {
		if(currentIndex == index) {
			return;
		}
		// Picking the personal shop tab sets the toggles back to the previous index, so the panel
		// stays on the elite shop.
		if (id == "1")
		{
			GKAlert.Show(I18N.T("common.comingsoon"));
			tabPage.tab.setButtonToggleValue(index, false);
			tabPage.tab.setButtonToggleValue(currentIndex, true);
			tabPage.tab.currentId = currentIndex;
			return;
		}

		currentIndex = index;
		tabPage.OpenPageAt(index, null);
		// 精英商店
		if (index == 0)
		{
			marketNavigation.type = 1;
		}
	}
	public void OnDestroy() {
		tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
		Destroy(marketNavigation.gameObject);
	}
}
