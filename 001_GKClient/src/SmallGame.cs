/*
 * Runs a monster-attack mini game screen. InitData stores the monster's config record and the cave
 * info cached in SmallGameProxy, loads the monster avatar, and then lays out the sword count,
 * attack cost, HP bar, the panels for the current mode and the chest grids. Attack, mode-switch,
 * chest and claim actions call SmallGameProxy with success and error callbacks. These callbacks
 * re-enable buttons, fly reward icons into a recent-rewards list and broadcast an
 * "update_cave_monster_info" notification. A one-second repeating timer drives the free-attack
 * countdown. The walk-in animation plays only after an action has armed isPlayWalkAnimation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using SELSAVIO.APP_VERSION;

[RegisterAttribute(typeof(SmallGameMediator))]
[ContentID("small_game_content")]
[RequireComponent(typeof(__RegisterMediator))]
public class SmallGame : GKContent
{
	#region Const

	/// <summary>
	/// Seconds between successive reward icons starting their flight. With three rewards the delays
	/// are 0.30, 0.15 and 0 seconds, because AddSmallGameItemtoListview receives a reversed index.
	/// </summary>
	private const float CLAIM_REWARD_SPACE = 0.15f;

	#endregion

	#region Inspector fields

	/// <summary>
	/// 当前持有剑数
	/// </summary>
	public UILabel lblHave;
	/// <summary>
	/// 下次免费攻击
	/// </summary>
	public UILabel lblTime;
	/// <summary>
	/// Countdown text for the next free attack. It is shown and hidden together with lblTime.
	/// </summary>
	public UILabel lblTimeValue;
	/// <summary>
	/// 持有剑数
	/// </summary>
	public UILabel lblSwordCount;
	/// <summary>
	/// 切换战斗模式
	/// </summary>
	public UIButton btnMaxAttack;
	public UILabel lblMaxAttack;
	/// <summary>
	/// 攻击按钮
	/// </summary>
	public UILabel lblCost;
	/// <summary>
	/// Shows the result of consume(). Its width drives the layout in setAttackButton.
	/// </summary>
	public UILabel lblCostVale;
	public UILabel lblRewards;
	public UISlider progressBar;
	/// <summary>
	/// 怪物剩余血量百分比
	/// </summary>
	public UILabel lblPercent;
	public UILabel lblFreeAttack;
	/// <summary>
	/// Recent-rewards list. Its rows come from SmallGameItemList through GetItems and GetTotal.
	/// </summary>
	public GKListView listView;

	/// <summary>
	/// Prototype cell, cloned when listView has no reusable item of its Type.
	/// </summary>
	public SmallGameChest tempItem;
	public GameObject advanceModeBG;
	public GameObject contentGroup;

	/// <summary>
	/// Disabled while an attack request runs. It is re-enabled on error, or after the delayed
	/// notification in SendNotificationAfterClaim.
	/// </summary>
	public UIButton btnAttackMask;
	public TweenAlpha tweenAlphaBG;
	public TweenAlpha tweenAlphaBGAni;
	public TweenScale tweenScaleBGAni;
	public TweenPosition tweenPositionBGAni;
	public TweenAlpha tweenAlphaMonster;

	public GameObject goAdvanceRewards;
	public UILabel lblAdvanceTitle;
	public UILabel lblAdvanceAccept;
	/// <summary>
	/// Indexed by slot. A reward's slot_id equals the array index plus 1, and 0 means the chest has
	/// not been opened.
	/// </summary>
	public SmallGameChest[] advanceSmallGameChests;

	public GameObject goNormalRewards;
	public UILabel lblNormalTitle;
	public UILabel lblNormalTip;
	public UILabel lblNormalAccept;
	public SmallGameChest[] normalSmallGameChests;

	/// <summary>
	/// World-space destination of the flying reward icons.
	/// </summary>
	public Transform collectTarget;

	/// <summary>
	/// Passed to ShowCustomIndicator for mode-switch and monster-info requests. _indicator is the
	/// trigger for the indicator shown while the avatar loads.
	/// </summary>
	public GameObject indicator;

	public GameObject attackEffect;
	/// <summary>
	/// 菊花廉
	/// </summary>
	public GameObject _indicator;
	#endregion

	#region Private && protected fields

	/// <summary>
	/// Consumed once by playWalkAnimation. Mode switches and claims arm it, and their error or
	/// cancel paths disarm it.
	/// </summary>
	private bool isPlayWalkAnimation;
	private Monster monsterAvatar;
	private UIPanel contentPanel;
	/// <summary>
	/// Starting render queue last applied to the avatar's children. It is reset to 0 for a new
	/// avatar so that LateUpdate applies the depth again.
	/// </summary>
	private int monsterRenderQueue;
	private CaveMonsterInfo info;
	private MonsterGameGDS gds;

	private UISprite[] attackEffectSprites;
	/// <summary>
	/// Base positions of the effect sprites, so the random jitter in playMonsterAttack never
	/// accumulates.
	/// </summary>
	private Vector3[] attackEffectSpritesPos;

	/// <summary>
	/// Starts at -1 so the first InitMonster always loads an avatar.
	/// </summary>
	private int preMonsterType = -1;

	/// <summary>
	/// Newest entry first, capped at 8 entries by AddSmallGameItemtoListview.
	/// </summary>
	private List<SmallGameItem> SmallGameItemList = new List<SmallGameItem>();

	#endregion

	#region Public methods

	/// <summary>
	/// Runs once. It sets the fixed labels, hooks the list callbacks, caches the panel and the base
	/// positions of the effect sprites, and resets both chest grids to closed.
	/// </summary>
	public void Awake()
	{
		lblHave.text = I18n.T("common.youown");
		lblCost.text = I18n.T("smallgame.attack_cost");
		lblRewards.text = I18n.T("common.findcavereward");
		lblFreeAttack.text = I18n.T("smallgame.freeattack.tips");
		lblTime.text = I18n.T("smallgame.next_free_attack_time") + ":";

		//初始化回调
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;

		//cache panel
		contentPanel = contentGroup.GetComponent<UIPanel>();

		// Flips the percent label on the x axis in the Arabic build, matching the mirrored avatar
		// scale in InitMonster.
		if (AppVersion.IS_ARABIC_VERSION) {
			lblPercent.transform.localScale = new Vector3(-1, 1, 1);
		}

		attackEffectSprites = attackEffect.GetComponentsInChildren<UISprite>();
		int spriteCount = attackEffectSprites.Length;
		attackEffectSpritesPos = new Vector3[spriteCount];
		for (int i = 0; i < spriteCount; i++) {
			attackEffectSpritesPos[i] = attackEffectSprites[i].transform.localPosition;
		}

		initRewards();
	}

	/// <summary>
	/// Can be called again on each refresh. info must be assigned before setPercent, setMode and
	/// setRewards, because they all read it.
	/// </summary>
	public void InitData (MonsterGameGDS gds)
	{
		this.gds = gds;
		info = SmallGameProxy.Instance.CaveInfo;

		lblFreeAttack.gameObject.SetActive(false);

		InitIndiacator();

		InitMonster();

		setSwordCount();
		setMaxAttackButton();
		setAttackButton();
		setPercent();
		setMode();
		setRewards();

		// The guard stops repeated InitData calls from stacking countdown timers. The timer
		// cancels itself, and a later InitData restarts it.
		if (!IsInvoking("UpdateCostSwordCount")) {
			InvokeRepeating("UpdateCostSwordCount", 0, 1);
		}
	}

	protected void InitMonster ()
	{
		// The avatar is reloaded only when the monster type changes. preMonsterType is updated
		// inside the load callback.
		if (preMonsterType != gds.monster_type) {
			int avatarType = SmallGameProxy.Instance.getMonsterAvatar(gds.monster_type);
			// The key includes the avatar type so that the later HideIndicator matches this
			// ShowIndicator.
			string mutexKey = "game_monster_level_" + avatarType;
			NetIndicatorManager.Instance.ShowIndicator(mutexKey, new NetIndicatorVO() {
				trigger = _indicator,
				POS = INDICATOR_POS.CUSTOM,
				Mask = false,
			});
			// The load callback replaces any previous avatar. It parents the new one under
			// tweenAlphaMonster so the monster fade applies to it, and uses the UI layer, a -90
			// degree x rotation, position (550,-390) and scale 1.5, mirrored on x in the Arabic
			// build.
			MonsterProxy.Instance.loadAvatarAnimator(avatarType, this, null, (GameObject obj) => {
				NetIndicatorManager.Instance.HideIndicator(mutexKey);
				if (obj != null) {
					if (monsterAvatar != null) {
						DestroyImmediate(monsterAvatar.gameObject);
					}
					obj = Instantiate(obj) as GameObject;
					obj.transform.parent = tweenAlphaMonster.transform;
					obj.layer = LayerMask.NameToLayer("UI");
					obj.transform.localRotation = Quaternion.Euler(-90, 0, 0);
					obj.transform.localPosition = new Vector3(550, -390, 0);
					if (AppVersion.IS_ARABIC_VERSION) {
						obj.transform.localScale = new Vector3(-1.5f, 1.5f, 1.5f);
					} else {
						obj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					}
					// Kept inactive until ShowMonsterAvatar, which is also invoked 1.85 s into the
					// walk-in.
					obj.SetActive(false);
					monsterAvatar = obj.GetComponent<Monster>();
					monsterRenderQueue = 0;
					ShowMonsterAvatar();
				}

				// Recorded even when obj is null, so a failed load is not requested again until
				// the monster type changes.
				preMonsterType = gds.monster_type;
			});
		}
	}

	private void InitIndiacator ()
	{
		// Hides the first Indicator found among the children, if it is active.
		Indicator indicator = gameObject.GetComponentInChildren<Indicator>();
		if (indicator != null && indicator.gameObject.activeSelf) {
			indicator.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Keeps the 3D avatar drawing just above the content panel. Each direct child of the avatar
	/// gets a DepthAdjust with renderQueue set to the panel's starting queue plus one, for example
	/// 3000 becomes 3001. The work is redone only when that queue changes.
	/// </summary>
	public void LateUpdate ()
	{
		if (monsterAvatar == null) {
			return;
		}

		int startingRenderQueue = contentPanel.startingRenderQueue;
		if (monsterRenderQueue != startingRenderQueue) {
			int childCount = monsterAvatar.transform.childCount;

			for (int i = 0; i < childCount; i++) {
				Transform child = monsterAvatar.transform.GetChild(i);
				DepthAdjust adjust = child.GetComponent<DepthAdjust>();
				if (adjust == null) {
					child.gameObject.layer = LayerMask.NameToLayer("UI");
					adjust = child.gameObject.AddComponent<DepthAdjust>();
					adjust.setorder = true;
				}

				adjust.renderQueue = startingRenderQueue + 1;
			}

			monsterRenderQueue = startingRenderQueue;
		}
	}
	#endregion

	#region Private && protected methods

	/// <summary>
	/// Ticks once a second. When the attack is free it hides the countdown, shows the free label
	/// once and stops ticking. Otherwise it shows the seconds left until the next day; at one
	/// second or less it stops and refetches monster info after 1.2 s.
	/// </summary>
	protected void UpdateCostSwordCount ()
	{
		if (SmallGameProxy.Instance.isFree()) {
			if (lblTime.gameObject.activeSelf) {
				lblTime.gameObject.SetActive(false);
				lblTimeValue.gameObject.SetActive(false);
			}

			if (!lblFreeAttack.gameObject.activeSelf) {
				lblFreeAttack.gameObject.SetActive(true);
				// The fade waits 2 s when the background tween is enabled, so it plays after the
				// walk-in.
				Invoke("playFreeAnimation", tweenAlphaBG.enabled ? 2 : 0);
			}

			CancelInvoke("UpdateCostSwordCount");
		} else {
			if (!lblTime.gameObject.activeSelf) {
				lblTime.gameObject.SetActive(true);
				lblTimeValue.gameObject.SetActive(true);
			}
			if (lblFreeAttack.gameObject.activeSelf) {
				lblFreeAttack.gameObject.SetActive(false);
			}
			int nextDaySeconds = Utils.getToNextDaySeconds();
			lblTimeValue.text = Formatter.FormatTime(nextDaySeconds, false);
			if (nextDaySeconds <= 1) {
				CancelInvoke("UpdateCostSwordCount");
				Invoke("delayGetMonsterInfo", 1.2f);
			}
		}
	}

	/// <summary>
	/// Reuses a pooled cell when one exists and binds it from SmallGameItemList[index]. Row 0 is
	/// the newest reward.
	/// </summary>
	public IListItem GetItems (GKListView listView, int index)
	{
		ViewListItem item = (ViewListItem)listView.DequeueReusableItem(tempItem.Type);
		if (item == null) {
			item = listView.CreateNewItem(tempItem);
		}

		SmallGameChest smallGameChest = (SmallGameChest) item;
		SmallGameItem smallGameItem = SmallGameItemList[index];
		smallGameChest.setData(index, smallGameItem.itemID, smallGameItem.number, smallGameItem.mode, smallGameItem.isOpen, smallGameItem.isCollected);

		return item;
	}

	public int GetTotal (GKListView listView)
	{
		return SmallGameItemList.Count;
	}

	public void showWalkAnimation ()
	{
		isPlayWalkAnimation = true;
	}

	/// <summary>
	/// 切换战斗模式button
	/// </summary>
	public void OnSwichMaxAttackMode ()
	{
		// Re-enabled by the callbacks in SwitchMode.
		Utils.disabledButton(btnMaxAttack);
		// Switching is allowed when leaving advance mode or when advance mode has been activated.
		// Otherwise the payment prompt opens.
		if (SmallGameProxy.Instance.isAdvanceMode()) {
			SwitchMode();
		} else if (SmallGameProxy.Instance.isAdvanceModeActived()) {
			SwitchMode();
		} else {
			showPaymentDialog();
		}
	}

	/// <summary>
	/// Ons the switch attack mode.
	/// </summary>
	public void OnSwitchAttackMode ()
	{
		// consume() returns 0 while the attack is free, so a free attack always passes this check.
		if (SmallGameProxy.Instance.swords >= consume()) {
			// 攻击
			OnAttackMonster();
		} else {
			// 跳转到剑数购买弹窗
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.smallgame.noenergy"), "common_tanhao", 0f);
			OnOpenBuySword ();
		}
	}

	/// <summary>
	/// 打开购买剑数弹窗
	/// </summary>
	public void OnOpenBuySword ()
	{
		// The buy window opens after a 0.1 s delay.
		Invoke("delayShowBuySword", 0.1f);
	}

	private void delayGetMonsterInfo ()
	{
		GetMonsterInfo();
	}

	protected void delayShowBuySword ()
	{
		QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getAddSwordItemData()); // 添加剑数道具实现统一放在ItemProxy处理
	}

	/// <summary>
	/// 攻击
	/// </summary>
	public void OnAttackMonster ()
	{
		// The attack animation starts right away, without waiting for the server. Rewards fly in
		// when the reply arrives. The this != null checks use Unity's destroyed-object comparison
		// to skip replies that arrive after the screen is gone.
		Utils.disabledButton(btnAttackMask);

		SmallGameProxy.Instance.Attack(gds.monster_type, delegate(Dictionary<string, int> receive) {
			if (this != null && receive != null) {
				addRewardtoListView(receive, false);
			}
		}, delegate(SELSAVIO.Net.ServerPacket.Error error) {
			if (this != null) {
				Utils.enabledButton(btnAttackMask);
			}
		});

		playMonsterAttack();
	}

	/// <summary>
	/// 领取奖励
	/// </summary>
	public void OnClaimReward ()
	{
		// Picks the accept button and chest group for the current mode. The first Claim callback
		// arms the walk-in. On success, the list replaces the chests and the rewards fly in. On
		// error, the button is re-enabled and the walk-in is disarmed.
		UIButton accept = null;
		GameObject rewardsGroup = null;
		if (SmallGameProxy.Instance.isAdvanceMode()) {
			accept = lblAdvanceAccept.transform.parent.GetComponent<UIButton>();
			rewardsGroup = goAdvanceRewards;
		} else {
			accept = lblNormalAccept.transform.parent.GetComponent<UIButton>();
			rewardsGroup = goNormalRewards;
		}

		Utils.disabledButton(accept);

		SmallGameProxy.Instance.Claim(gds.monster_type, delegate() {
			isPlayWalkAnimation = true;
		}, delegate(Dictionary<string, int> receive) {
			if (this != null && receive != null) {
				rewardsGroup.SetActive(false);
				listView.transform.parent.gameObject.SetActive(true);
				btnMaxAttack.gameObject.SetActive(false);
				addRewardtoListView(receive, true);
			}
		}, delegate(SELSAVIO.Net.ServerPacket.Error error) {
			if (this != null) {
				Utils.enabledButton(accept);
				isPlayWalkAnimation = false;
			}
		});
	}

	/// <summary>
	/// 点击宝箱
	/// </summary>
	public void ClickSmallGameChest (int index)
	{
		// Clicks are ignored once claiming is possible. The first unopened reward, or in normal
		// mode the first reward, is assigned to the clicked slot locally before the request is
		// sent. A notification is sent straight away, so the view shows that state. The error path
		// restores slot_id and can_claim and notifies again.
		if (SmallGameProxy.Instance.isCanClaim()) {
			return;
		}

		Dictionary<string, int> reward = null;
		SmallGameChest chest = null;
		if (SmallGameProxy.Instance.isAdvanceMode()) {
			reward = info.api.rewards.Find(r => r["slot_id"] == 0);
			chest = advanceSmallGameChests[index];
		} else {
			reward = info.api.rewards[0];
			chest = normalSmallGameChests[index];
		}
		chest.disableButton();
		reward["slot_id"] = index + 1;
		if (reward["item_id"] > 0) {
			chest.playAnimation();
		}

		if (SmallGameProxy.Instance.isAdvanceMode()) {
			// In advance mode, only a reward with item_id -1 ends picking. In normal mode, a
			// single pick ends it.
			if (reward["item_id"] == -1) {
				info.api.can_claim = 1;
			}
		} else {
			info.api.can_claim = 1;
		}

		SmallGameProxy.Instance.OpenChest(reward["no"], index + 1, gds.monster_type, () => {
			if (chest != null) {
				chest.enableButton();
			}
		}, (SELSAVIO.Net.ServerPacket.Error receive) => {
			if (chest != null) {
				chest.enableButton();
				reward["slot_id"] = 0;

				if (SmallGameProxy.Instance.isAdvanceMode()) {
					if (reward["item_id"] == -1) {
						info.api.can_claim = 0;
					}
				} else {
					info.api.can_claim = 0;
				}
				SendUpdateMonsterInofNotification();
			}

			GKAlert.Show(receive.error_msg, string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
		});

		SendUpdateMonsterInofNotification();
	}

	/// <summary>
	/// 规则
	/// </summary>
	public void OnClickHelp ()
	{
	}
	#endregion

	#region Utils methods

	/// <summary>
	/// 切换战斗模式
	/// </summary>
	private void SwitchMode ()
	{
		// Asks for confirmation before switching. Confirming arms the walk-in and requests mode 0
		// when currently in advance mode, otherwise mode 1. Cancelling re-enables the button and
		// disarms the walk-in.
		GKAlert.Show(I18n.T("alert.notice.smallgame.switchmode"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 6, I18n.T("common.confirm"), delegate() {
			isPlayWalkAnimation = true;
			ShowDialogIndicator();
			SmallGameProxy.Instance.SwitchMode(SmallGameProxy.Instance.isAdvanceMode() ? 0 : 1, gds.monster_type, delegate() {
				HIdeDialogIndicator();
				if (this == null) {
					return;
				}

				Utils.enabledButton(btnMaxAttack);
			}, delegate(SELSAVIO.Net.ServerPacket.Error receive) {
				HIdeDialogIndicator();
				if (this == null) {
					return;
				}

				isPlayWalkAnimation = false;
				Utils.enabledButton(btnMaxAttack);
				// This one error number routes to the payment prompt. Any other error shows its
				// server message.
				if (receive.error_no == 35013) {
					// 未开通
					showPaymentDialog();
				} else {
					GKAlert.Show(receive.error_msg, string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
				}
			});
		}, delegate() {
			HIdeDialogIndicator();
			if (this == null) {
				return;
			}

			Utils.enabledButton(btnMaxAttack);
			isPlayWalkAnimation = false;
		}, I18n.T("common.cancel"), NGUIText.Alignment.Center);
	}

	private void showPaymentDialog ()
	{
		// Confirming closes this window by its id and then opens the payment view.
		GKAlert.Show(I18n.T("alert.notice.smallgame.maxattack"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2, I18n.T("common.confirm"), delegate() {
			GKFrameManager.Instance.Hide(window.id);
			Utils.ShowPaymentView(IAPViewTypeConstants.ANY, 0);
		}, null, string.Empty, NGUIText.Alignment.Center);
	}

	/// <summary>
	/// 获取怪物信息（从本地获取）
	/// </summary>
	public void GetMonsterInfo (MonsterGameGDS mgGDS = null)
	{
		// Falls back to the current gds. The indicator show and hide methods are passed as the
		// request callbacks.
		MonsterGameGDS _gds = mgGDS;
		if (mgGDS == null) {
			_gds = gds;
		}

		SmallGameProxy.Instance.GetMonsterInfo(_gds.monster_type, ShowDialogIndicator, HIdeDialogIndicator);
	}

	/// <summary>
	/// 设置剑数
	/// </summary>
	public void setSwordCount ()
	{
		// Lays out left to right from the button's x. lblHave starts 22 px to the right, the icon
		// follows 18 px after the label, and the count follows 18 px after the icon; half-widths
		// are used because the elements are centred. The button width is the sum of the widths
		// plus 116. For example, 100 + 40 + 60 gives 316, with the collider centre at 158.
		Transform parent = lblSwordCount.transform.parent;

		//设置剑数
		lblSwordCount.text = SmallGameProxy.Instance.swords.FormatWithComma();

		//设置坐标
		Transform button = parent.Find("button");
		Vector3 position = lblHave.transform.localPosition;
		position.x = button.localPosition.x + 22 + lblHave.width * 0.5f;
		lblHave.transform.localPosition = position;

		Transform ico = parent.Find("ico");
		position = ico.localPosition;
		position.x = lblHave.transform.localPosition.x + lblHave.width * 0.5f + 18;
		ico.localPosition = position;

		position = lblSwordCount.transform.localPosition;
		position.x = ico.localPosition.x + ico.GetComponent<UISprite>().width + 18 + lblSwordCount.width * 0.5f;
		lblSwordCount.transform.localPosition = position;

		//设置宽度
		int width = lblHave.width + lblSwordCount.width + ico.GetComponent<UISprite>().width + 116;
		button.GetComponent<UISprite>().width = width;
		BoxCollider collider = button.GetComponent<BoxCollider>();
		Vector3 size = collider.size;
		size.x = width;
		collider.size = size;
		Vector3 center = collider.center;
		// The centre is half the width, so the collider extends rightward from the button's pivot.
		center.x = size.x * 0.5f;
		collider.center = center;
	}

	private void setMaxAttackButton ()
	{
		if (SmallGameProxy.Instance.isAdvanceMode()) {
			lblMaxAttack.text = I18n.T("common.back_primarymode");
			btnMaxAttack.GetComponent<UIButton>().normalSprite = "greenbtn"; // 绿
		} else {
			lblMaxAttack.text = I18n.T("common.maxattack");
			btnMaxAttack.GetComponent<UIButton>().normalSprite = "yellowbtn"; // 黄
		}
	}

	/// <summary>
	/// 设置消耗的剑数
	/// </summary>
	private void setAttackButton ()
	{
		// Mirrors setSwordCount right to left. The value sits 25 px left of the button, the icon
		// 18 px further left and the caption 18 px beyond that. The width is the sum of the widths
		// plus 116, and the collider is left unchanged.
		lblCostVale.text = consume().FormatWithComma();

		Transform parent = lblCostVale.transform.parent;

		//设置坐标
		Transform button = parent.Find("button");
		Vector3 position = lblCostVale.transform.localPosition;
		position.x = button.localPosition.x - 25 - lblCostVale.width * 0.5f;
		lblCostVale.transform.localPosition = position;

		Transform ico = parent.Find("Sprite");
		position = ico.localPosition;
		position.x = lblCostVale.transform.localPosition.x - lblCostVale.width * 0.5f - 18;
		ico.localPosition = position;

		position = lblCost.transform.localPosition;
		position.x = ico.localPosition.x - ico.GetComponent<UISprite>().width - 18 - lblCost.width * 0.5f;
		lblCost.transform.localPosition = position;

		//设置宽度
		int width = lblCostVale.width + ico.GetComponent<UISprite>().width + lblCost.width + 116;
		button.GetComponent<UISprite>().width = width;
	}

	/// <summary>
	/// 设置Mode
	/// </summary>
	private void setMode ()
	{
		// Chooses one of three states: attacking with the reward list shown, picking advance
		// chests, or picking normal chests.
		advanceModeBG.SetActive(SmallGameProxy.Instance.isAdvanceMode());
		if (isCanAttackMonster()) {
			playWalkAnimation();
			goAdvanceRewards.SetActive(false);
			goNormalRewards.SetActive(false);
			listView.transform.parent.gameObject.SetActive(true);
			btnMaxAttack.gameObject.SetActive(true);
		} else if (SmallGameProxy.Instance.isAdvanceMode()) {
			contentGroup.SetActive(false);
			goAdvanceRewards.SetActive(true);
			goNormalRewards.SetActive(false);
			lblAdvanceTitle.text = I18n.T("smallgame.advancemode.selectchest.title");
			lblAdvanceAccept.text = I18n.T("common.claim");
			// The button width is the label width plus 40, with a minimum of 256. For example, a
			// label of 180 gives 256 and a label of 240 gives 280.
			int width = lblAdvanceAccept.width + 40;
			if (width < 256) {
				width = 256;
			}
			lblAdvanceAccept.transform.parent.GetComponent<UISprite>().width = width;
			lblAdvanceAccept.transform.parent.gameObject.SetActive(SmallGameProxy.Instance.isCanClaim());
			listView.transform.parent.gameObject.SetActive(false);
		} else {
			contentGroup.SetActive(false);
			goAdvanceRewards.SetActive(false);
			goNormalRewards.SetActive(true);
			lblNormalTitle.text = I18n.T("smallgame.primarymode.selectchest.title");
			lblNormalTip.text = I18n.T("smallgame.primarymode.selectchest.tip");
			lblNormalAccept.text = I18n.T("common.claim");
			int width = lblNormalAccept.width + 40;
			if (width < 256) {
				width = 256;
			}
			lblNormalAccept.transform.parent.GetComponent<UISprite>().width = width;
			lblNormalAccept.transform.parent.gameObject.SetActive(SmallGameProxy.Instance.isCanClaim());
			listView.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 设置百分比及血量条
	/// </summary>
	private void setPercent ()
	{
		// hpPercent is a fraction, so 0.35 shows as "35%".
		progressBar.value = info.hpPercent;
		lblPercent.text = (info.hpPercent * 100) + "%";
	}

	private void setPrimaryRewards ()
	{
	}

	/// <summary>
	/// The second argument of initData is the mode value: 0 for the normal chests and 1 for the
	/// advance chests.
	/// </summary>
	private void initRewards ()
	{
		initNormalRewards();
		initAdvanceRewards();
	}

	private void initNormalRewards ()
	{
		int index = 0;
		foreach (SmallGameChest chest in normalSmallGameChests) {
			chest.initData(index++, 0);
		}
	}

	private void initAdvanceRewards ()
	{
		int index = 0;
		foreach (SmallGameChest chest in advanceSmallGameChests) {
			chest.initData(index++, 1);
		}
	}

	/// <summary>
	/// Acts only on the chest screen. Opened rewards go to slot_id minus 1 and are shown collected.
	/// Unopened rewards fill the next free index; they are revealed uncollected when claiming is
	/// possible and reset to closed otherwise.
	/// </summary>
	private void setRewards ()
	{
		if (!isCanAttackMonster()) {
			// 领取界面
			if (SmallGameProxy.Instance.isAdvanceMode()) {
				List<int> clickIndex = new List<int>();
				int count = info.api.rewards.Count;
				int curIndex = -1;
				int index = 0;
				for (int i = 0; i < count; i++) {
					Dictionary<string, int> reward = info.api.rewards[i];
					int clickId = reward["slot_id"];
					if (clickId > 0) {
						curIndex = clickId - 1;
						clickIndex.Add(curIndex);
						advanceSmallGameChests[curIndex].setData(curIndex, reward["item_id"], reward["item_num"], info.api.attack_mode, true, true);
					} else {
						// Skips every slot already taken by an opened reward. For example,
						// slot_ids [0,2,0] place the rewards at indexes 0, 1 and 2.
						while (clickIndex.Contains(index)) {
							index++;
						}

						if (SmallGameProxy.Instance.isCanClaim()) {
							advanceSmallGameChests[index].setData(index, reward["item_id"], reward["item_num"], info.api.attack_mode, true, false);
						} else {
							advanceSmallGameChests[index].initData(index, info.api.attack_mode);
						}
						index++;
					}
				}
			} else {
				int curIndex = -1;
				int index = 0;
				int count = info.api.rewards.Count;
				for (int i = 0; i < count; i++) {
					Dictionary<string, int> reward = info.api.rewards[i];
					int clickId = reward["slot_id"];
					if (clickId > 0) {
						curIndex = clickId - 1;
						normalSmallGameChests[curIndex].setData(curIndex, reward["item_id"], reward["item_num"], info.api.attack_mode, true, true);
					} else {
						// Skips only the most recently opened slot. For example, slot_ids [2,0,0]
						// place the rewards at indexes 1, 0 and 2.
						if (index == curIndex) {
							index++;
						}
						if (SmallGameProxy.Instance.isCanClaim()) {
							normalSmallGameChests[index].setData(index, reward["item_id"], reward["item_num"], info.api.attack_mode, true, false);
						} else {
							normalSmallGameChests[index].initData(index, info.api.attack_mode);
						}
						index++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless armed. It restarts the four background tweens and the monster fade,
	/// hides the avatar and shows it again 1.85 s later, then disarms itself.
	/// </summary>
	private void playWalkAnimation ()
	{
		if (!isPlayWalkAnimation) {
			return;
		}

		tweenAlphaBG.ResetToBeginning();
		tweenAlphaBG.Play();

		tweenAlphaBGAni.ResetToBeginning();
		tweenAlphaBGAni.Play();

		tweenScaleBGAni.ResetToBeginning();
		tweenScaleBGAni.Play();

		tweenPositionBGAni.ResetToBeginning();
		tweenPositionBGAni.Play();

		if(!contentGroup.activeSelf) {
			contentGroup.SetActive(true);
		}

		tweenAlphaMonster.ResetToBeginning();
		tweenAlphaMonster.Play();
		HideMonsterAvatar();
		Invoke("ShowMonsterAvatar", 1.85f);

		isPlayWalkAnimation = false;
	}

	protected void ShowMonsterAvatar ()
	{
		if(monsterAvatar == null) {
			return;
		}

		monsterAvatar.gameObject.SetActive(true);
	}

	public void HideMonsterAvatar ()
	{
		if(monsterAvatar == null) {
			return;
		}

		monsterAvatar.gameObject.SetActive(false);
	}

	protected void playFreeAnimation ()
	{
		TweenAlpha tweenAlpha = lblFreeAttack.GetComponent<TweenAlpha>();
		tweenAlpha.ResetToBeginning();
		tweenAlpha.Play();
	}

	protected void playMonsterStandard ()
	{
		if (monsterAvatar == null) {
			return;
		}
		// Invoked 0.8 s after the attack trigger, to return the avatar to idle.
		monsterAvatar.animator.SetTrigger("idle");
	}

	/// <summary>
	/// 播放怪物攻击动画
	/// </summary>
	private void playMonsterAttack ()
	{
		if (monsterAvatar == null) {
			return;
		}

		// The star_glow sprite is jittered from its cached base by an integer offset of -16..15 on
		// x and -10..9 on y, scaled by 1 to 1.5 and rotated by up to 30 degrees either way. Each
		// other sprite is rotated between -20 and -9 degrees and replays its height tween. The
		// effect is hidden after 0.7 s.
		monsterAvatar.animator.SetTrigger("attack");
		Invoke("playMonsterStandard", 0.8f);

		// 播发攻击特效
		attackEffect.SetActive(true);
		for (int i = 0; i < attackEffectSprites.Length; i++) {
			Transform sprite = attackEffectSprites[i].transform;

			if (attackEffectSprites[i].gameObject.name == "star_glow") { // 1
				float x = Random.Range(-16, 16);
				float y = Random.Range(-10, 10);
				float scale = Random.Range(1.0f, 1.5f);
				float angle = Random.Range(-30f, 30f);
				sprite.localPosition = attackEffectSpritesPos[i] + new Vector3(x, y, 0);
				sprite.localScale = new Vector3(scale, scale, 1);
				sprite.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));

				TweenAlpha tweenAlpha = sprite.GetComponent<TweenAlpha>();
				tweenAlpha.ResetToBeginning();
				tweenAlpha.Play();
			} else { // 2/3/4/5
				float angle = Random.Range(-20f, -9f);
				sprite.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));

				TweenHeight tweenHeight = sprite.GetComponent<TweenHeight>();
				tweenHeight.ResetToBeginning();
				tweenHeight.Play();
			}
		}

		Invoke("hideAttackEffect", 0.7f);
	}

	protected void hideAttackEffect ()
	{
		attackEffect.SetActive(false);
	}
	//进阶模式|胜败|血量是否为空
	/// <summary>
	/// 是否可攻击怪物
	/// </summary>
	private bool isCanAttackMonster ()
	{
		return SmallGameProxy.Instance.isCanAttackMonster();
	}

	//消耗的剑数
	private int consume ()
	{
		// Free attacks cost 0. Otherwise the cost is the advanced or junior cost from gds,
		// depending on the mode.
		if (SmallGameProxy.Instance.isFree()) {
			return 0;
		}

		return SmallGameProxy.Instance.isAdvanceMode() ? gds.cost_advanced : gds.cost_junior;
	}

	/// <summary>
	/// Builds a start position for each reward: the position of a chest with a matching itemID when
	/// claiming, otherwise the origin. It then starts one flight per reward and schedules the
	/// follow-up notification.
	/// </summary>
	private void addRewardtoListView (Dictionary<string, int> receive, bool isClaim)
	{
		bool isAdvanceMode = SmallGameProxy.Instance.isAdvanceMode();
		List<Vector3> itemPosList = new List<Vector3>();
		if (isClaim) {
			SmallGameChest[] chests = null;
			if (isAdvanceMode) {
				chests = advanceSmallGameChests;
			} else {
				chests = normalSmallGameChests;
			}
			foreach (KeyValuePair<string, int> element in receive) {
				// Dictionary keys are item ids written as strings.
				int itemId = System.Convert.ToInt32(element.Key);
				foreach (SmallGameChest chest in chests) {
					if (chest.itemID == itemId) {
						itemPosList.Add(chest.transform.position);
					}
				}
			}
		} else {
			// An attack reward has no chest, so each one flies from the world origin.
			foreach (KeyValuePair<string, int> element in receive) {
				itemPosList.Add(Vector3.zero);
			}
		}

		// The orthographic size passed to Utils.collectionItems is 7 for attacks, 8 for advance
		// claims and 6 for normal claims.
		float OrthographicSize = 7;
		if (isClaim) {
			OrthographicSize = isAdvanceMode ? 8 : 6;
		}
		int count = receive.Count - 1;
		int index = 0;
		foreach (KeyValuePair<string, int> element in receive) {
			int itemID = System.Convert.ToInt32(element.Key);
			StartCoroutine(AddSmallGameItemtoListview(itemID, element.Value, count - index, itemPosList[index], OrthographicSize));
			index ++;
		}

		// A claim waits 0.15 × (count − 1) plus 1.2 s in advance mode or 1 s in normal mode, so
		// three advance rewards give 1.5 s. An attack waits 0.85 s if the monster can still be
		// attacked, otherwise 1.2 s.
		float afterClaimSeconds = isClaim ? CLAIM_REWARD_SPACE * (index - 1) + (isAdvanceMode ? 1.2f : 1) : (isCanAttackMonster() ? 0.85f : 1.2f);
		StartCoroutine(SendNotificationAfterClaim(isClaim, afterClaimSeconds));
	}

	/// <summary>
	/// Waits its staggered slot, requests the item icon and starts the flight to collectTarget. It
	/// then waits the flight duration × 1.2 + 0.1 s before adding the row.
	/// </summary>
	private IEnumerator AddSmallGameItemtoListview (int itemID, int number, int index, Vector3 resPos, float orthographicSize)
	{
		yield return new WaitForSeconds(CLAIM_REWARD_SPACE * index);

		Texture2D texture = null;
		string itemName = ItemProxy.Instance.getItemIconName(itemID);
		if (!string.IsNullOrEmpty(itemName)) {
			ItemProxy.Instance.loadItemIconTexture2D(ItemProxy.Instance.getItemIconPath(itemName), delegate(Texture2D receive) {
				texture = receive;
			}, null);
		}

		Utils.collectionItems(resPos, collectTarget.position, texture, number, orthographicSize);
		float duration = FlyEffect.getDuration(resPos, collectTarget.position) * 1.2f + 0.1f;
		yield return new WaitForSeconds(duration);

		// 添加
		SmallGameItem item = null;
		// While there are fewer than 8 rows, a new row is created. At 8 rows, the object at index
		// 7 is reused, so the list never grows past 8.
		if (SmallGameItemList.Count < 8) {
			item = new SmallGameItem();
		} else {
			item = SmallGameItemList[7];
			SmallGameItemList.RemoveAt(7);
		}
		item.itemID = itemID;
		item.number = number;
		item.mode = info.api.attack_mode;
		item.isOpen = true;
		item.isCollected = true;
		SmallGameItemList.Insert(0, item);
		listView.ReloadData();
	}

	/// <summary>
	/// After the delay it sends the update notification. A claim then resets the current mode's
	/// chest grid and re-enables its accept button; an attack re-enables the attack mask.
	/// </summary>
	private IEnumerator SendNotificationAfterClaim (bool isClaim, float seconds)
	{
		yield return new WaitForSeconds(seconds);

		SendUpdateMonsterInofNotification();
		if (isClaim) {
			UIButton accept = null;
			if (SmallGameProxy.Instance.isAdvanceMode()) {
				accept = lblAdvanceAccept.transform.parent.GetComponent<UIButton>();
				initAdvanceRewards();
			} else {
				accept = lblNormalAccept.transform.parent.GetComponent<UIButton>();
				initNormalRewards();
			}

			Utils.enabledButton(accept);
		} else {
			Utils.enabledButton(btnAttackMask);
		}
	}

	protected void SendUpdateMonsterInofNotification ()
	{
		((SELSAVIO.MVC.INotifier)SELSAVIO.MVC.Facade.Instance).SendNotification(new DefaultNotication("update_cave_monster_info"));
	}

	/// <summary>
	/// Both methods use the fixed key "SMALLGAME_INDICATOR". When the component has been destroyed,
	/// they pass null for the window.
	/// </summary>
	public void ShowDialogIndicator ()
	{
		GameObject win = null;
		GameObject indic = null;
		if (this != null) {
			win = this.gameObject;
			indic = indicator;
		}
		NetIndicatorManager.Instance.ShowCustomIndicator("SMALLGAME_INDICATOR", win, indic);
	}

	public void HIdeDialogIndicator ()
	{
		GameObject win = null;
		if (this != null) {
			win = this.gameObject;
		}
		NetIndicatorManager.Instance.HIdeCustomIndicator("SMALLGAME_INDICATOR", win);
	}
	#endregion

	#region  class
	/// <summary>
	/// Row data for listView. Its fields match the arguments of SmallGameChest.setData.
	/// </summary>
	private class SmallGameItem
	{
		public int itemID;
		public int number;
		public int mode;
		public bool isOpen;
		public bool isCollected;
	}
	#endregion
}
