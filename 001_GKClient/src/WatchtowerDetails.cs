/*
 * Fills the detail panel for one incoming march. SetData stores the record and the watchtower
 * level from WatcherTowerProxy, then ShowUIDataByType resets the optional widgets and styles the
 * panel by march type, and ShowContentByLevel adds what each tower level unlocks. Both list views
 * pull rows through callbacks set in Awake: the troop list reads mapTabVOList and the rally list
 * reads the record's rally players. Rally clicks swap mapTabVOList between combined and
 * per-participant troops, and a once-per-second repeat keeps the arrival bar current until the
 * march arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

[ContentID("watch_tower_details")]
[SELSAVIO.MVC.RegisterAttribute(typeof(WatchtowerDetailsMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WatchtowerDetails : GKContent
{
	public UITexture lordIco;
	public UILabel	 lbLordName;
	public UILabel   lblLevel;
	public LinkButton linkCoord;
	public UILabel	 lblMarchType;
	public UISlider  progressBar;
	public UILabel	 lblProgress;
	public UISprite	 progressbg;

	public UITexture resIco;
	public UITexture towerPart;
	public UILabel   lblResName;
	public UILabel   lblTitleName;
	public GameObject lblTitleObj;
	public UILabel   lblTroopsPower;
	public NGUICastleSlot slot;

	public UILabel   lblTroopTips;
	public MapInfoItem itemTemplate;
	public WatchTowerRallyItem rallyItemPrefab;
	public GKListView troopsListView;
	public GKListView rallyListView;

	public GameObject topGroup;
	public GameObject resGroup;
	public GameObject bottomGroup;

	public UILabel   lblWoodNum;
	public UILabel   lblFoodNum;
	public UILabel   lblStoneNum;
	public UILabel   lblOreNum;

	public UILabel   lblWood;
	public UILabel   lblFood;
	public UILabel   lblStone;
	public UILabel   lblOre;

	public UIButton rallyOpen;
	public UIButton rallyClose;
	public UIButton Bonus;
	public UILabel	lblBonus;
	private GKView.WatchTowerVO vo;
	public WatchTowerBonus BonusView;
	public UISprite throneIco;

	/// <summary>
	/// Rows of the troop list: the combined troops after SetData and OnRallyClose, or one rally
	/// participant's troops after OnRallyOpen and OnClickRallyAvatar.
	/// </summary>
	private List<MapTabVO> mapTabVOList = new List<MapTabVO>();
	private int watchtowerLevel;
	private int lastSelectIndex = 0;

	public WatchtowerDetails()
	{

	}

	/// <summary>
	/// The lists ask for row counts and rows only when ReloadData is called later, so wiring them
	/// here before any record exists is fine.
	/// </summary>
	public void Awake()
	{
		linkCoord.OnLinkHandler += GotoMap;
		troopsListView.itemForRowAtIndexPath = ItemForRowAtIndexPath_troops;
		troopsListView.numOfRows = HandleNumOfRows_troops;
		rallyListView.itemForRowAtIndexPath = ItemForRowAtIndexPath_rally;
		rallyListView.numOfRows = HandleNumOfRows_rally;
		InitBonus();
		lblTroopTips.text = I18n.T("building.watchtower.tips");
		lblWood.text = I18n.T("common.wood.name");
		lblFood.text = I18n.T("common.food.name");
		lblStone.text = I18n.T("common.stone.name");
		lblOre.text = I18n.T("common.ore.name");      

	}
		
	/// <summary>
	/// Order matters: the type pass hides everything through Reset before showing the type's
	/// widgets, and the level pass only adds on top, apart from trading the troop tip for the troop
	/// list at level 11; swapped, Reset would undo the level unlocks.
	/// </summary>
	public void SetData(GKView.WatchTowerVO vo)
	{
		this.vo = vo;
		watchtowerLevel = WatcherTowerProxy.Instapnce.watchtowerLevel;
		ShowUIDataByType();
		ShowContentByLevel();
	}

	private void InitBonus()
	{
		lblBonus.text = I18n.T("dialogs.report.bonusdetails.title");
		if(null != BonusView)
		{
			BonusView.SetAttr(delegate()
				{
					Bonus.gameObject.SetActive(true);
				});
		}
	}

	private void Reset()
	{
		lblLevel.gameObject.SetActive(false);
		linkCoord.gameObject.SetActive(false);
		lblTroopsPower.gameObject.SetActive(false);
		lblTitleObj.SetActive(false);
		progressBar.gameObject.SetActive(false);
		lblProgress.gameObject.SetActive(false);
		troopsListView.gameObject.SetActive(false);
		lblTroopTips.gameObject.SetActive(false);
		resGroup.SetActive(false);
		topGroup.SetActive(false);
		bottomGroup.SetActive(true);
		troopsListView.gameObject.SetActive(false);
		rallyListView.gameObject.SetActive(false);
		rallyOpen.gameObject.SetActive(false);
		rallyClose.gameObject.SetActive(false);
		lastSelectIndex = 0;
	}

	/// <summary>
	/// A march type outside the six branches keeps white colors and an empty sprite name, so only
	/// the Reset layout and the shared lines after the branches apply.
	/// </summary>
	private void ShowUIDataByType()
	{
		string spName = string.Empty;
		Color fontColor = Color.white;
		Color backColor = Color.white;

		Reset();
		if (vo.march_type == MarchSubType.ATTACK)
		{
			fontColor = NGUIText.ParseColor("ff6815");
			backColor = NGUIText.ParseColor("061b12");
			spName = "hongtiao";
			lblTitleName.text = I18n.T("common.totaltroops");
			topGroup.SetActive(true);
            lblTroopTips.gameObject.SetActive(true);
        }
		else if (vo.march_type == MarchSubType.SPY)
		{
			fontColor = NGUIText.ParseColor("cc45e6");
			backColor = NGUIText.ParseColor("191605");
			spName = "zitiao";
			topGroup.SetActive(true);
			bottomGroup.SetActive(false);
		}
		else if (vo.march_type == MarchSubType.REINFORCE)
		{
			fontColor = NGUIText.ParseColor("52a4ff");
			backColor = NGUIText.ParseColor("061B12");
			spName = "lantiao";
			lblTitleName.text = I18n.T("common.totaltroops");
			topGroup.SetActive(true);
            lblTroopTips.gameObject.SetActive(true);
        }
		else if(vo.march_type == MarchSubType.RESOURCEHELP)
		{
			fontColor = NGUIText.ParseColor("66ff71");
			backColor = NGUIText.ParseColor("494217");
			spName = "lvtiao";
			lblTitleName.text = I18n.T("common.resource");
			lblTitleObj.SetActive(true);
			lblWoodNum.text = vo.wood.FormatWithComma();
			lblFoodNum.text = vo.food.FormatWithComma();
			lblStoneNum.text = vo.stone.FormatWithComma();
			lblOreNum.text = vo.ore.FormatWithComma();
			resGroup.SetActive(true);
			topGroup.SetActive(true);
		}
		else if(vo.march_type == MarchSubType.RALLY_JOIN)
		{
			fontColor = NGUIText.ParseColor("52a4ff");
			backColor = NGUIText.ParseColor("061B12");
			spName = "lantiao";
			lblTitleName.text = I18n.T("common.totaltroops");
			topGroup.SetActive(true);
		}
		else if(vo.march_type == MarchSubType.RALLY_ATTACK_MASTER)
		{
			fontColor = NGUIText.ParseColor("ff6815");
			backColor = NGUIText.ParseColor("061b12");
			spName = "hongtiao";
			lblTitleName.text = I18n.T("common.totaltroops");
			lblTroopTips.gameObject.SetActive(true);
			resGroup.SetActive(false);
			topGroup.SetActive(true);
			rallyListView.gameObject.SetActive(false);
			rallyOpen.gameObject.SetActive(true);
			rallyClose.gameObject.SetActive(false);
		}
		PlayerProxy.Instance.loadIconTexture(vo.attacker_avatar, delegate(Texture2D obj)
			{
				lordIco.mainTexture = obj;
			});
		towerPart.gameObject.SetActive(false);
		throneIco.gameObject.SetActive(false);

		// A city target shows the castle slot with the local city's castle level; other targets
		// show an icon, with alliance buildings loaded by path from Resources, the tower adding an
		// overlay, and the throne swapping to its own sprite.
		if(vo.target_objtype != (int)MapTypeConstants.CITY)
		{
			resIco.gameObject.SetActive(true);
			if(vo.target_objtype == (int)MapTypeConstants.ALLIANCE_BUILDING)
			{
				resIco.mainTexture = Resources.Load<Texture2D>(AllianceTerritoryProxy.Instance.GetBuildingIco(vo.target_objtypeid));
				resIco.uvRect = new Rect(0, 0, 1, 1);
				if(vo.target_objtypeid == (int)AllianceBuildingType.TOWER)
				{
					towerPart.gameObject.SetActive(true);
				}
			}
			else if(vo.target_objtype == (int)MapTypeConstants.THRONE)
			{
				resIco.gameObject.SetActive(false);
				throneIco.gameObject.SetActive(true);
			}
			else
			{
				MapProxy.Instance.setMapResMaterial(resIco,vo.target_objtype);
			}
			slot.gameObject.SetActive(false);
		}
		else
		{
			resIco.gameObject.SetActive(false);
			slot.gameObject.SetActive(true);
			slot.ShowLevel(CityProxy.Instance.City.getCastleBuilding().level);
		}
        lblResName.gameObject.SetActive(false);
        lbLordName.text = vo.lorder_name;
		// The key is built from the enum name, so MarchSubType.SPY reads the text at "common.spy";
		// renaming an enum member changes the lookup key.
		lblMarchType.text = I18n.T("common." + vo.march_type.ToString().ToLower());
		lblMarchType.color = fontColor;
		lblMarchType.effectColor = backColor;
		lblProgress.color = fontColor;
		lblProgress.effectColor = backColor;
		progressbg.spriteName = spName;
		mapTabVOList = vo.getAllRallyTroops();
		troopsListView.ReloadData();
		showProgressBar();
	}

	private void ShowContentByLevel()
	{
		// Thresholds add up: level 3 shows coordinates, 5 the arrival text, 7 troop power, 9
		// attacker level, 11 the troop list in place of the tip, 26 the bonus button for attack
		// types. A level 7 tower shows link, countdown and power only.
		if(watchtowerLevel >= 3)
		{
			linkCoord.gameObject.SetActive(true);
			linkCoord.SetLinkText(vo.attacter_x, vo.attacter_y);
			// Places the link after the name: with name width 100 and link text width 60, posX
			// grows by 100 + 16 + 30 = 146, or by 50 + 16 + 30 = 96 in the Arabic build.
			float posX = lbLordName.transform.localPosition.x;
			if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
			{
				posX += lbLordName.width / 2 + 16 + linkCoord.lblText.width / 2;
			}
			else
			{
				posX += lbLordName.width + 16 + linkCoord.lblText.width / 2;
			}
            linkCoord.transform.localPosition = new Vector3(posX, linkCoord.transform.localPosition.y, 0);
		}

		if(watchtowerLevel >= 5)
		{
			lblProgress.gameObject.SetActive(true);
		}

		if(watchtowerLevel >= 7)
		{
			lblTroopsPower.gameObject.SetActive(true);
			if (!lblTitleObj.activeSelf)
			{
				lblTitleObj.SetActive(true);
			}
			lblTroopsPower.text = vo.troopsTotalPower == 0 ? string.Empty : vo.troopsTotalPower.FormatWithComma();
		}
		if(watchtowerLevel >= 9)
		{
			lblLevel.gameObject.SetActive(true);
			lblLevel.text = I18n.T("common.lv") + vo.attacker_level;
		}
		if(watchtowerLevel >= 11)
		{
			lblTroopTips.gameObject.SetActive(false);
			troopsListView.gameObject.SetActive(true);
		}
		if(watchtowerLevel >= 26)
		{
			if(vo.march_type == MarchSubType.RALLY_ATTACK_MASTER || vo.march_type == MarchSubType.ATTACK)
			{
				Bonus.gameObject.SetActive(true);
			}
		}
	}

	#region 坐标
	private void GotoMap(int x, int y, int kingdomID)
	{
		// The coordinates passed by the link are not used; the map moves to the record's start
		// position and the watchtower dialog is closed.
		MapProxy.Instance.GoToMap(vo.start_x, vo.start_y);
		GKFrameManager.Instance.Hide("water_tower_dialog");
	}
	#endregion
	#region rally
	private IListItem ItemForRowAtIndexPath_rally(GKListView listView,int index)
	{
		WatchTowerRallyItem item = listView.DequeueReusableItem(WatchTowerRallyItem.TypeName) as WatchTowerRallyItem;
		if (item == null)
		{
			item = listView.CreateNewItem(rallyItemPrefab) as WatchTowerRallyItem;
		}
		item.SetData(vo.rally_playerlist[index]);
		return item;
	}

	private int HandleNumOfRows_rally(GKListView listView)
	{
		return vo.rally_playerlist.Count;
	}
	#endregion

	#region troop


	private IListItem ItemForRowAtIndexPath_troops(GKListView listView,int index)
	{
		MapInfoItem item = listView.DequeueReusableItem(MapInfoItem.TypeName) as MapInfoItem;
		if (item == null)
		{
			item = listView.CreateNewItem(itemTemplate) as MapInfoItem;
		}
		// Below level 13 each row still shows icon, name and level but a count of 0, so a level 12
		// tower lists troop types without numbers.
		int troopCount = watchtowerLevel >= 13 ? mapTabVOList[index].num : 0;
		item.SetData(mapTabVOList[index].ico,troopCount,mapTabVOList[index].name,mapTabVOList[index].level);
		return item;
	}

	private int HandleNumOfRows_troops(GKListView listView)
	{
		return mapTabVOList.Count;
	}
	#endregion

	#region click

	public void OnRallyOpen()
	{
		// Opens on lastSelectIndex, which is 0 after SetData, so the first participant is listed;
		// vo.rally_playerlist and vo.other_troopsPower must both have an entry at that index.
		mapTabVOList = vo.getMapTabListByOtherTroops(lastSelectIndex);
		troopsListView.ReloadData();
		rallyListView.gameObject.SetActive(true);
		rallyListView.ReloadData();
		lblTitleName.text = vo.rally_playerlist[lastSelectIndex].name;
		lblTroopsPower.text = vo.other_troopsPower[lastSelectIndex].FormatWithComma();
		topGroup.SetActive(false);
		rallyOpen.gameObject.SetActive(false);
		rallyClose.gameObject.SetActive(true);
	}

	public void OnRallyClose()
	{
		rallyListView.gameObject.SetActive(false);
		topGroup.SetActive(true);
		mapTabVOList = vo.getAllRallyTroops();
		troopsListView.ReloadData();
		lblTitleName.text = I18n.T("common.totaltroops");
		lblTroopsPower.text = vo.troopsTotalPower.FormatWithComma();
		rallyOpen.gameObject.SetActive(true);
		rallyClose.gameObject.SetActive(false);
	}

	public void OnClickBonus()
	{
		BonusView.Show(vo.Bonus);
		Bonus.gameObject.SetActive(false);
	}

	public void OnClickRallyAvatar(int tag)
	{
		// Clicking the current participant does nothing; otherwise the selection flag moves from
		// the old entry to the new one and the rally list reloads so its items redraw the change.
		if(lastSelectIndex == tag)
		{
			return;
		}
		vo.rally_playerlist[lastSelectIndex].isSelect = false;
		vo.rally_playerlist[tag].isSelect = true;
		rallyListView.ReloadData();
		mapTabVOList = vo.getMapTabListByOtherTroops(tag);
		troopsListView.ReloadData();
		lblTitleName.text = vo.rally_playerlist[tag].name;
		lblTroopsPower.text = vo.other_troopsPower[tag].FormatWithComma();
		lastSelectIndex = tag;
	}
	#endregion

	private void showProgressBar()
	{
		progressBar.gameObject.SetActive(true);
		updateProgress();
		// Cancelling a running repeat before starting a new one keeps repeated SetData calls from
		// stacking timers; the method is found by name, so renaming updateProgress breaks these
		// strings.
		if (IsInvoking("updateProgress"))
		{
			CancelInvoke("updateProgress");
		}
		InvokeRepeating("updateProgress", 0f, 1f);
	}

	private void updateProgress()
	{
		// Each tick only reads the record; once arrive_lefttime is 0 or less the bar is filled and
		// the repeat stops itself, even on its first tick if the march had already arrived.
		if (vo.arrive_lefttime > 0)
		{
			if(lblProgress.gameObject.activeInHierarchy)
			{
				lblProgress.text = I18n.T("dialog.watchtower.arrivein") + ": " + Formatter.FormatTime(vo.arrive_lefttime, false);
			}
			progressBar.value = vo.arrive_progress;
		}
		else
		{
			if(lblProgress.gameObject.activeInHierarchy)
			{
				lblProgress.text = I18n.T("dialog.watchtower.havearrive");
			}
			progressBar.value = 1;
			CancelInvoke("updateProgress");
		}
	}
}
