/*
 * Shows one alliance research in detail: its current and next rank values, a recommend toggle, a
 * research button, and two donation panels (resource and gold) with daily counts, a cooldown
 * countdown and reward animations. The mediator's OnCreate sets the title and calls initData, and
 * it calls initData again on the "finishworker" and "alliance_research_change" notifications.
 * initData rebuilds the whole view from proxy state each time, choosing one of five layouts and
 * starting or stopping two InvokeRepeating timers. The countdown timer calls initData again once
 * the cooldown has passed. Donation clicks send requests through NetProxy, and their success
 * callbacks fill the reward labels and spawn a scaled label for each crit roll.
 */
using SELSAVIO;
using SELSAVIO.APP_VERSION;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ContentIDAttribute("alliance_research_detail")]
[RegisterAttribute(typeof(AllianceResearchDetailMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceResearchDetail : GKContent
{
	/// <summary>
	/// Donation type codes passed to the donate and buy-count requests and used to choose between
	/// the resource fields and the gold fields of nextVO.
	/// </summary>
	public const int TYPE_RES = 1;
	public const int TYPE_GOLD = 2;

	public AllianceResearchItem allianceResearchItem;

	public UILabel thisRank;
	public UILabel nextRank;

	public UILabel thisRankValue;
	public UILabel nextRankValue;

	public UIButton recommendBtn;
	public UILabel recommendDonate; // 推荐

	public UIButton researchBtn;

	public GameObject donateGo;
	public UIButton resDonateBtn;//科技赠送
	public UISprite resIcon;
	public UILabel resValue;
	public GameObject resCountGo;
	public UILabel resCount; // 科技赠送每天次数
	public UILabel resGet; // 收益
	public UILabel[] resRewards; // 获取奖励

	public UIButton goldDonateBtn;//铜币赠送
	public UILabel goldValue;
	public GameObject goldCountGo;
	public UILabel goldCount; // 铜币赠送每天次数
	public UILabel goldGet; // 收益
	public UILabel[] goldRewards; // 获取奖励

	public GameObject donateCountdownGo;
	public UILabel donateCountdownLbl; // 捐赠冷却
	public UILabel donateCountdownTime;

	public UILabel donateEffectTemp; // 摸头特效文字
	public GameObject rewardEffect;
	public UILabel rewardFund; // 联盟资金
	public UILabel rewardLoyalty; // 忠诚值
	public GameObject progressEffect;

	/// <summary>
	/// Cached in Awake from "common.crit" and written before the multiplier on each spawned crit
	/// label, as "text x rate".
	/// </summary>
	private string donateEffectText; // 摸头奖励文字

	/// <summary>
	/// currVO is the VO given to initData; nextVO is the VO for level + 1, or currVO itself when
	/// level is 0 or at the maximum.
	/// </summary>
	private GKClient.AllianceResearchVO currVO;
	private GKClient.AllianceResearchVO nextVO;

	/// <summary>
	/// Copied from allianceResearchItem.level after setData; 0 makes nextVO equal currVO and shows
	/// the current value as 0.
	/// </summary>
	private int level; // 实际的联盟科技等级，服务器没有等级为0的情况，但是玩家没有等级状态与锁定状态

	/// <summary>
	/// Sets the captions that never change, so initData only has to fill values.
	/// </summary>
	public void Awake() {
		thisRank.text = I18n.T("this.rank") + ":";
		nextRank.text = I18n.T("next.rank") + ":";
		resGet.text = I18n.T("common.reward") + ":";
		goldGet.text = I18n.T("common.reward") + ":";
		donateCountdownLbl.text = I18n.T("research.alliance.donate_countdown");
		donateEffectText = I18n.T("common.crit");
	}

	/// <summary>
	/// Nothing is changed when the proxy instance is null; otherwise every widget's visibility is
	/// set again, so repeated calls are expected.
	/// </summary>
	public void initData(GKClient.AllianceResearchVO allianceResearchVo) {
		if (AllianceResearchProxy.Instance == null)
			return;

		this.currVO = allianceResearchVo;

		// isDetail true makes the header show the description rather than the name; level must be
		// read after setData, because setData's setLevel computes it.
		allianceResearchItem.init(transform);
		allianceResearchItem.setData(transform, allianceResearchVo, true);

		level = allianceResearchItem.level;

		// Example: with MaxLevel 10 and level 10 only the current-value row is shown and the
		// donation and research controls are hidden.
		bool isMaxLvl = level >= currVO.MaxLevel;
		// 下一级数据
		if (level == 0 || isMaxLvl) {
			nextVO = currVO;
		} else {
			nextVO = AllianceResearchProxy.Instance.getResearchVO(currVO.id, level + 1);
		}

		// 显示当前等级，下一等级
		string unitType = this.unitType((int)currVO.Effect[0]);

		if(isMaxLvl) {
			thisRankValue.transform.parent.gameObject.SetActive(true);
			nextRankValue.transform.parent.gameObject.SetActive(false);

			thisRankValue.text = Utils.rankValue(unitType, currVO.Effect[1]) + unitType;
		}
		else {
			thisRankValue.transform.parent.gameObject.SetActive(true);
			nextRankValue.transform.parent.gameObject.SetActive(true);

			if(level == 0) {
				// At level 0 the current value is shown as zero with the unit, for example "0%",
				// while the next row shows the data of currVO.
				thisRankValue.text = 0 + unitType;
			} else {
				thisRankValue.text = Utils.rankValue(unitType, currVO.Effect[1]) + unitType;
			}
			nextRankValue.text = Utils.rankValue(unitType, nextVO.Effect[1]) + unitType;
		}
			
		// 推荐

		bool isShowRecommendBtn = PlayerProxy.Instance.alliancePos > 3;
		// The recommend button needs all three: not at max level, alliancePos above 3, and the
		// researchable status.
		int status = AllianceResearchProxy.Instance.getStatus(currVO.id, currVO.Type);
		recommendBtn.gameObject.SetActive(!isMaxLvl && isShowRecommendBtn &&
		                                  status == AllianceResearchProxy.STATUS_RESEARCHABLE); // 可研究状态
		if (recommendBtn.gameObject.activeSelf) {
			// The button's text offers cancel when the research is already recommended.
			recommendDonate.text = currVO.isRecommend ? I18n.T("common.cancel") : I18n.T("common.recommended");
		}

		// Every branch that hides the donation panel also stops both timers, so a timer left from
		// an earlier layout does not keep updating hidden labels.
		if (isMaxLvl) {
			// 最高等级
			donateGo.SetActive(false);
			researchBtn.gameObject.SetActive(false);

			hideDonateCountdown();
			stopUpdateDonateCount();
		} else if (status == AllianceResearchProxy.STATUS_RESEARCHING) {
			// 研究中
			donateGo.SetActive(false);
			researchBtn.gameObject.SetActive(true);

			hideDonateCountdown();
			stopUpdateDonateCount();

			// While researching the button is visible but disabled; in the completed state it is
			// enabled and leads to OnClickResearch.
			Utils.disabledButton(researchBtn);
		} else if (status == AllianceResearchProxy.STATUS_COMPLETED_CLICKING) {
			// 领取状态
			donateGo.SetActive(false);
			researchBtn.gameObject.SetActive(true);

			hideDonateCountdown();
			stopUpdateDonateCount();
			
			Utils.enabledButton(researchBtn);
		} 
		else {
			// The countdown value is compared with Settings.ServerTime as an absolute time; while
			// it lies ahead, the cooldown layout runs a one-second timer that calls initData again
			// when it expires.
			int donateCountdown = AllianceResearchProxy.Instance.getDonateCountdown();
			if (donateCountdown > Settings.ServerTime) {
				// 捐赠冷却时间
				donateGo.SetActive(false);
				researchBtn.gameObject.SetActive(false);

				showDonateCountdown();
				stopUpdateDonateCount();
			} else {
				// 捐赠状态
				donateGo.SetActive(true);
				researchBtn.gameObject.SetActive(false);

				hideDonateCountdown();
				// Refreshes the count labels every five seconds while the donation panel is shown.
				startUpdateDonateCount();

				// 资源捐赠
				int resCount = AllianceResearchProxy.Instance.getResDonateCount();
				// DonationResource holds the resource type at index 0 and the amount at index 1.
				resValue.text = nextVO.DonationResource[1].FormatWithComma();
				resIcon.spriteName = ResourceManager.Instance.GetResourceIco((ResourceConstants) nextVO.DonationResource[0]);

				// The count row is shown only for 0 <= count < DONATE_COUNT_MAX; a count of 0 is
				// drawn in the red cost colours and any other count in green.
				resCountGo.SetActive(resCount >= 0 && resCount < AllianceResearchProxy.DONATE_COUNT_MAX);
				if (resCountGo.activeSelf) {
					this.resCount.text = resCount + "/" + AllianceResearchProxy.DONATE_COUNT_MAX;
					this.resCount.color = resCount == 0 ? ColorConstants.COST_RED_COLOR_TINT : ColorConstants.COST_GREEN_COLOR_TINT;
					this.resCount.effectColor = resCount == 0 ? ColorConstants.COST_RED_COLOR_OUTLINE : ColorConstants.COST_GREEN_COLOR_OUTLINE;
				}

				// The progress points and the third field of the two RewardResource entries;
				// showDonateSuccessToaster multiplies the same fields, with entry 0 as fund and
				// entry 1 as loyalty.
				resRewards[0].text = nextVO.ScheduleResource.FormatWithComma();
				resRewards[1].text = nextVO.RewardResource[0][2].FormatWithComma();
				resRewards[2].text = nextVO.RewardResource[1][2].FormatWithComma();

				// 金币捐赠
				goldValue.text = nextVO.DonationGold.FormatWithComma();
				int goldCount = AllianceResearchProxy.Instance.getGoldDonateCount();

				goldCountGo.SetActive(goldCount >= 0 && goldCount < AllianceResearchProxy.DONATE_COUNT_MAX);
				if (goldCountGo.activeSelf) {
					this.goldCount.text = goldCount + "/" + AllianceResearchProxy.DONATE_COUNT_MAX;
					this.goldCount.color = goldCount == 0 ? ColorConstants.COST_RED_COLOR_TINT : ColorConstants.COST_GREEN_COLOR_TINT;
					this.goldCount.effectColor = goldCount == 0 ? ColorConstants.COST_RED_COLOR_OUTLINE : ColorConstants.COST_GREEN_COLOR_OUTLINE;
				}

				goldRewards[0].text = nextVO.ScheduleGold.FormatWithComma();
				goldRewards[1].text = nextVO.RewardGold[0][2].FormatWithComma();
				goldRewards[2].text = nextVO.RewardGold[1][2].FormatWithComma();
			}
		}
	}

	// 推荐/取消推荐
	public void OnClickRecommend() {
		// The button stays disabled until either callback returns; the request sends cancel or yes
		// depending on the current recommend flag.
		Utils.disabledButton(recommendBtn);

		NetProxy.Instance.AllianceResearchSetRecommend(currVO.id, currVO.isRecommend ? AllianceResearchProxy.RECOMMEND_CANCEL : AllianceResearchProxy.RECOMMEND_YES, 
		                                               () => enableButton(recommendBtn),
		                                               () => enableButton(recommendBtn));
	}

	// 研究
	public void OnClickResearch() {
		Utils.disabledButton(researchBtn);

		// On success no callback is passed, so the button's state is left to the next initData.
		int researchingLevel = nextVO.level;

		NetProxy.Instance.AllianceResearchResearching(currVO.id, researchingLevel, null, () => {
			enableButton(researchBtn);
		});
	}

	// 金币捐赠
	public void OnClickGoldDonate() {
		GKClient.BuildingVO castleVo = CityProxy.Instance.City.getCastleBuilding ();
		// Gold donation first needs the castle at the configured level; otherwise a toaster
		// reports the required level as "lev".
		if (castleVo.level < GameConfigGDS.gold_donation_castle_level) {
			Dictionary<string,object> data = new Dictionary<string, object>();
			data["lev"] = GameConfigGDS.gold_donation_castle_level;
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.research.alliance.castle_level_not_enough",data));
			return;
		}
		// Both donation clicks require the researchable status; with no count left they open the
		// buy dialog instead of donating.
		if (isCanDonate()) {
			int donateCount = AllianceResearchProxy.Instance.getGoldDonateCount();
			if (donateCount <= 0) {
				// 剩余次数为0时弹出购买窗口
				buyDonateCount(TYPE_GOLD, goldDonateBtn);
			} else {
				donateOnce(TYPE_GOLD, goldDonateBtn);
			}
		}
	}

	// 科技捐赠
	public void OnClickResDonate() {
		if (isCanDonate()) {
			int donateCount = AllianceResearchProxy.Instance.getResDonateCount();
			if (donateCount <= 0) {
				// 剩余次数为0时弹出购买窗口
				buyDonateCount(TYPE_RES, resDonateBtn);
			} else {
				donateOnce(TYPE_RES, resDonateBtn);
			}
		}
	}

	// 科技捐赠提示
	public void OnClickResInfo(){
		ToasterProxy.Instance.ShowToaster(I18n.T("toaster.research.alliance.recovery_time"));
	}

	// 铜币捐花提示
	public void OnClickGoldInfo(){
		ToasterProxy.Instance.ShowToaster(I18n.T("toaster.research.alliance.recovery_time"));
	}

	// 单位类型
	private string unitType(int effectID) {
		if (PropertyProxy.Instance.getEffectID(effectID) == PropertyConstants.TRADE_TAX_RATE) {
			return "%";
		}
		return (effectID % 10 == 0 ? "%" : string.Empty);
	}

	// 购买捐赠次数
	private void buyDonateCount(int type, UIButton button) {
		Utils.disabledButton(button);

		int price = GameConfigGDS.time_cool_down_gold;
		var data = new Dictionary<string, object>();
		data["num"] = price;
		GKAlert.ShowStyle(I18n.T("toaster.research.alliance.buy_donate", data), I18n.T("common.notice"),
			ALERT_LEVEL.NOTICE, GKAlert.ALERT_TYPE.TYPE_CONFIRM_CANCEL, price.FormatWithComma(), () => {
			NetProxy.Instance.AllianceResearchBuyCount(type, () => enableButton(button), () => enableButton(button));
		}, ResourceManager.Instance.GetResourceIco(ResourceConstants.GOLD),
			() => enableButton(button));
	}

	// 连续捐赠
	private void conitueDonateAll(int type, UIButton button) {
		AllianceResearchProxy ARProxy = AllianceResearchProxy.Instance;

		int count = type == TYPE_RES ? ARProxy.getResDonateCount() : ARProxy.getGoldDonateCount();
		int val = (type == TYPE_RES ? nextVO.DonationResource[1] : nextVO.DonationGold) * count;
		string icon = type == TYPE_RES ? resIcon.spriteName : ResourceManager.Instance.GetResourceIco(ResourceConstants.GOLD);

		var data = new Dictionary<string, object>();
		data["num"] = count;
		Utils.disabledButton(button);
		// Captured before the request, so the toaster's cap is computed from the progress before
		// this donation.
		int currPoint = getCurrentPoints();
		GKAlert.ShowStyle(I18n.T("confirm.notice.research.alliance.continue_donate", data), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 
		                  GKAlert.ALERT_TYPE.TYPE_CONFIRM_CANCEL_TEXT, val.FormatWithComma(),() => {
			// 一键捐赠
			NetProxy.Instance.AllianceResearchDonate(type, currVO.id, nextVO.level, 1, (List<int> receive) => {
				// Unity's null check is true once the view is destroyed, so a late response does
				// nothing after the window closes.
				if (this == null) {
					return;
				}
				enableButton(button);

				showDonateSuccessToaster(type, currPoint, receive);
				ARProxy.donateContinueCount(currVO.id, type);

				playDonateEffects(receive);
			}, () => enableButton(button));
		},  icon, () => {
			// 取消
			enableButton(button);
			ARProxy.donateContinueCount(currVO.id, type);
		}, I18n.T("common.cancel"));
	}

	/// <summary>
	/// Sends one donation with a final argument of 0 (conitueDonateAll sends 1), then shows the
	/// rewards and crit effects from the returned multipliers.
	/// </summary>
	private void donateOnce(int type, UIButton button) {
		AllianceResearchProxy ARProxy = AllianceResearchProxy.Instance;

		Utils.disabledButton(button);
		int currPoint = getCurrentPoints();
		NetProxy.Instance.AllianceResearchDonate(type, currVO.id, nextVO.level, 0, (List<int> receive) => {
			if (this == null) {
				return;
			}
			enableButton(button);

			showDonateSuccessToaster(type, currPoint, receive);
			ARProxy.donateContinueCount(currVO.id, type);

			playDonateEffects(receive);

		}, () => enableButton(button));
	}

	// 捐赠倒数时间
	protected void updateDonateCountdownTime() {
		int donateCountdown = AllianceResearchProxy.Instance.getDonateCountdown();
		int lefttime = Math.Max(donateCountdown - Settings.ServerTime, 0);
		this.donateCountdownTime.text = Formatter.FormatTime(lefttime);

		if (donateCountdown <= Settings.ServerTime) {
			CancelInvoke("updateDonateCountdownTime");
			initData(currVO);
		}
	}

	// 捐赠剩余次数
	protected void updateDonateCount() {
		if (resCountGo.activeSelf) {
			int resCount = AllianceResearchProxy.Instance.getResDonateCount();
			this.resCount.text = resCount + "/" + AllianceResearchProxy.DONATE_COUNT_MAX;
		}
		if (goldCountGo.activeSelf) {
			int goldCount = AllianceResearchProxy.Instance.getGoldDonateCount();
			this.goldCount.text = goldCount + "/" + AllianceResearchProxy.DONATE_COUNT_MAX;
		}
	}

	/// <summary>
	/// Stops the countdown and count timers so they do not fire on a destroyed view.
	/// </summary>
	public void OnDestroy() {
		CancelInvoke();
	}

	/// <summary>
	/// Guards the network callbacks, which may return after the view is destroyed.
	/// </summary>
	private void enableButton(UIButton button) {
		if (this != null) {
			Utils.enabledButton(button);
		}
	}

	private void hideDonateCountdown() {
		if (IsInvoking("updateDonateCountdownTime")) {
			CancelInvoke("updateDonateCountdownTime");
		}
		donateCountdownGo.gameObject.SetActive (false);
	}

	private void showDonateCountdown() {
		donateCountdownGo.gameObject.SetActive (true);
		if (!IsInvoking ("updateDonateCountdownTime")) {
			InvokeRepeating ("updateDonateCountdownTime", 0.0f, 1.0f);
		}
	}

	private void startUpdateDonateCount() {
		if (!IsInvoking("updateDonateCount")) {
			InvokeRepeating("updateDonateCount", 0.0f, 5.0f);
		}
	}
	
	private void stopUpdateDonateCount() {
		if (IsInvoking("updateDonateCount")) {
			CancelInvoke("updateDonateCount");
		}
	}

	/// <summary>
	/// totalRate is the sum of the crit multipliers. Example: receive [1, 2] gives 3, so
	/// ScheduleResource 100 gives 300 points; with currPoint 900 and an upper limit of 1000 that is
	/// capped to 100. Fund and loyalty are the reward fields times 3.
	/// </summary>
	private void showDonateSuccessToaster(int type, int currPoint, List<int> receive) {
		int totalRate = 0;//横幅暴击
		foreach (int rate in receive) {
			totalRate += rate;
		}

		Dictionary<string,object> data = new Dictionary<string, object>();

		// 当前进度为满级时不增加科技捐赠度
		if (type == TYPE_RES) {
			int donate = nextVO.ScheduleResource * totalRate;
			if (currPoint + donate > nextVO.ScheduleUpperLimit) {
				donate = nextVO.ScheduleUpperLimit - currPoint;
			}
			data["donate"] = donate;
			data["fund"] = nextVO.RewardResource[0][2] * totalRate;
			data["loyalty"] = nextVO.RewardResource[1][2] * totalRate;
		} else if (type == TYPE_GOLD) {
			int donate = nextVO.ScheduleGold * totalRate;
			if (currPoint + donate > nextVO.ScheduleUpperLimit) {
				donate = nextVO.ScheduleUpperLimit - currPoint;
			}
			data["donate"] = donate;
			data["fund"] = nextVO.RewardGold[0][2] * totalRate;
			data["loyalty"] = nextVO.RewardGold[1][2] * totalRate;
		}

		rewardEffect.SetActive(true);
		rewardFund.text = "[66FF71]+" + data["fund"];
		rewardLoyalty.text = "[66FF71]+" + data["loyalty"];

		rewardEffect.GetComponent<TweenAlpha>().PlayForward();
		rewardEffect.GetComponent<TweenPosition>().PlayForward();

		progressEffect.SetActive(true);
		progressEffect.GetComponent<UILabel>().text = "[66FF71]+" + data["donate"];
		Vector3 pos = progressEffect.transform.position;
		// The progress label is moved horizontally onto the slider thumb, then the tween's from
		// and to get that local x while keeping their y and z, so it rises from the thumb.
		pos.x = allianceResearchItem.donatingProgress.thumb.position.x;
		progressEffect.transform.position = pos;
		progressEffect.GetComponent<TweenAlpha>().PlayForward();
		TweenPosition prevPos = progressEffect.GetComponent<TweenPosition>();
		prevPos.from = new Vector3(progressEffect.transform.localPosition.x, prevPos.from.y, prevPos.from.z);
		prevPos.to = new Vector3(progressEffect.transform.localPosition.x, prevPos.to.y, prevPos.to.z);
		progressEffect.GetComponent<TweenPosition>().PlayForward();
	}

	/// <summary>
	/// True only for the researchable status; the donation clicks do nothing otherwise.
	/// </summary>
	private bool isCanDonate() {
		int status = AllianceResearchProxy.Instance.getStatus(currVO.id, currVO.Type);
		return status == AllianceResearchProxy.STATUS_RESEARCHABLE;
	}

	// DonateEffect消失的时候自动销毁
	public void OnDonateEffectFinished(GameObject go) {
		// Destroys whatever object is passed in.
		Destroy(go);
	}

	// RewardEffect消失
	public void OnRewardEffectFinished() {
		TweenAlpha rewardAlpha = rewardEffect.GetComponent<TweenAlpha>();
		rewardAlpha.ResetToBeginning();

		TweenPosition rewardPosition = rewardEffect.GetComponent<TweenPosition>();
		rewardPosition.ResetToBeginning();
		rewardEffect.SetActive(false);

		var progressAlpha = progressEffect.GetComponent<TweenAlpha>();
		progressAlpha.ResetToBeginning();

		var progressPosition = progressEffect.GetComponent<TweenPosition>();
		progressPosition.ResetToBeginning();
		progressEffect.SetActive(false);
	}

	/// <summary>
	/// Only multipliers above 1 get a label, and index counts only those, so [1, 3, 1, 2] shows x3
	/// at once and x2 after 0.3 seconds.
	/// </summary>
	private void playDonateEffects(List<int> receive) {
		int index = 0;
		foreach (int rate in receive) {
			if (rate > 1) {
				StartCoroutine(addDonateEffect(index++, rate));
			}
		}
	}

	/// <summary>
	/// Waits index × 0.3 seconds, then clones the template at its position; the target scale is 1.5
	/// for rate 2, 2.0 for rates 3 to 5 and 2.5 from 6 upward.
	/// </summary>
	IEnumerator addDonateEffect(int index, int rate) {
		yield return new WaitForSeconds(index * 0.3f);
		UILabel effect = Instantiate(donateEffectTemp);
		effect.text = donateEffectText + " x " + rate;
		effect.transform.parent = donateEffectTemp.transform.parent;
		effect.transform.localPosition = donateEffectTemp.transform.localPosition;

		float to = 1;
		if (rate < 3) {
			to = 1.5f;
		} else if (rate < 6) {
			to = 2.0f;
		} else {
			to = 2.5f;
		}

		TweenScale ts = effect.transform.gameObject.GetComponent<TweenScale>();
		// For the Arabic version the x scale is negated on both ends of the tween, so the label
		// stays mirrored while it grows.
		if (AppVersion.IS_ARABIC_VERSION) {
			// 阿拉伯需特别处理x反转动画
			var from = ts.from;
			if (from.x > 0) {
				ts.from = new Vector3(-from.x, from.y, from.z);
			}
			ts.to = new Vector3(-to, to, 1);
		} else {
			ts.to = new Vector3(to, to, 1);
		}
		effect.gameObject.SetActive(true);
	}

	// 获取当前经验
	private int getCurrentPoints() {
		// Caps progress at the next level's limit, for example 1,200 against 1,000 gives 1,000.
		return Math.Min(AllianceResearchProxy.Instance.getCurrentSchedule(currVO.id, currVO.Type),
			AllianceResearchProxy.Instance.getScheduleUpperLimit(currVO.id, nextVO.level));
	}
}

/// <summary>
/// Connects the detail view to the notifications; it keeps the VO so a refresh rebuilds the same
/// research.
/// </summary>
public class AllianceResearchDetailMediator : GKContentMediator
{
	new public const string NAME = "AllianceResearchDetailMediator";

	private GKClient.AllianceResearchVO allianceResearchVO;

	public AllianceResearchDetailMediator (object viewComponent) : base(NAME, viewComponent)
	{
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
	}
	
	public override void OnRemove ()
	{
		base.OnRemove ();
	}
	
	public AllianceResearchDetail Detail
	{
		get {
			return ViewComponent as AllianceResearchDetail;
		}
	}

	protected override void OnCreate (object data)
	{
		this.allianceResearchVO = (GKClient.AllianceResearchVO)data;
		SetTitle(AllianceResearchProxy.Instance.getResearchName(allianceResearchVO.id));
		Detail.initData ((GKClient.AllianceResearchVO)data);
	}
	
	public override IDictionary<string,Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> {
			{"finishworker", UpdateDetail},
			{"alliance_research_change", UpdateDetail},
		};
	}
	
	private void UpdateDetail(INotification obj)
	{
		// Detail is null when the view component is not an AllianceResearchDetail, and Unity's
		// null check is also true after the view is destroyed.
		if (Detail == null) return;

		Detail.initData(allianceResearchVO);
	}
}
