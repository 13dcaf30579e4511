/*
 * Wishing tree panel that slides in, shows level, free wishes, experience progress and resource
 * items, and raises events for its mediator. A wish click records the amount and resource type,
 * confirms a first paid wish, then raises OnWish; new data then animates experience from the last
 * shown value, replays the reward text and, on a level change, a scale tween.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using System;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(WishingTreeViewMediator))]
[ContentID("wishing_tree_content")]
public class WishingTreeView : GKContent
{
	public UISlider slider;
	public UILabel lblProgress;
	public UILabel lblFreeTimes;
	public UILabel lblLevel;
	private WishingTreeVO wishVO;
	public WishingTreeItem[] itemList;
	private int lasttime_exp;
	private int last_level;
	public TweenScale scale;
	public UILabel lblFreeTimeText;
	public GameObject indicator;

	public WishingTreeTextEffect textEffectPrefab;
	private WishingTreeTextEffect textEffectTemp;

	public event Action OnClickDetail;
	public event Action OnRequestData;
	public event Action OnInitData;
	public event Action<int,int,NetIndicatorVO> OnWish;
	public event Action OnCloseNotifaction;

	void Awake(){
		UpdateAttr ();
		//阿语版的奖励特效方向取反
		if(AppVersion.IS_ARABIC_VERSION)
		{
			// The Arabic version negates X of both tween ends, e.g. (1,1,1) becomes (-1,1,1).
			Vector3 _form = scale.from;
			scale.from = new Vector3(-_form.x,_form.y,_form.z);
			Vector3 _to = scale.to;
			scale.to = new Vector3(-_to.x,_to.y,_to.z);
		}
	}

	public void InitData(WishingTreeVO vo){
		wishVO = vo;
		window.head.closeButton.gameObject.SetActive(false);
		lblFreeTimes.text = vo.total_free_count.ToString();
		setLevel ();
		lblFreeTimeText.text = I18n.T("wishingtree.ui.dally.free");
		// updateProgress runs before lasttime_exp is reset, so the first tween starts from the
		// field's prior value, 0 on a new view.
		updateProgress ();
		refreshItem ();
		lasttime_exp = wishVO.wish_exp;
		last_level = wishVO.wish_level;
	}

	public void UpdateWishTree(WishingTreeVO vo){
		wishVO = vo;
		lblFreeTimes.text = vo.total_free_count.ToString ();
		// last_level, set in InitData and in each ClickWish, makes a level change since then play
		// the scale tween and a toast.
		if (vo.wish_level != last_level) {
			scale.ResetToBeginning ();
			scale.PlayForward ();
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.wishtree.upgrade"), "common_tanhao", 0);
		}
		setLevel ();
		PlayerTextEffect ();
		updateProgress ();
		refreshItem ();
	}

	private void PlayerTextEffect(){
		if (null != textEffectTemp) {
			// The previous text effect is disposed so only one exists.
			textEffectTemp.Dispose();
		}
		textEffectTemp = GameObject.Instantiate (textEffectPrefab);
		textEffectTemp.transform.parent = gameObject.transform;
		textEffectTemp.transform.Reset (); 
		textEffectTemp.Play (cur_obtainValue, wishVO.reward_rate);
	}
	
	private void updateProgress(){
		// At or past the wishing table count the bar is just full.
		if(wishVO.wish_level >= GDSManager.Instance.wishingGDS.Count){
			lblProgress.text = I18n.T("common.maxlevel");
			slider.value = 1;
		}else{
			// Stops any running tween by name, then animates from lasttime_exp to wish_exp over
			// 0.5 s, e.g. 400 to 900 of 1000 moves the slider from 0.4 to 0.9.
			iTween.StopByName( gameObject,"wishtree_progress");
			iTween.ValueTo (gameObject, iTween.Hash ("name", "wishtree_progress", "from", lasttime_exp, "to", wishVO.wish_exp, "time", 0.5f, "easetype", iTween.EaseType.linear, "onupdate", "tweenUpdate", "onupdatetarget", gameObject,"oncomplete","tweenFinished"));
		}
	}
	
	public void tweenUpdate(int value){
		lasttime_exp = value;
		lblProgress.text = string.Format("{0}/{1}",ExtraMethods.FormatWithComma (value),ExtraMethods.FormatWithComma (wishVO.total_exp));
		slider.value = ((float)value)/((float)wishVO.total_exp);
	}
	
	void tweenFinished(){
		lasttime_exp = wishVO.wish_exp;
	}

	public void tweenScaleFinished(){
	}

	private void refreshItem(){
		foreach(WishingTreeItem item in itemList){
			WishingTreeResourceVO vo = wishVO.resource_list.Find(f=> f.type == (int)item.wishTag);
			if(vo !=null) {
				item.updateUI(vo, wishVO.total_free_count == 0?true:false);
			}
		}
	}

	private void setLevel(){
		lblLevel.text = I18n.T("common.lv") + wishVO.wish_level;
	}

	private bool isAnimation = false;

	//处理动画
	public void HandleAnimation(){
		// Only the first call slides the window from x 900 to 200 before firing OnInitData; later
		// calls fire it at once.
		if (!isAnimation) {
			float posZ=GKScreen.Instance.getWindowTweenPositionZ();
			window.gameObject.transform.localPosition=new Vector3(900,-50,posZ);
			GoTweenConfig config = new GoTweenConfig();
			config.localPosition(new Vector3(200,-20,posZ),false);
			config.setIterations(1);
			config.setEaseType(GoEaseType.CubicOut);
			config.onComplete((tween)=>{
				isAnimation = true;
				if(OnInitData!=null){
					OnInitData();
				}
			});
			Go.to(window.transform, 0.5f, config);
		} else {
			if(OnInitData!=null){
				OnInitData();
			}
		}
	}

	public void OnCloseWin(){
		if(OnCloseNotifaction != null){
			OnCloseNotifaction();
		}
		// OnCloseNotifaction fires first, then the window slides to x 1200 and closes when the 0.5
		// s tween ends.
		GoTweenConfig config = new GoTweenConfig();
		config.localPosition(new Vector3(1200,-20,0),false);
		config.setIterations(1);
		config.setEaseType(GoEaseType.CubicOut);
		config.onComplete((tween)=>{
			window.CloseWindow ();
		});
		Go.to(window.transform, 0.5f, config);
	}

	/// <summary>
	/// 详情
	/// </summary>
	public void ClickDetail(){
		if (OnClickDetail != null) {
			OnClickDetail ();
		}
	}

	public void ClickWish(int[] arr){
		last_level = wishVO.wish_level;
		// With no free wishes and the first pay prompt not done, a confirmation with arr[1]
		// appears; OK records the prompt and sends, cancel does nothing.
		if(wishVO.total_free_count <= 0 && !WishingTreeProxy.Instance.IsFirstPayTutorial()) //100501 >> 首次点击要提示用户
		{
			string _content=string.Format(I18n.T("city.wishing.warn"),arr[1]);
			GKAlert.Show(_content,I18n.T("common.notice"),ALERT_LEVEL.NOTICE,6,I18n.T("common.ok"),()=>{
				WishingTreeProxy.Instance.SetFirstPayTutorial();
				RequeshWish(arr);
			},null,I18n.T("common.cancel"),NGUIText.Alignment.Center);
		}
		else
		{
			RequeshWish(arr);
		}
		
	}

	private void RequeshWish(int[] arr){
		// arr holds type, gold, obtained amount and resource type in that order; the indicator
		// blocks the first five items, so itemList needs at least five.
		if (OnWish != null) {
			OnWish (arr [0], arr [1], new NetIndicatorVO(){trigger = indicator.gameObject,POS = INDICATOR_POS.CUSTOM, Mask = true,mutexArray = new GameObject[]{itemList[0].gameObject,itemList[1].gameObject,itemList[2].gameObject,itemList[3].gameObject,itemList[4].gameObject}});
		}
		cur_obtainValue = arr [2];
		cur_type = (ResourceConstants)arr [3];
	}

	//获得的物品数量
	private int cur_obtainValue;
	public ResourceConstants cur_type;
	public GameObject[] arrEffect;
	public void UpdateAttr(){
		foreach (WishingTreeItem _item in itemList) {
			// Hides items whose resource CityProxy does not display.
			bool _isActive = CityProxy.Instance.IsResDisplay(_item.wishTag);
			_item.gameObject.SetActive(_isActive);
		}
	}
}
