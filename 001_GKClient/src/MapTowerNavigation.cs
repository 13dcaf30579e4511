/*
 * Hosts the MINE and ALLIES tabs over a single MapTowerList instance. The instance is created on
 * the first initData call, and later calls do nothing. Switching tabs only changes the list's tab
 * property and reopens the same object. The indicator helpers show and hide a busy indicator under
 * the key MAPTOWER_INDICATOR, which the mediator also uses.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;
[ContentID("maptower_navigation_content")]
[Register(typeof(MapTowerNavigationMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapTowerNavigation : GKContent {
	public TabPanel tabPage;
	public MapTowerList mapTowerListPrefab;
	public GameObject indicator;
	private MapTowerList mapTowerList;
	private int currentIndex;
	public void initData(int mainType) {
		if (mapTowerList == null)
		{
			mapTowerList = Instantiate(mapTowerListPrefab) as MapTowerList;
			if (mapTowerList != null)
			{
				mapTowerList.mainType = mainType;
				mapTowerList.tab = MapTowerType.MINE;
				mapTowerList.window = window;
				// Tab ids are the enum names, and labels use keys such as common.mine;
				// Tab_ToggleSelected parses the ids back into MapTowerType.
				tabPage.AddPage(MapTowerType.MINE.ToString(), I18N.T("common." + MapTowerType.MINE.ToString().ToLower()), mapTowerList.gameObject);
				tabPage.AddPage(MapTowerType.ALLIES.ToString(), I18N.T("common." + MapTowerType.ALLIES.ToString().ToLower()), mapTowerList.gameObject);
				mapTowerList.gameObject.transform.Reset();
			}
			tabPage.tab.setColorButtonColor(0);
			tabPage.DrawLayout();
			tabPage.tab.ToggleSelected -= tabPage.Tab_ToggleSelected;
			tabPage.tab.ToggleSelected += Tab_ToggleSelected;
			GKWindow.UpdateWindowDepth(gameObject, window);
			currentIndex = 0;
		}
	}

	public void Tab_ToggleSelected(int index, string id) {
		if(currentIndex == index) {
			return;
		}
		MapTowerType type = (MapTowerType)System.Enum.Parse(typeof(MapTowerType), id);
		// Choosing ALLIES without an alliance restores the previous toggle and calls
		// Utils.PressAllianceButton instead of opening the page.
		if(type == MapTowerType.ALLIES && PlayerProxy.Instance.allianceID <= 0) {
			tabPage.tab.setButtonToggleValue(index, false);
			tabPage.tab.setButtonToggleValue(currentIndex, true);
			tabPage.tab.currentId = currentIndex;
			Utils.PressAllianceButton ();
			return;
		}
		currentIndex = index;
		// The tab is set before the page opens, so the list reads the new tab.
		mapTowerList.tab = type;
		tabPage.OpenPageAt(index, mapTowerList.gameObject);
	}

	public void OnDestroy() {
		tabPage.tab.ToggleSelected -= Tab_ToggleSelected;
	}

	public void ShowDialogIndicator()
	{
		GameObject lockWindowTarget = null;
		GameObject indicatorTarget = null;
		// The Unity object test is false once this component is destroyed, and in that case the
		// indicator is shown with no targets.
		if (this)
		{
			lockWindowTarget = gameObject;
			indicatorTarget = indicator;
		}
		NetIndicatorManager.Instance.ShowCustomIndicator("MAPTOWER_INDICATOR",
											lockWindowTarget, indicatorTarget);
	}
	public void HIdeDialogIndicator()
	{
		GameObject lockWindowTarget = null;
		if (this)
		{
			lockWindowTarget = gameObject;
		}
		NetIndicatorManager.Instance.HIdeCustomIndicator("MAPTOWER_INDICATOR", lockWindowTarget);
	}
	public void OnDisable()
	{
		Utils.resumeHNavigationWindowPaper (window);
	}
}
