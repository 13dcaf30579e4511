/*
 * Renders one row of a map target list, and the layout depends on mainType: 3 for towers, 1 for
 * resource points, 2 for monsters, 5 for campsites and 4 for castles. SetData switches groups on
 * and off, picks a flag colour from the point's state, and stores mainType and the object id for
 * the click handlers. A null point stands for an empty tower list: at index 0 it shows a hint
 * instead of a row. Click handlers jump the map or open other windows, then hide the window
 * through SendMessageUpwards.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using I18N = SELSAVIO.I18N.I18n;

public class MapTowerItem : ViewListItem {
	public UILabel lblName;
	public GameObject item;
	public LinkButton linkCoord;
	public UISprite flag;
	public GameObject group;
	public GameObject descGroup;
	public UILabel lblDesc;
	public UIButton btnGoto;
	public UILabel lblGoto;
	public UITexture ico;
	public UISprite icoMonster;
	public GameObject towerGroup;
	public GameObject detailBtn;
	public UILabel lblEnimyNum;
	public UILabel lblFriendNum;
	public GameObject castleGroup;
    public NGUICastleSlot castleSlot;
	public UILabel lblPower;
	public static string TypeName = "MapTowerItem";
	private int mainType;
	private long objID;
	public override string Type {
		get {
			return TypeName;
		}
	}
	public void Awake() {
		linkCoord.OnLinkHandler += OnLinkHandler;
		lblGoto.text = I18N.T("common.goto");
		btnGoto.gameObject.SetActive (false);
	}

	public void SetData(MapViewPoint point, int index, int mainType) {
		this.mainType = mainType;
		// Rows are reused by the list, so each branch below resets the visibility an earlier row
		// left behind, starting with the monster icon.
		icoMonster.gameObject.SetActive(false);
		if(point == null) {
			if(index == 0) {
				ico.gameObject.SetActive(true);
				castleGroup.SetActive(false);
				towerGroup.SetActive(false);
				group.SetActive(true);
				item.SetActive(false);
				descGroup.SetActive (true);
				// While research 6011 is at level 0, the hint explains the missing research and
				// the goto button leads to it (see onClickGoto). Otherwise the hint says no tower
				// has been built.
				if (ResearchProxy.Instance.getPlayerResearchLevel("6011") == 0){
					btnGoto.gameObject.SetActive(true);
					lblDesc.text = I18N.T("common.notechtowerdesc");
				}
				else {
					btnGoto.gameObject.SetActive(false);
					lblDesc.text = I18N.T("common.nobuildtowerdesc");
				}

			} else {
				// A null point at any other index collapses the row completely.
				descGroup.SetActive (false);
				group.SetActive(false);
				item.SetActive(false);
				btnGoto.gameObject.SetActive (false);
			}

		} else {
			group.SetActive(true);
			item.SetActive(true);
			descGroup.SetActive(false);
			linkCoord.SetLinkText(point.x, point.y, -1);
			if(mainType == 3) {
				btnGoto.gameObject.SetActive (false);
				ico.gameObject.SetActive(true);
				castleGroup.SetActive(false);
				towerGroup.SetActive(true);
				linkCoord.transform.localPosition = new Vector3(530, 60, 0);
				// The number comes from the list position, so it runs through the whole list and
				// does not restart for each owner.
				lblName.text = point.playerName + " #" + (index + 1);
				// A tower is flagged red when left_time is below 600 or hp is below 100. For
				// example, hp 99 is red even with plenty of time left.
				if(point.left_time < 600 || point.hp < 100) {
					flag.spriteName = "common_fog_redflag";
				} else {
					flag.spriteName = "common_fog_greenflag";
				}
				detailBtn.SetActive(point.enymy_count > 0 || point.alliance_count > 0);
				lblEnimyNum.text = I18N.T("common.enemycity") + ": " + point.enymy_count;
				lblFriendNum.text = I18N.T("common.alliescity") + ": " + point.alliance_count;
				objID = point.obj_id;
			} else if(mainType == 1) {
				btnGoto.gameObject.SetActive (true);
				ico.gameObject.SetActive(true);
				castleGroup.SetActive(false);
				towerGroup.SetActive(false);
				linkCoord.transform.localPosition = new Vector3(215, 0, 0);
				MapProxy.Instance.setMapResMaterial (ico, point.id);
				// The localisation key is the lower-case MapTypeConstants name of point.id, and
				// the level shown is point.hp.
				lblName.text = string.Format("{0} {1}", I18N.T("common." + ((MapTypeConstants)point.id).ToString().ToLower() + ".name"), I18N.T("common.lv") + point.hp);
				if(point.playerId > 0) {
					flag.spriteName = "common_fog_redflag";
				} else {
					flag.spriteName = "common_fog_greenflag";
				}
			} else if(mainType == 2) {
				btnGoto.gameObject.SetActive (true);
				ico.gameObject.SetActive(true);
				castleGroup.SetActive(false);
				towerGroup.SetActive(false);
				linkCoord.transform.localPosition = new Vector3(215, 0, 0);
				MonsterGDS gds = GDSManager.Instance.monsterGDS[point.id];
				MonsterProxy monsterProxy = MonsterProxy.Instance;
				icoMonster.gameObject.SetActive(true);
				lblName.text = string.Format("{0} {1}", monsterProxy.getMonsterName(gds), I18N.T("common.lv") + point.hp);
				// The flag is red when the player's research does not allow attacking a monster of
				// this level.
				if(!ResearchProxy.Instance.checkMatchAttackMonster(point.hp)) {
					flag.spriteName = "common_fog_redflag";
				} else {
					flag.spriteName = "common_fog_greenflag";
				}
			} else if(mainType == 5) {
				btnGoto.gameObject.SetActive (true);
				ico.gameObject.SetActive(true);
				ico.uvRect = new Rect(0, 0, 1, 1);
				CampsiteGDS gds = GDSManager.Instance.campsiteGDS[point.id];
				// Non-alliance campsites use the tent texture and a green flag when attackable;
				// alliance campsites use a blue flag.
				bool isTent = !gds.isAllianceCampsite();
				ico.mainTexture = MapProxy.Instance.loadCampsite(isTent);
				castleGroup.SetActive(false);
				towerGroup.SetActive(false);
				linkCoord.transform.localPosition = new Vector3(215, 0, 0);
				lblName.text = Utils.GetCampsiteName(gds.LEVEL); 
				// To be attackable, the player needs campsite action at least equal to the cost
				// and an attacked level no more than one below this campsite's level. For example,
				// a level 3 campsite needs campsiteAttackedLv of 2 or more.
				if(PlayerProxy.Instance.campsiteAction >= gds.ActionCost && PlayerProxy.Instance.campsiteAttackedLv >= gds.LEVEL - 1) {
					flag.spriteName = isTent ? "common_fog_greenflag" : "common_fog_blueflag";
				} else {
					flag.spriteName = "common_fog_redflag";
				}
			} else if(mainType == 4) {
				btnGoto.gameObject.SetActive (true);
				ico.gameObject.SetActive(false);
				castleGroup.SetActive(true);
				towerGroup.SetActive(false);
				linkCoord.transform.localPosition = new Vector3(530, 60, 0);
				lblName.text = point.playerName + " " + I18N.T("common.lv") + point.r;
                castleSlot.ShowLevel(point.city_count);
				// The flag is red while processExpired is false. point.hp is reused as the power
				// value and point.r as the level.
				if(!point.processExpired) {
					flag.spriteName = "common_fog_redflag";
				} else {
					flag.spriteName = "common_fog_greenflag";
				}
				lblPower.text = I18N.T("common.power") + ": " + point.hp.FormatWithComma ();
			}
		}
	}

	/// <summary>
	/// Jumps the map to the link coordinates, then asks an ancestor, such as MapTowerList, to hide
	/// the window.
	/// </summary>
	private void OnLinkHandler(int x, int y, int kingdomID) {

		MapProxy.Instance.GoToMap(x, y, kingdomID);
        SendMessageUpwards("SendMessageUpwardsHideParentWindow");
	}

	public void OnJoinAlliance() {
		GKFrameManager.Instance.Show ("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
		SendMessageUpwards ("SendMessageUpwardsHideParentWindow");
        
	}

	public void onClickGoto() {
		// Only a tower row without research 6011 leads into the city. With no college building the
		// player gets an alert. Otherwise the scene switches to the city, a MoveSlotNotication
		// targets the college slot, and its callback opens the research window.
		if(mainType == 3 && ResearchProxy.Instance.getPlayerResearchLevel("6011") == 0) {
			BuildingVO buildingVO = CityProxy.Instance.City.FindCollegeBuilding();
			if(buildingVO == null) {
				GKAlert.Show(I18N.T("attack.research.level"));
			} else {
				SceneProxy.Instance.ChangeScene(SceneState.CITY, false);
				Facade.Instance.SendNotification(new MoveSlotNotication(buildingVO.slot, 1.0f, ()=>{
					GKFrameManager.Instance.Show("researchmapfogview_dialog", "researchfogview_content", null, "popwindow");
				}));
			}
		} else {
			MapProxy.Instance.GoToMap(linkCoord.x, linkCoord.y, linkCoord.kingdomId);
		}
		SendMessageUpwards("SendMessageUpwardsHideParentWindow");
	}

	public void onClickDetail() {
		// Only tower rows react. The row asks an ancestor's openCastleGpsList for a list, passing
		// mainType 4, the tower's object id and its displayed name.
		if(mainType == 3) {

			Dictionary<string, object> args = new Dictionary<string, object>();
			args["mainType"] = 4;
			args["id"] = objID;
			args["name"] = lblName.text;
			SendMessageUpwards("openCastleGpsList", args);
		}
	}
}
