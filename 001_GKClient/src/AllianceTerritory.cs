/*
 * Builds the alliance territory tabs on demand. InitTab returns early once any page exists.
 * Otherwise it loads three content prefabs by ID, instantiates them, gives each one this content's
 * window, adds them as tab pages and colours the first tab.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;

/// <summary>
/// Alliance territory.
/// </summary>
[ContentID ("alliance_territory_content")]
[Register (typeof(AllianceTerritoryMediator))]
[RequireComponent (typeof(__RegisterMediator))]
public class AllianceTerritory : GKContent {
    public static MapCellVO vo;
	public TabPanel tabPage;

	/// <summary>
	/// Inits the tab.
	/// </summary>
	public void InitTab () {
		if (tabPage.NumPages > 0) {
			return;
		}

		CreateTab ("alliance_territory_building_content", I18n.T ("common.allianceterriory.building.title"));
		CreateTab ("alliance_territory_flag_content", I18n.T ("common.allianceterriory.flag.title"));
		CreateTab ("alliance_territory_resource_content", I18n.T ("common.allianceterriory.resource.title"));

		tabPage.tab.setColorButtonColor (0);
	}

	private void CreateTab (string contentID, string title) {
		// Each content is found through PrefabManager's path for its ID, loaded from Resources and
		// cloned; its window depth is then matched to the host window.
		string _path = PrefabManager.Instance.GetContentPath (contentID);
		GameObject _gameObj = Resources.Load<GameObject> (_path);
		_gameObj = GameObject.Instantiate (_gameObj);
		_gameObj.GetComponent<GKContent> ().window = window;
		tabPage.AddPage (contentID, title, _gameObj);
        
		GKWindow.UpdateWindowDepth (_gameObj, window);
	}

	public void OnDisable () {
		Utils.resumeHNavigationWindowPaper (window);
	}
}
