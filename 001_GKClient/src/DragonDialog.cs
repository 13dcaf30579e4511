/*
 * Shows the player's dragons as a horizontally paged list and displays a detail panel for
 * whichever dragon is focused. SetData builds one page dot per entry in
 * DragonProxy.Instance.dragonList, reloads the list, focuses the requested dragon and calls
 * setPageUI. setPageUI updates the arrows and page dots, then calls setDragon to fill labels and
 * buttons for that dragon. setDragon starts a once-per-second updatetime loop that refreshes the
 * countdowns and stops itself when nothing is left to count. Button clicks are passed to the
 * public Action fields, which other code assigns; DragonDialogItem renders each row as either an
 * egg texture or a 3D dragon model.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO;

[ContentID("dragon_content")]
[SELSAVIO.MVC.Register(typeof(DragonDialogViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonDialog : BaseListView{
	public Action<DragonVO> OnCallDragonHandler;
	public Action<DragonVO> OnTravalHandler;
	public Action<DragonVO> OnStrokeHandler;
	public Action<DragonVO> OnFeedHandler;
	public Action<DragonVO> OnTalkHandler;
	public Action<DragonVO,DRAGON_PROP> OnOpenDragonPropHandler;
	public DragonVO dragon{get;set;}
	public UILabel lblDragonName;
	public UISprite btnEditName;
	public GameObject eggGroup;
	public UILabel lblCountDown;
	public UILabel lblDragon;
	public UIHelpContent helpContent;
	public UIButton lblHelp;
	public GameObject dragonGroup;
	public UILabel lblTraval;
	public UILabel lblTravalTime;
	public UIButton btnTraval;
	public UILabel lblLevel;
	public UILabel lblPower;
	public UILabel lblLoveTitle;
	public UILabel lblLoveValue;
	public UILabel lblLoveDownTime;
	public GameObject loveGroup;
	public UILabel lblStroke;
	public UILabel lblStokeTime;
	public UIButton btnStroke;
	public UILabel lblFeed;
	public UIButton btnFeed;
	public UILabel lblTalk;
	public UILabel lblTalkTime;
	public UIButton btnTalkTime;
	public SimpleWater water;
	public UIPanel waterPanel;
	public UILabel lblUpgrade;
	public UILabel lblSkill;
	public UILabel lblTalent;
	public UILabel lblTouchPoint;
	public UILabel lblTalkPoint;
	public UILabel lblDragonStatus;
	public UIButton btnGarrison;
	public Transform pagePointTemp;
	public Transform pagePointsParent;
	public GameObject leftArrow;
	public GameObject rightArrow;
	public GameObject indicator;
	public GameObject shadow;
	public GameObject talentFlag;
	public UIButton btnGiftChest;
	private float pagePointCenterX;
	private float pagePointY;
	private bool isPageMoving;
	private int currentIndex = -1;
	private object lockObject = new object();
	/// <summary>
	/// Localized captions are set before base.Awake runs. The hidden page-dot template only
	/// supplies the centre x and y that initPagePoints lays new dots out around.
	/// </summary>
	public void Awake(){
		InitHelpContent();
		lblLoveTitle.text = SELSAVIO.I18N.I18n.T("common.dragon.lovetitle");
		lblStroke.text = SELSAVIO.I18N.I18n.T("common.strokedragon");
		lblFeed.text = SELSAVIO.I18N.I18n.T("common.feeddragon");
		lblTalk.text = SELSAVIO.I18N.I18n.T("common.talkdragon");
		lblUpgrade.text = SELSAVIO.I18N.I18n.T("common.upgrade");
		lblSkill.text = SELSAVIO.I18N.I18n.T("common.skills");
		lblTalent.text = SELSAVIO.I18N.I18n.T("common.evolve");
		lblTraval.text = SELSAVIO.I18N.I18n.T("common.travaldragon");
		base.Awake();
		isFocusItem = true;
		pagePointTemp.gameObject.SetActive(false);
		pagePointCenterX = pagePointTemp.transform.localPosition.x;
		pagePointY = pagePointTemp.transform.localPosition.y;
		dragPanel = listView.dragPanel.GetComponent<UIPanel>();
	}
	/// <summary>
	/// Replaces the helpContent field, which holds a template, with an instance parented to this
	/// dialog. Its close callback brings back the help button that OnClickHelp hides.
	/// </summary>
	public void InitHelpContent() {
		helpContent = Instantiate(helpContent);
		helpContent.transform.parent = this.transform;
		helpContent.transform.Reset ();
		helpContent.transform.localPosition = new Vector3 (300f,-190f,0f);
		helpContent.Hide ();
		helpContent.SetAttr(SELSAVIO.I18N.I18n.T("dialogs.dragon.title") ,SELSAVIO.I18N.I18n.T("dragon.help.helpcontent"),delegate() {
			lblHelp.gameObject.SetActive(true);
			helpContent.Hide();
		},false);
		
	}
	/// <summary>
	/// The list is reloaded before the matching dragon's index is looked up. Focusing is skipped
	/// when that index is already currentIndex, and index 0 uses ResetPosition instead of Focus.
	/// setPageUI then reads the focused index and shows that dragon.
	/// </summary>
	public void SetData(DragonVO dragon){
		initUI ();
		Indicator indicator = this.gameObject.GetComponentInChildren<Indicator>();
		if(null != indicator)
		{
			indicator.gameObject.SetActive(false);
		}
		initPagePoints();
		listView.ReloadData();
		int index = DragonProxy.Instance.dragonList.FindIndex(delegate(DragonVO d) {
			return d.DragonType == dragon.DragonType;
		});
		if(index != currentIndex)
		{
			if(index == 0)
			{
				listView.ResetPosition();
			}
			else
			{
				listView.Focus(index,0,true);
			}
		}
		setPageUI();
	}
	private const bool isFocusConfig = true;
	/// <summary>
	/// Called only from setPageUI. It records the dragon, shows either the egg group or the dragon
	/// group, points the spin control at the matching list item's model and starts the countdown
	/// loop.
	/// </summary>
	private void setDragon(DragonVO dragon){
		this.dragon = dragon;
		lblDragonName.text = this.dragon.name;
		Vector3 pos = btnEditName.transform.localPosition;
		const int margin = 10;
		// Places the edit-name button to the right of x 550 by half the combined widths plus the
		// margin. For example, a label width of 200 and a button width of 40 give 550 + 120 + 10 =
		// 680.
		pos.x = 550 + (lblDragonName.width + btnEditName.width) * 0.5f + margin;
		btnEditName.transform.localPosition = pos;
		lblTouchPoint.text = "+" + dragon.touchPoint;
		lblTalkPoint.text = "+" + dragon.talkPoint;
		if(DragonProxy.Instance.isShowEgg(this.dragon))
		{
			eggGroup.SetActive(true);
			dragonGroup.SetActive(false);
			lblLevel.text = string.Empty;
			lblDragon.text = SELSAVIO.I18N.I18n.T(this.dragon.IsNotOpen ? "common.hatch" : "common.calldragon");
			lblCountDown.gameObject.SetActive(this.dragon.IsEgg);
		}
		else
		{
			eggGroup.SetActive(false);
			dragonGroup.SetActive(true);
			// While love is not full, stroke and talk stay disabled until their cooldowns reach
			// zero. Once love is full, all three actions are enabled whatever the timers say.
			if(!dragon.LoveFull)
			{
				if(this.dragon.touchTime > 0) 
				{
					Utils.disabledButton(btnStroke);
				}
				else
				{
					Utils.enabledButton(btnStroke);
				}
				
				if(this.dragon.talkTime > 0)
				{
					Utils.disabledButton(btnTalkTime);
				}
				else
				{
					Utils.enabledButton(btnTalkTime);
				}
				Utils.enabledButton(btnFeed);
			}
			else
			{
				Utils.enabledButton(btnStroke);
				Utils.enabledButton(btnTalkTime);
				Utils.enabledButton(btnFeed);
				
			}
			lblLevel.text = this.dragon.level.FormatWithComma();
			
			lblPower.text = SELSAVIO.I18N.I18n.T("common.power") + ": " + this.dragon.power.FormatWithComma();
			// Multiplying by 1f forces float division. For example, 30 of 120 gives 0.25, while
			// integer division would give 0.
			water.SetHeight(this.dragon.loveValue*1f/this.dragon.maxLoveValue);
			
			if(dragon.IsGarrison)
			{
				lblDragonStatus.text = SELSAVIO.I18N.I18n.T("common.status.troopreside");
				btnGarrison.gameObject.SetActive(false);
			}
			else if(dragon.IsMarching)
			{
				lblDragonStatus.text = SELSAVIO.I18N.I18n.T("common.outside");
				btnGarrison.gameObject.SetActive(false);
			}
			else
			{
				lblDragonStatus.text = SELSAVIO.I18N.I18n.T("common.idle");
				btnGarrison.gameObject.SetActive(true);
				
			}
		}
		// Finds the list item for this dragon type so that mouse spinning turns that item's model,
		// and resets the model to a -45 degree yaw.
		foreach(IListItem item in listView.ItemList)
		{
			DragonDialogItem dragonItem = (DragonDialogItem)item;
			if(dragonItem.dragon.DragonType == dragon.DragonType)
			{
				this.dragonGroup.GetComponent<SpinWithMouse>().target = dragonItem.dragonTarget;
				dragonItem.dragonTarget.localRotation = Quaternion.Euler(new Vector3(0, -45, 0));
				break;
			}
		}
		
		DragonGiftVO vo = DragonProxy.Instance.getDragonGiftVOByType(this.dragon.DragonType);
		btnGiftChest.gameObject.SetActive(DragonProxy.Instance.isShowDragonChest(vo));
		
		// The IsInvoking check stops repeated page changes from stacking several once-per-second
		// loops.
		if(!IsInvoking("updatetime"))
		{
			InvokeRepeating("updatetime",0,1);
		}
		
		bool hasMaxStage = dragon.hasMaxStage;
		bool isStaging = dragon.IsStaging;
		bool isMaxStep = (dragon.stage_step == 5);
		bool isSoulStoreFull = (dragon.soulStoreCount >= dragon.maxSoulStoreCount);
		// The talent marker shows only when the dragon is below its max stage and not already
		// staging, and either stage_step has reached 5 or the soul store is full.
		talentFlag.SetActive(!hasMaxStage && !isStaging && (isMaxStep || isSoulStoreFull));
	}
	
	/// <summary>
	/// Runs every second while invoked. Unopened dragons stop the loop at once. For an egg, the
	/// loop shows the hatch countdown and, when bornTime reaches zero, stops and asks the proxy for
	/// fresh dragon info. Otherwise each active timer, or any love above zero, sets have so the
	/// loop keeps running.
	/// </summary>
	private void updatetime()
	{
		if(dragon.IsNotOpen)
		{
			CancelInvoke("updatetime");
		}
		else if(dragon.IsEgg)
		{
			if(dragon.bornTime > 0) 
			{
				lblCountDown.text = SELSAVIO.I18N.I18n.T("common.hatching") + ": " +  Formatter.FormatTime(dragon.bornTime,false);
			}
			else
			{
				CancelInvoke("updatetime");
				DragonProxy.Instance.GetDragonInfo(dragon.DragonType);
			}	
		}	
		else
		{
			bool have  = false;
			if(dragon.IsTravaling && dragon.travalTime > 0) 
			{
				lblTravalTime.text = Formatter.FormatTime(dragon.travalTime,false);
				have = true;
			}
			else
			{
				lblTravalTime.text = string.Empty;
			}
			
			if(dragon.touchTime > 0) 
			{
				lblStokeTime.text = Formatter.FormatTime(dragon.touchTime,false);
				have = true;
				Utils.disabledButton(btnStroke);
			}
			else
			{
				lblStokeTime.text = string.Empty;
				Utils.enabledButton(btnStroke);
			}
			
			if(dragon.talkTime > 0)
			{
				lblTalkTime.text = Formatter.FormatTime(dragon.talkTime,false);
				have = true;
				Utils.disabledButton(btnTalkTime);
			}
			else
			{
				lblTalkTime.text = string.Empty;
				Utils.enabledButton(btnTalkTime);
			}
			if(dragon.loveValue > 0)
			{
				// The displayed love value is capped at the maximum. For example, a value of 130
				// with a maximum of 120 shows "120/120".
				int count = Math.Min(dragon.loveValue,dragon.maxLoveValue);
				lblLoveValue.text = count + "/" + dragon.maxLoveValue;
				lblLoveDownTime.text = string.Empty;
				have = true;
			}
			else
			{
				lblLoveValue.text = "0/" + dragon.maxLoveValue;
				lblLoveDownTime.text = string.Empty;
			}
			
			if(!have)
			{
				CancelInvoke("updatetime");
			}
		}
	}
	public void OnClickHelp(){
		lblHelp.gameObject.SetActive(false);
		helpContent.Show ();
	}
	/// <summary>
	/// Forwards the click only while the egg view applies to this dragon.
	/// </summary>
	public void OnCallDragon() {
		if(OnCallDragonHandler != null && DragonProxy.Instance.isShowEgg(dragon))
		{
			OnCallDragonHandler(dragon);
		}
	}
	
	public void OnClickLove() 
	{
		
	}
	
	public void OnStrokeDragon() {
		if(OnStrokeHandler != null)
		{
			OnStrokeHandler(dragon);
		}
	}
	
	public void OnFeedDragon() {
		if(OnFeedHandler != null)
		{
			OnFeedHandler(dragon);
		}
	}
	
	public void OnTalkDragon()
	{
		if(OnTalkHandler != null)
		{
			OnTalkHandler(dragon);
		}
	}
	
	public void OnTravalDragon() 
	{
		if(OnTravalHandler != null)
		{
			OnTravalHandler(dragon);
		}
	}
	
	/// <summary>
	/// Opens the rename window for this dragon type, offering the dragon rename item.
	/// </summary>
	public void OnClickChangeName()
	{
		GetAndUseItemData data = new GetAndUseItemData(new int[]{ItemProxy.ID_CHANGE_DRAGON_NAME},dragon.DragonType,string.Empty,null , null, null, true, null);
		QuickWindow.instance.Show("player_changename_content",data,delegate() {}, true);
	}
	
	/// <summary>
	/// Keeps the water material one render-queue slot above its panel's starting queue, because the
	/// panel's queue can change from frame to frame.
	/// </summary>
	public void Update()
	{
		if(water.myMaterial.renderQueue != this.waterPanel.startingRenderQueue + 1) 
		{
			water.myMaterial.renderQueue = this.waterPanel.startingRenderQueue + 1;
		}
	}
	
	public void OnClickUpgrade()
	{
		if(OnOpenDragonPropHandler != null)
		{
			OnOpenDragonPropHandler(dragon,DRAGON_PROP.UPGRADE);
		}
	}
	
	public void OnClickSkill()
	{
		if(OnOpenDragonPropHandler != null)
		{
			OnOpenDragonPropHandler(dragon,DRAGON_PROP.SKILL);
		}
	}
	
	public void OnClickTalent()
	{
		if(OnOpenDragonPropHandler != null)
		{
			OnOpenDragonPropHandler(dragon,DRAGON_PROP.TALENT);
		}
	}
	
	public void OnClickChest()
	{
		DragonGiftVO vo = DragonProxy.Instance.getDragonGiftVOByType(this.dragon.DragonType);
		PaymentProxy.Instance.OpenDragonGift(vo);
	}
	
	/// <summary>
	/// The button stays disabled while the confirmation is open. Confirm re-enables it inside the
	/// garrison callback, and cancel re-enables it immediately. The gameObject checks guard against
	/// the dialog being destroyed before a callback runs.
	/// </summary>
	public void OnClickGrassion()
	{
		Utils.disabledButton(btnGarrison);
		GKAlert.Show(SELSAVIO.I18N.I18n.T("confirm.notice.dragon.switch"),SELSAVIO.I18N.I18n.T("common.notice"),GKClient.ALERT_LEVEL.NOTICE,6,SELSAVIO.I18N.I18n.T("common.confirm"),
		             delegate() {
			DragonProxy.Instance.Garrison(dragon.id,delegate() {
				if(this.gameObject != null)
				{
					Utils.enabledButton(btnGarrison);
				}
			});
			
		},
		             delegate() {
			if(this.gameObject != null)
			{
				Utils.enabledButton(btnGarrison);
			}
		},SELSAVIO.I18N.I18n.T("common.cancel"),NGUIText.Alignment.Center);
	}
	
	/// <summary>
	/// The row index maps directly into dragonList, so the list order and the page-dot order are
	/// the same. Each item also receives the indicator and the drag panel used for render-queue
	/// ordering.
	/// </summary>
	public override ViewListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		DragonDialogItem item = (DragonDialogItem)base.ItemForRowAtIndexPath (listView, index);
		item.SetData(DragonProxy.Instance.dragonList[index],indicator,dragPanel);
		return item;
	}
	
	/// <summary>
	/// Returns 0 while the proxy or its list is missing, so the list builds no rows.
	/// </summary>
	protected override int GetTotalNum (GKListView listView)
	{
		if(DragonProxy.Instance == null || DragonProxy.Instance.dragonList == null)
		{
			return 0;
		}
		return DragonProxy.Instance.dragonList.Count;
	}

	/// <summary>
	/// Resetting currentIndex makes the next SetData refocus the list. Destroying the dots lets
	/// initPagePoints rebuild them for the current count, and CancelInvoke stops updatetime along
	/// with any pending setPageUI.
	/// </summary>
	public override void clearData(){
		base.clearData();
		currentIndex = -1;
		while(pagePointsParent.childCount > 0) {
			DestroyImmediate(pagePointsParent.GetChild(0).gameObject);
		}
		CancelInvoke();
	}
	
	public void OnClickLeftArrow()
	{
		changePage(MOVE_TYPE_LEFT);
	}
	
	public void OnClickRightArrow()
	{
		changePage(MOVE_TYPE_RIGHT);
	}
	
	private const int MIN_OFFSET = 10;
	private void onDragBegin()
	{
		changePage(MOVE_TYPE_DRAG);
	}
	
	private const int MOVE_TYPE_LEFT = 0;
	private const int MOVE_TYPE_RIGHT = 1;
	private const int MOVE_TYPE_DIRECT = 2;
	private const int MOVE_TYPE_DRAG = 3;
	
	private enum MoveState{
		none,start,moving,focus,end,
	}
	
	private enum MoveDirect{
		none,left,right,
	}
	
	
	
	UIPanel dragPanel;
	MoveState listMoveState;
	MoveDirect listMoveDirect;
	private float preOffsetX;
	private float targetPercent;
	private static Action cfl;

	
	/// <summary>
	/// The lock wraps the check-and-set of isPageMoving, so a second request made during a move is
	/// ignored. Left and right clamp to the list ends, so pressing left on page 0 gives nextIndex
	/// 0, which equals index and returns early. DIRECT reads the target from the dot's object name,
	/// and DRAG always takes index + 1.
	/// </summary>
	private void changePage(int type , GameObject go = null) 
	{
		lock(lockObject)
		{
			if(isPageMoving) {
				return;
			}

			int max = DragonProxy.Instance.dragonList.Count;
			int nextIndex = 0;
			int index = listView.FocusedItemIndex;
			if(type == MOVE_TYPE_LEFT)
			{
				nextIndex = index;
				nextIndex -= 1;
				if(nextIndex < 0) {
					nextIndex = 0;
				}
				
			}
			else if(type == MOVE_TYPE_RIGHT)
			{
				nextIndex = index;
				nextIndex += 1;
				if(nextIndex > max-1) {
					nextIndex = max-1;
				}
			}
			else if(type == MOVE_TYPE_DIRECT)
			{
				nextIndex = Convert.ToInt32(go.name);
			}
			else if(type == MOVE_TYPE_DRAG)
			{
				nextIndex = index+1;				
			}
			
			if(nextIndex == index)
			{
				return;
			}
			isPageMoving = true;
			
			if(type == MOVE_TYPE_DIRECT)
			{
				// The duration grows with the distance across the list. For example, currentIndex
				// 0, index 4 and 5 dragons give 1.7 * 4 / 4 + 0.3 = 2.0 seconds.
				float duration = 1.7f * (Mathf.Abs(currentIndex - index)) / (max-1) + 0.3f;
				listView.Focus(currentIndex,duration);
				hideArrows();
			}
			else if(type == MOVE_TYPE_DRAG)
			{
				hideArrows();
			}
			else 
			{
				listView.Focus(nextIndex,0.5f);
				hideArrows();
				Invoke("setPageUI",0.52f);
			}
		}
	}
	
	/// <summary>
	/// Reads the focused index after a move, re-enables the arrows and clears isPageMoving. It then
	/// swaps the active page dot by turning the "off" child back on for the previous index and off
	/// for the new one, and shows that dragon. Returns early on an empty list, which leaves
	/// isPageMoving unchanged.
	/// </summary>
	private void setPageUI()
	{
		List<DragonVO> list = DragonProxy.Instance.dragonList;
		if(list.Count == 0)
		{
			return;
		}
		int nextIndex = listView.FocusedItemIndex;
		
		setArrows(nextIndex);
		isPageMoving = false;
		if(currentIndex >= 0)
		{
			Transform prePoint = pagePointsParent.Find(currentIndex.ToString());
			if(prePoint != null)
			{
				prePoint.Find("off").gameObject.SetActive(true);
			}
		}
		Transform point = pagePointsParent.Find(nextIndex.ToString());
		if(point != null)
		{
			point.Find("off").gameObject.SetActive(false);
		}
		
		currentIndex = nextIndex;
		setDragon(list[nextIndex]);
		
	}
	
	/// <summary>
	/// The right arrow's limit comes from the number of page dots rather than from the list itself.
	/// </summary>
	private void setArrows(int index)
	{
		leftArrow.SetActive(index > 0);
		rightArrow.SetActive(index < pagePointsParent.childCount-1);
		
		if(leftArrow.activeSelf && rightArrow.activeSelf)
		{
			leftArrow.GetComponent<TweenPosition>().ResetToBeginning();
			rightArrow.GetComponent<TweenPosition>().ResetToBeginning();
		}
		shadow.SetActive(true);
	}
	
	/// <summary>
	/// Hides the arrows, both content groups and the shadow during a move. setArrows and setDragon
	/// restore them.
	/// </summary>
	private void hideArrows() 
	{
		leftArrow.SetActive(false);
		rightArrow.SetActive(false);
		dragonGroup.SetActive(false);
		eggGroup.SetActive(false);
		shadow.SetActive(false);
	}
	
	/// <summary>
	/// Builds the dots only once until clearData destroys them. They are spaced 38 apart and
	/// centred on the template's x position. For example, 3 dragons with a centre of 0 give dots at
	/// -38, 0 and 38. Each dot is named by its index so setPageUI and changePage can find it.
	/// </summary>
	private void initPagePoints() 
	{
		if(pagePointsParent.childCount > 0) {
			return;
		}
		
		int count = DragonProxy.Instance.dragonList.Count;
		if(count > 0) 
		{
			int interval = 38;
			float startX = pagePointCenterX - (count - 1) * 0.5f * interval;
			for(int i=0; i < count; ++i) 
			{
				Transform pagePoint = Instantiate(pagePointTemp);
				pagePoint.parent = pagePointsParent;
				pagePoint.Reset();
				pagePoint.gameObject.name = i.ToString();
				pagePoint.gameObject.SetActive(true);
				pagePoint.transform.localPosition = new Vector3(startX, pagePointY, 0f);
				startX += interval;
			}
		}			
	}
	
	public void OnDestroy()
	{
		CancelInvoke();
	}

	/// <summary>
	/// The comparison of this with null uses Unity's overloaded equality, so a destroyed dialog
	/// passes a null trigger and no indicator object.
	/// </summary>
	public void ShowDialogIndicator()
	{
		GameObject trigger = null;
		GameObject indicatorObjRef = null;
		if(this != null)
		{
			trigger = this.gameObject;
			indicatorObjRef = indicator;
		}
		NetIndicatorManager.Instance.ShowCustomIndicator("DRAGON_INDICATOR",trigger,indicatorObjRef);
	}

	public void HIdeDialogIndicator()
	{
		GameObject trigger = null;
		if(this != null)
		{
			trigger = this.gameObject;
		}
		NetIndicatorManager.Instance.HIdeCustomIndicator("DRAGON_INDICATOR",trigger);
	}
}

/// <summary>
/// One page of the dragon list. It shows either an egg texture or an asynchronously loaded dragon
/// model, and it plays a random animation when the model is tapped.
/// </summary>
public class DragonDialogItem : ViewListItem {
	
	public static string TypeName = "DragonDialogItem";
	
	public override string Type {
		get {
			return TypeName;
		}
	}
	public DragonVO dragon{get;set;}
	public Transform dragonTarget;
	public GameObject dragonPrefab;
	public UITexture eggTexture;
	DepthAdjust depth;
	UIPanel dragonPanel;
	/// <summary>
	/// 0 before the first SetData, 1 while the egg is shown and 2 while the model is shown. A
	/// change between 1 and 2 forces the content to reload.
	/// </summary>
	int dragonSwitch;
	int preDragonType = -1;
	/// <summary>
	/// Content reloads only when the egg/model mode flips or the dragon type changes, so repeated
	/// calls for the same dragon keep the loaded model. The previous model is destroyed before a
	/// new one is requested.
	/// </summary>
	public void SetData(DragonVO dragon,GameObject indictor,UIPanel dragonPanel) {
		this.dragon = dragon;
		this.dragonPanel = dragonPanel;
		bool needLoad = false;
		this.GetComponent<BoxCollider>().enabled = false;
		if(DragonProxy.Instance.isShowEgg(this.dragon))
		{
			eggTexture.gameObject.SetActive(true);
			dragonTarget.gameObject.SetActive(false);
			needLoad = dragonSwitch == 2;
			dragonSwitch = 1;
		}
		else
		{
			eggTexture.gameObject.SetActive(false);
			dragonTarget.gameObject.SetActive(true);
			needLoad = dragonSwitch == 1;
			dragonSwitch = 2;
		}
		
		if(needLoad || preDragonType != dragon.DragonType)
		{ 
			if(dragonTarget.childCount > 0) 
			{
				DestroyImmediate(dragonPrefab);
			}
			preDragonType = dragon.DragonType;
			if(dragonTarget.gameObject.activeSelf)
			{
				// The indicator is keyed by the prefab name and is hidden as soon as the load
				// callback fires, whether or not the item still exists.
				string mutexKey = DragonProxy.Instance.getDragonPrefabName(preDragonType);
				NetIndicatorManager.Instance.ShowIndicator(mutexKey,new NetIndicatorVO(){trigger=indictor,
					POS=INDICATOR_POS.CUSTOM,
					Mask=false}
				                                           );
				DragonProxy.Instance.loadDragonPrefab (preDragonType, this.gameObject, delegate (GameObject obj) {
					NetIndicatorManager.Instance.HideIndicator(mutexKey);
					if(this.gameObject != null) 
					{
						// The loaded object is instantiated under dragonTarget on the UI layer at
						// a scale of 50. Its DepthAdjust is enabled so Update can order it against
						// the panel.
						dragonPrefab = Instantiate (obj);
						dragonPrefab.SetActive (true);
						dragonPrefab.transform.parent = dragonTarget;
						dragonPrefab.layer = LayerMask.NameToLayer("UI");
						SkinnedMeshRenderer smr = dragonPrefab.GetComponentInChildren<SkinnedMeshRenderer>();
						smr.gameObject.layer = LayerMask.NameToLayer("UI");
						dragonPrefab.transform.Reset ();
						dragonPrefab.transform.localScale = new Vector3 (50, 50, 50);
						depth = dragonPrefab.GetComponentInChildren<DepthAdjust>();
						depth.enabled = true;
					}
				});
			}
			
			if(eggTexture.gameObject.activeSelf)
			{
				DragonProxy.Instance.loadEggTexture2D(preDragonType,delegate(Texture2D obj) {
					if(this.gameObject != null) 
					{
						eggTexture.mainTexture = obj;
					}
				},this.gameObject);
			}
		}
	}

	/// <summary>
	/// Keeps the model's render queue two above the list panel's starting queue, one above the
	/// dialog's water.
	/// </summary>
	public void Update()
	{
		if(depth != null)
		{
			depth.renderQueue = this.dragonPanel.startingRenderQueue + 2;
		}
	}
	bool isAnimationPlaying;
	/// <summary>
	/// When the model is showing, a tap plays an animation unless one is already running. On an
	/// egg, a prepared dragon opens the egg and then sends a gift-update notification; otherwise
	/// the tap opens the dragon ability view.
	/// </summary>
	public void OnClickTouch() 
	{
		if(dragonTarget.gameObject.activeSelf)
		{
			if(!isAnimationPlaying)
			{
				isAnimationPlaying = true;
				playDragonAnimation();	
			}
		}
		else
		{
			if(dragon.IsPrePare)
			{
				DragonProxy.Instance.OpenDragonEgg(dragon.DragonType, delegate(){
					DragonGiftVO vo = DragonProxy.Instance.getDragonGiftVOByType(dragon.DragonType);
					DragonProxy.Instance.SendNotification(new DragonUpgradeNotication(vo,"update_dragon_gift"));
				});
			}
			else
			{
				DragonProxy.Instance.OpenDragonAbility(dragon);
			}
		}
	}

	/// <summary>
	/// The integer overload of Random.Range excludes its upper bound, so the result is 0 to 3 and
	/// the default case is not reached. After the clip's length, playDragonIdle resets the model to
	/// idle and clears isAnimationPlaying.
	/// </summary>
	void playDragonAnimation()
	{
		Animator anim = dragonPrefab.GetComponent<Animator>();
		string type;
		switch(UnityEngine.Random.Range(0,4))
		{
			case 0:
				type = "Casual_1";
				break;
			case 1:
				type = "Shake_Hands";
				break;
			case 2:
				type = "Casual_2";
				break;
			case 3:
				type = "Head_Pat";
				break;
			default:
				type = "Shake_Hands";
				break;
		}
		anim.SetTrigger (type);
		float time = Utils.GetClipLength(anim, type);
		Invoke("playDragonIdle",time);
	}
	
	void playDragonIdle()
	{
		dragonPrefab.GetComponent<Animator>().SetTrigger("Idle");
		isAnimationPlaying = false;
	}

}
