/*
 * Panel for the alliance's city and tower. SetData stores the territory and hands its city and
 * tower entries to two AllianceTerritoryGroup widgets. The click methods do one of three things:
 * raise events for the registered mediator, jump the map to a placed building and close the
 * window, or open the help popup and the buff info panel. SetData must run before any click
 * method, because every click method reads the stored territory.
 */
using System;
using UnityEngine;
using SELSAVIO;

[RequireComponent(typeof (__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof (AllianceTerritoryBuildingMediator))]
[ContentID("alliance_territory_building_content")]
public class AllianceTerritoryBuilding : GKContent {

	public event Action<GKClient.AllianceBuildingVO> OnClickInfoHandler;
	public event Action<GKClient.AllianceBuildingVO> OnPlaceCityHandler;
	public event Action<GKClient.AllianceBuildingVO> OnPlaceTowerHandler;
	public event Action OnRePlaceCityHandler;
	public AllianceTerritoryGroup citygroup;
	public AllianceTerritoryGroup towergroup;
	public AllianceTerritoryInfoBuffs infoBuff;
	public UIHelpContent helpContent;
	public UIButton lblHelp;
	private AllianceTerritoryVO vo;
	public GameObject indicator;

	public void Awake()
	{
		// Awake clones the help prefab first and then hides the buff panel, so both start hidden.
		InitHelpContent ();
		infoBuff.Hide ();
	}

	public void InitHelpContent()
	{
		// Replaces the prefab reference with a fresh instance parented under this panel. Running
		// this a second time would clone the clone, so it belongs in Awake only.
		this.helpContent = GameObject.Instantiate (this.helpContent);
		this.helpContent.transform.parent = base.transform;
		this.helpContent.transform.Reset();
		this.helpContent.transform.localPosition = new Vector3(300,-190,0);
		this.helpContent.Hide ();
		// The close callback hides the popup and shows the help button again, undoing what
		// OnClickHelp did.
		this.helpContent.SetAttr (SELSAVIO.I18N.I18n.T ("common.allianceterriory"), SELSAVIO.I18N.I18n.T ("common.allianceterriory.help"), delegate() {
			this.lblHelp.gameObject.SetActive (true);
			this.helpContent.Hide ();
		});
	}

	public void SetData(AllianceTerritoryVO vo)
	{
		this.vo = vo;
		this.citygroup.SetData (vo, vo.city);
		this.towergroup.SetData (vo, vo.tower);
	}

	public void OnClickRequirementInfo(GameObject go)
	{
		if (this.OnClickInfoHandler != null) {
			// A sender GameObject named "city" selects the city entry; a sender with any other
			// name selects the tower entry.
			this.OnClickInfoHandler(go.name == "city"? this.vo.city : this.vo.tower);
		}
	}

	public void OnPlaceCity()
	{
		if (this.OnPlaceCityHandler != null) {
			this.OnPlaceCityHandler(this.vo.city);
		}
	}

	public void OnPlaceTower()
	{
		if (this.OnPlaceCityHandler != null) {
			this.OnPlaceCityHandler(this.vo.tower);
		}
	}

	public void OnClickCoord()
	{
		// When the city is not placed nothing happens, and the window stays open.
		if (this.vo.city.HavePlace) {
			MapProxy.Instance.GoToMap(vo.city.x, vo.city.y);
			this.window.CloseWindow ();
		}
	}

	public void OnClickTower()
	{
		if (this.vo.tower.HavePlace) {
			MapProxy.Instance.GoToMap(vo.tower.x, vo.tower.y);
			this.window.CloseWindow ();
		}
	}

	public void OnClickHelp()
	{
		this.helpContent.Show ();
		this.lblHelp.gameObject.SetActive (false);
	}

	public void OnClickRelocate()
	{
		if (this.OnRePlaceCityHandler != null) {
			this.OnRePlaceCityHandler();
		}
	}

	public void ShowViewFunction(GameObject go)
	{
		// Both branches show the buff panel under the same title and differ only in the entry
		// passed, chosen by the sender's name as in OnClickRequirementInfo.
		if (go.name == "city") {
			this.infoBuff.Show ();
			this.infoBuff.SetTitle(SELSAVIO.I18N.I18n.T("common.lookat"));
			this.infoBuff.SetData(this.vo.city, delegate {
			});
		} else {
			this.infoBuff.Show ();
			this.infoBuff.SetTitle(SELSAVIO.I18N.I18n.T("common.lookat"));
			this.infoBuff.SetData(this.vo.tower, delegate {
			});
		}
	}
}
