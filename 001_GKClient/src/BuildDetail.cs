/*
 * Shows the build or upgrade panel for one building. It reads the current level (buildVO) and the
 * target level (nextBuildVO). SetData is the entry point. Below max level it fills the time, gold,
 * icon, cost, effect and reward sections, then checks requirements, which may swap the build
 * buttons for a note and an optional go-to button. SetEffect stacks the cost panel under the
 * effect section and stores the total content height, which the list shadow reads through
 * delegates set in Awake. Button clicks raise events carrying the target level or the building
 * type still needed.
 */
using UnityEngine;
using System;
using SELSAVIO.I18N;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;

[SELSAVIO.MVC.Register(typeof(BuildDetailMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("buildingdetail")]
public class BuildDetail : GKContent
{
	/// <summary>
	/// Gold price to finish the next level at once, as computed by the city; refreshed by
	/// setInstantBuildingGold.
	/// </summary>
	public int instantBuildingGold
	{
		get;
		set;
	}

	/// <summary>
	/// Raised with nextBuildVO, the level being built, not the current one.
	/// </summary>
	public event Action<BuildingVO> OnBuildNowHandler;
	public event Action<BuildingVO> OnBuildHandler;
	/// <summary>
	/// Raised with needBuildType, the building type named by the first unmet requirement.
	/// </summary>
	public event Action<int> OnGotoHandler;

	public UITexture ico;
	public UIButton btnBuildNow;
	public UIButton btnBuild;
	public UILabel lblBuildNow;
	public UISprite goldContainer;
	public UILabel lblBuildGold;
	public UISprite icoGold;
	public UILabel lblBuild;
	public UISprite timeContainer;
	public UILabel lblBuildTime;
	public UISprite icoTime;
	public UILabel lblOriginalTime;
	public UILabel lblNote;
	public UIButton btnGoTo;
	public UILabel lblGoto;
	public UILabel lblEffect;
	public BuildEffect effect;
	public BuildInfoEffect infoEffect;
	public BuildReward reward;
	public BuildCost cost;
	public UILabel labelbusy;
	public GameObject group;
	public GameObject noBuildGroup;
	public GKListViewShadow shadow;
	public GameObject content;
	public UIScrollView scrollView;

	/// <summary>
	/// Content height measured to the bottom of the cost panel; set in SetEffect and returned to
	/// the shadow.
	/// </summary>
	private float height;

	public void Awake() {
		lblGoto.text = I18n.T ("common.goto");
		labelbusy.text = I18n.T ("common.busy");
		
		// Replaces the serialized reference with a fresh copy placed under the scrolled content,
		// so SetEffect can move it without touching the original.
		cost = UnityEngine.Object.Instantiate (cost);
		cost.transform.parent = content.transform;
		cost.transform.Reset ();
		cost.transform.localPosition = new Vector3(10, -296.7f, 0);
		
		// The top and bottom delegates both report the content's own y; the bottom extent comes
		// from GetBottomHeight.
		shadow.GetTopItemY = GetTopItemY;
		shadow.GetBottomItemY = GetBottomItemY;
		shadow.GetBottomItemHeight = GetBottomHeight;
	}


	private float GetTopItemY ()
	{
		return content.transform.localPosition.y;
	}
	private float GetBottomItemY ()
	{
		return content.transform.localPosition.y;
	}
	private float GetBottomHeight ()
	{
		return height;
	}

	private BuildingVO buildVO;
	public BuildingVO nextBuildVO;
	
	/// <summary>
	/// Set only by CheckRequiremnts when a requirement fails; it keeps its last value otherwise,
	/// and OnGoto sends it.
	/// </summary>
	private int needBuildType;

	/// <summary>
	/// Cost, effect and reward panels are only filled below max level; labels are set and
	/// requirements checked in every case.
	/// </summary>
	public void SetData(BuildingVO buildVO, BuildingVO nextBuildVO) {
		this.buildVO = buildVO;
		this.nextBuildVO = nextBuildVO;
		if (this.buildVO.level < this.buildVO.maxLevel) {
			InitUI ();
			SetIco ();
			SetCost ();
			SetEffect ();
			SetReward ();
			CheckRequiremnts ();
		} else {
			btnGoTo.gameObject.SetActive (false);
			CheckRequiremnts ();
		}

		// Runs after InitUI, so this level-based text replaces the labels InitUI sets, and it is
		// also applied at max level.
		if (this.buildVO.level > 0) {
			lblBuildNow.text = I18n.T("common.upgradenow");
			lblBuild.text = I18n.T("common.upgrade");
		} else {
			lblBuildNow.text = I18n.T("common.buildnow");
			lblBuild.text = I18n.T("common.build");
		}

		// Runs last, after the gold and time label text have been set.
		Utils.ConnectLabelAndIco (goldContainer.width, icoGold, lblBuildGold, 5);
		Utils.ConnectLabelAndIco (timeContainer.width, icoTime, lblBuildTime, 5);
	}

	private void InitUI()
	{
		// The displayed time is the base time passed through the BUILDING_SPEED property lookup
		// and floored; lblOriginalTime keeps the unadjusted base.
		int finalTime = (int)Mathf.Floor (PropertyProxy.Instance.GetProperty (PropertyConstants.BUILDING_SPEED, nextBuildVO.cost [CostConstants.COST_TIME]));
		lblOriginalTime.text = I18n.T ("common.cost_time") + ": " + Formatter.FormatTime (nextBuildVO.cost[CostConstants.COST_TIME], false);

		lblBuildNow.text = I18n.T ("common.upgradenow");
		setInstantBuildingGold ();
		lblBuild.text = I18n.T ("common.build");
		lblBuildTime.text = Formatter.FormatTime (finalTime, false);
		
		// Resets the visibility and button state left by an earlier call, because CheckRequiremnts
		// may hide or disable these afterwards.
		group.gameObject.SetActive (true);
		noBuildGroup.gameObject.SetActive (false);
		
		lblNote.gameObject.SetActive (false);
		btnGoTo.gameObject.SetActive (false);
		btnBuild.isEnabled = true;
		btnBuildNow.isEnabled = true;
	}

	public void setInstantBuildingGold() {
		instantBuildingGold = CityProxy.Instance.City.instantBuildingCostGold (nextBuildVO);
		lblBuildGold.text = ExtraMethods.FormatWithComma (instantBuildingGold);
	}

	private void SetIco()
	{
		ico.mainTexture = Resources.Load<Texture2D>(nextBuildVO.picPath);
		ico.MakePixelPerfect ();
		// Walls get a fixed size and vertical position instead of the texture's pixel-perfect
		// size.
		if (buildVO.type_id == (int)BuildingConstants.WALLS) {
			ico.width = 364;
			ico.height = 354;
			Vector3 newPos = ico.transform.localPosition;
			newPos.y = -184;
			ico.transform.localPosition = newPos;
		}
	}

	private void SetEffect()
	{
		effect.gameObject.SetActive(false);
		infoEffect.gameObject.SetActive(false);
		lblEffect.gameObject.SetActive (false);
		// Stays 0 with baseline 0 for a type with no case, which puts the cost panel at y -26.
		int height = 0;
		float baselineY = 0;
		switch ((BuildingConstants)buildVO.type_id) {
		case BuildingConstants.CASTLE:
		case BuildingConstants.WALLS:
		case BuildingConstants.DEPOT:
		case BuildingConstants.MARKET:
		case BuildingConstants.EMBASSY:
		case BuildingConstants.BLACKSMITH:
		case BuildingConstants.HALLOFWAR:
		case BuildingConstants.DRILLGROUNDS:
		case BuildingConstants.COLLEGE:
		case BuildingConstants.HOSPITAL:
		case BuildingConstants.FARM:
		case BuildingConstants.LOGGINGCAMP:
		case BuildingConstants.QUARRY:
		case BuildingConstants.MINE:
		case BuildingConstants.MILITARYTENT:
		case BuildingConstants.MIRACLE:
		case BuildingConstants.MEDICALTENT:
			effect.gameObject.SetActive (true);
			baselineY = effect.transform.localPosition.y;
			height = effect.SetData (buildVO);
			break;
		case BuildingConstants.BARRACKS:
		case BuildingConstants.STABLES:
		case BuildingConstants.RANGE:
		case BuildingConstants.CHARIOT:
			infoEffect.gameObject.SetActive(true);
			baselineY = infoEffect.transform.localPosition.y;
			height = infoEffect.SetData (buildVO);
			break;
		case BuildingConstants.WATCHTOWER:
			lblEffect.gameObject.SetActive(true);
			lblEffect.text = I18n.T("building.watchtower.tips");
			// The label is pinned 10 units below the top, and that padding is added to its height
			// so the cost panel clears both.
			int padding = 10;
			Vector3 newEffectPos = lblEffect.transform.localPosition;
			newEffectPos.y = -padding;
			lblEffect.transform.localPosition = newEffectPos;
			baselineY = lblEffect.transform.localPosition.y;
			height = lblEffect.height + padding;
			break;
		}
		Vector3 newPos = cost.transform.localPosition;
		// Places the cost panel 26 units below the bottom of the effect section; for example,
		// baseline -100 and height 200 give y -326.
		newPos.y = baselineY - height - 26;
		cost.transform.localPosition = newPos;
		
		// The y is negative, so this is the distance from the top to the bottom of the cost
		// background; with y -326 it is 326 plus the background height.
		this.height = - newPos.y + cost.bg.height;
		shadow.UpdateShadow ();
		Debug.LogWarning ("height:==>" + this.height);
	}

	private void SetReward() 
	{
		reward.SetData (buildVO, nextBuildVO);
	}

	private void SetCost()
	{
		bool isTime = false;
		List<int> items = new List<int>();
		// From level 31, a second item flips the order and the time flag. For example, level 31
		// with ids 5 and 7 gives [7, 5] and true, while level 10 with the same ids gives [5, 7]
		// and false. If neither branch matches, the list stays empty.
		if (nextBuildVO.needItemID == 0 || (nextBuildVO.level > 30 && nextBuildVO.needItemID2 > 0)) {
			isTime = true;
			items.Add(nextBuildVO.needItemID2);
			items.Add(nextBuildVO.needItemID);
		} else if (nextBuildVO.needItemID2 == 0 || (nextBuildVO.level <= 30 && nextBuildVO.needItemID > 0)){
			isTime = false;
			items.Add(nextBuildVO.needItemID);
			items.Add(nextBuildVO.needItemID2);
		}
		cost.SetData (nextBuildVO.cost, items, isTime);
	}

	private void CheckRequiremnts()
	{
		// Only shows the busy label; it does not block the build buttons.
		bool busy = buildVO.city.IsWorkersBusy (WorkerType.BUILDING) != null;
		labelbusy.gameObject.SetActive (busy);
		// Max level, or a new building (level 0) whose type has reached its count limit, ends the
		// check with a note instead of the build controls.
		if (buildVO.level >= buildVO.maxLevel || (buildVO.ReachMaxCount && buildVO.level <= 0)) {
			group.gameObject.SetActive (false);
			noBuildGroup.gameObject.SetActive (true);
			
			lblNote.gameObject.SetActive (true);
			lblNote.text = buildVO.level >= buildVO.maxLevel ? I18n.T ("common.maxlevel") : I18n.T ("common.reachmaxcount");
			
			return;
		}
		
		bool requirementUnmet = false;
		string text = string.Empty;
		
		// Checks each required building type for at least one building at or above the level. The
		// first failure stops the loop, so the note names only that one.
		foreach (KeyValuePair<int, int> requirement in nextBuildVO.require.buildings) {
			int type = requirement.Key;
			int level = requirement.Value;
			List<GKClient.BuildingVO> buildings = nextBuildVO.city.FindBuildingsByType(type);
			// No building of that type at all counts as unmet.
			if (buildings == null)
				requirementUnmet = true;
			else {
				buildings = buildings.FindAll(delegate(BuildingVO b) {
					return b.level >= level;
				});
				requirementUnmet = (buildings.Count == 0);
			}
			
			if (requirementUnmet) {
				needBuildType = type;
				
				Dictionary<string, object> context = new Dictionary<string, object>();
				context["name"] = I18n.T("building." + ((BuildingConstants)type).ToString().ToLower() + ".name");
				context["level"] = level;
				text = I18n.T("building.levelrequire", context);
				break;
			}
		}
		
		if (requirementUnmet) {
			group.gameObject.SetActive (false);
			noBuildGroup.gameObject.SetActive (true);
			
			lblNote.gameObject.SetActive (true);
			
			// Go-to is offered only if the city already has a building of the needed type at any
			// level, since there must be one to navigate to.
			List<GKClient.BuildingVO> buildingCondition = CityProxy.Instance.City.FindBuildingsByType (needBuildType);
			if(buildingCondition != null && buildingCondition.Count > 0) {
				btnGoTo.gameObject.SetActive(true);
			}
			
			lblNote.text = text;
		}
	}

	public void OnBuildNow()
	{
		if (OnBuildNowHandler != null) {
			OnBuildNowHandler(nextBuildVO);
		}
	}
	
	public void OnBuild()
	{
		if (OnBuildHandler != null) {
			OnBuildHandler(nextBuildVO);
		}
	}
	
	public void OnGoto()
	{
		if (OnGotoHandler != null) {
			OnGotoHandler(needBuildType);
		}
	}
}
