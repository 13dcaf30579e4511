/*
 * Runs the prize wheel screen: a row of reward slots, a jackpot counter, a scrolling list of
 * recent jackpot winners and the chip balance. initData applies a WheelGameInfoVO from the server,
 * tweening the jackpot from its previous value and revealing the slots one by one, and starts two
 * per-second timers for the free spin and the daily refresh. A spin starts the wheel before the
 * server answers; the reply picks the slot to stop on and is parked in result. wheelSpinFinished
 * shows the prize and, half a second later, applies the parked info through initData. infoVO holds
 * the shown state, result the pending one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

using GKClient;
using GKServer;

[RequireComponent(typeof(__RegisterMediator))]
[ContentIDAttribute("wheel_game_content")]
[RegisterAttribute(typeof(WheelGameMediator))]
public class WheelGame : GKContent {
    
    //单spin需要的筹码数量
    private const int COST_BALANCE = 100;

    public UIHelpContent helpContent;

    public UIPanel panelHorseRaceLamp;
    public UILabel lblHorseRaceLamp;
    public UILabel lblCurrBalance;

    public UILabel lbl2ndJackpotCount;
    public GameObject go2ndJackpotSingle;
    public GameObject go2ndJackpotDouble;

    public UILabel lblJackpotName;
    public UILabel lblJackpotValue;
    private TweenNumber jackpotTweenNumber;
    public UILabel lblSpinName;
    public UILabel lblSpinBalance;
    public UISprite spSpinBalanceIcon;

    public UILabel lblFree;
    public UILabel lblFreeSpin;

    public WheelPanel wheelPanel;
    private UIButton secJackpotBtn;
    private UIButton spinBtn;
    private UIButton freeBtn;

    public UIButton helpButton;
    public UILabel lblNextTime;

    public UISprite spAddBalanceBtn;
    public UISprite spAddBalanceIcon;
    public UISprite spAddBalanceBG;

    public TweenPosition npcTween;

    public GameObject[] jackpots;

    public RewardListItem[] rewardListItems;
    public Transform[] refreshAnimations;

    //自动刷新倒计时
    public UIButton btnRefresh;
    public UILabel lblNextRefreshTime;
    public TweenRotation trRefreshButton;

    public UILabel lblJackpotChanged;

    public UILabel lblTip;

    /// <summary>
    /// Server reply for the spin in progress. poker stays non-null until wheelSpinFinished has
    /// shown the prize, and info is what afterRewardInitData applies afterwards.
    /// </summary>
    private WheelGameResult result=new WheelGameResult();

    //切换瓜分奖励金时，是否有已经被瓜分过券重新瓜分的情况
    private bool isSliceJackpoted = false;

    //是否需要支付才能瓜分券,true的时候必须支付，不能直接领取
    private const bool isPayment = true;

    private static Predicate<int[]> ckp;

    /// <summary>
    /// Currently displayed server state; it is null until the first initData, and isRewardsChanged
    /// treats null as a change.
    /// </summary>
    public WheelGameInfoVO infoVO{ get; set; }

    public void Awake() {
        InitHelpContent();

        lbl2ndJackpotCount.text = "2 x";
        secJackpotBtn = lbl2ndJackpotCount.transform.parent.GetComponent<UIButton>();
        spinBtn = lblSpinName.transform.parent.GetComponent<UIButton>();
        freeBtn = lblFree.transform.parent.GetComponent<UIButton>();

        jackpotTweenNumber = lblJackpotValue.GetComponent<TweenNumber>();

        lblJackpotName.text = I18n.T("wheelgame.jackpot");
        lblFreeSpin.text = lblSpinName.text = I18n.T("wheelgame.spin");
        lblFree.text = I18n.T("common.free");

        lblTip.text = I18n.T("tip.wheelgame.refresh");
        lblSpinBalance.text = COST_BALANCE.FormatWithComma();
        lblNextTime.gameObject.SetActive(false);

        TweenPosition tp = Utils.setNpc(npcTween.gameObject, transform, true);
        if (tp != null) npcTween = tp;

        npcTween.PlayForward();
    }

    public void initData(WheelGameInfoVO vo) {

        // The old jackpot and the change check are both taken before infoVO is replaced, since
        // they compare the previous state with the new one; on the first call the counter tweens
        // up from 0.
        int jackpot = 0;
        if (infoVO != null) {
            jackpot = infoVO.player_jackpot;
        }

        bool isChanged=this.isRewardsChanged(vo);

        this.infoVO = vo;

        //set jackpot
        this.setJackpotTweenNumber(jackpot, vo.player_jackpot);

        //set lamp
        this.setHorseRaceLamp();

        //set chip balance
        this.setChipBalance(vo.chip_balance);

        //set second jackpot
        this.setSecondJackpot();

        // Resets to the paid spin button; the first updateFreeNextTime tick swaps in the free
        // button if a free spin is available.
        freeBtn.gameObject.SetActive(false);
        spinBtn.gameObject.SetActive(true);

        Utils.ConnectLabelAndIco(WheelGame.COST_BALANCE, this.spSpinBalanceIcon, this.lblSpinBalance, 5);

        // The IsInvoking guards keep repeated initData calls from stacking timers.
        // updateFreeNextTime cancels itself once a free spin is available, so a later initData
        // starts it again.
        if (!IsInvoking("updateFreeNextTime")) InvokeRepeating("updateFreeNextTime", 0, 1);
        if (!IsInvoking("refreshTimeLefttime")) InvokeRepeating("refreshTimeLefttime", 0, 1);

        StartCoroutine(setRewards(isChanged));
    }

    public void InitHelpContent() {
        // Replaces the prefab reference with a hidden instance under this window; its close
        // callback shows the help button again and brings the NPC back.
        helpContent = Instantiate(helpContent) as UIHelpContent;
        helpContent.transform.parent = transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300, -190, 0);
        helpContent.Hide();
        helpContent.SetAttr(I18n.T("wheelgame.name"), I18n.T("wheelgame.help.content"), () => {
            helpButton.gameObject.SetActive(true);
            helpContent.Hide();
            npcTween.PlayForward();
        });
    }

    /// <summary>
    /// Scrolls the winners label left 3 units per frame and wraps it once its right edge leaves the
    /// clip area. With a panel 400 wide and text 600 wide, it wraps when x drops below -500 and
    /// restarts at 500, just beyond the right edge. An empty label is not moved.
    /// </summary>
    public void Update() {
        if (this.lblHorseRaceLamp.text == string.Empty) {
            return;
        }
        int textHalfWidth = lblHorseRaceLamp.width >> 1;
        float panelHalfWidth = this.panelHorseRaceLamp.baseClipRegion.z * 0.5f;
        Vector3 pos = lblHorseRaceLamp.transform.localPosition;
        pos.x -= 3;
        if ((pos.x + textHalfWidth) < (-panelHalfWidth)) {
            pos.x = panelHalfWidth + textHalfWidth;
        }
        lblHorseRaceLamp.transform.localPosition = pos;
    }

    /**
	 * set chip balance
	 */
    public void setChipBalance(int chip_balance) {
        lblCurrBalance.text = chip_balance.FormatWithComma();
        spAddBalanceBG.width = lblCurrBalance.width + 24;
        Vector3 pos = this.spAddBalanceBG.transform.localPosition;
        pos.x = this.spAddBalanceBtn.transform.localPosition.x - (spAddBalanceBG.width >> 1) - spAddBalanceBtn.width / 3;
        this.spAddBalanceBG.transform.localPosition = pos;
        this.lblCurrBalance.transform.localPosition = pos;

        pos = this.spAddBalanceIcon.transform.localPosition;
        pos.x = this.lblCurrBalance.transform.localPosition.x - (spAddBalanceBG.width >> 1) - spAddBalanceIcon.width / 3;
        this.spAddBalanceIcon.transform.localPosition = pos;

        //兼容spin过程中，chip balance更新的时候，将spin前的值重新覆盖回来的问题
        if (wheelPanel.isSpin()) {
            result.info.chip_balance = chip_balance;
        }
    }

    /**
     * 第二大奖池数据初始化
     */
    private void setSecondJackpot() {
        // With two jackpot slots the double graphic replaces the single one and the "2 x" label is
        // hidden.
        if (this.isTwoJackpots()) {
            this.lbl2ndJackpotCount.gameObject.SetActive(false);
            this.go2ndJackpotSingle.SetActive(false);
            this.go2ndJackpotDouble.SetActive(true);
        } else {
            this.lbl2ndJackpotCount.gameObject.SetActive(true);
            this.go2ndJackpotSingle.SetActive(true);
            this.go2ndJackpotDouble.SetActive(false);
        }
    }

    /**
     * 开始转动
     */
    public void wheelSpinStarted() {
        // Locks closing, refreshing and mask clicks for the length of the spin; the refresh
        // rotation is set to play once so it stops looping, and wheelSpinFinished restores all of
        // these.
        Utils.disabledButton(window.head.closeButton);
        Utils.disabledButton(btnRefresh);
        trRefreshButton.style = UITweener.Style.Once;
        window.ChangeMaskClickEvent(false);
    }

    /**
     * 转盘转动完成
     */
    public void wheelSpinFinished() {
        
        try {
            // A non-null poker means a server reply arrived. Jackpot wins open the obtain dialog
            // with item id -88888 and amount poker[2]; other wins fly the item from the winning
            // slot's icon. Clearing poker keeps a second call from awarding again, and the spin
            // buttons come back only through afterRewardInitData 0.5 s later.
            if (this.result.poker != null) {
                if (result.is_jackpot == 1) {

                    var items = new List<GKClient.ItemVO> { new GKClient.ItemVO(-88888, result.poker[2]) };
                    var vo = new GKView.ObtainViewVO(items, true, true, true, null, null, I18n.T("wheelgame.jackpot"));
                    GKFrameManager.Instance.Show("obtain_dialog", "obtain_content", vo, "transformwindow");

                    SoundManager.Instance.PlaySound("sfx_jackpot");
                } else {
                    Utils.collectionItems(rewardListItems[result.index].ico_item, result.poker[2]);
                }
                result.poker = null;
                this.Invoke("afterRewardInitData", 0.5f);
            } else {
                // Without a pending reply there is no prize or data to apply, so the spin buttons
                // are re-enabled at once.
                Utils.enabledButton(secJackpotBtn);
                Utils.enabledButton(spinBtn);
                Utils.enabledButton(freeBtn);
            }

            Utils.enabledButton(window.head.closeButton);
            Utils.enabledButton(btnRefresh);
            trRefreshButton.style = UITweener.Style.Loop;
            trRefreshButton.enabled = true;
            window.ChangeMaskClickEvent(true);
        } catch (Exception e) {
            Debug.Log(e.Message);
        }
    }

    public void onJackpotChangedFinish() {
        lblJackpotChanged.gameObject.SetActive(false);
    }

    private void setJackpotChangedEffect(int resBalance, int desBalance) {
        
        // A starting value of 0, as on the first load, shows no change. Otherwise 1000 to 1250
        // shows "+250" in green and 1250 to 1000 shows "-250" in red, the minus coming from
        // ToString; an unchanged value shows nothing.
        if (resBalance != 0) {
            int jackpotChanged = desBalance - resBalance;
            if (jackpotChanged > 0) {
                lblJackpotChanged.text = "+" + jackpotChanged;
                lblJackpotChanged.color = ColorConstants.COST_GREEN_COLOR_TINT;
            } else if (jackpotChanged < 0) {
                lblJackpotChanged.text = jackpotChanged.ToString();
                lblJackpotChanged.color = ColorConstants.COST_RED_COLOR_TINT;
            }
            if (jackpotChanged != 0) {
                lblJackpotChanged.gameObject.SetActive(true);

                TweenPosition tp = lblJackpotChanged.GetComponent<TweenPosition>();
                tp.ResetToBeginning();
                tp.Play();
                TweenAlpha ta = lblJackpotChanged.GetComponent<TweenAlpha>();
                ta.ResetToBeginning();
                ta.Play();
            }
        }
    }

    /**
     * 免费Spin倒计时
     */
    private void updateFreeNextTime() {
        // Remaining seconds never go below 0. Once the countdown ends or a free spin is held, the
        // free button replaces the spin button and the timer stops itself.
        var leftTime = Math.Max(0, infoVO.player_next_free_time - Settings.ServerTime);
        if (leftTime <= 0 || this.isFree()) { 
            CancelInvoke("updateFreeNextTime");
            freeBtn.gameObject.SetActive(true);
            spinBtn.gameObject.SetActive(false);
        }
    }

    /**
     * 刷新倒计时
     */
    private void refreshTimeLefttime() {
        int timeLeft = Utils.getToNextDaySeconds();
        lblNextRefreshTime.text = I18n.T("common.system.refresh") + " " + Formatter.FormatTime(timeLeft);
        // At the day boundary the data reload is scheduled 1.5 s later, so the request is sent
        // after the rollover.
        if (timeLeft < 1) {
            Invoke("refreshData", 1.5f);
        }
    }

    /**
	 * 手动或者自动刷新数据
	 */
    private void refreshData() {
        NetProxy.Instance.getWheelGameInfo((receive) => {
            if (this != null) initData(receive);
        });
    }

    private void setJackpotTweenNumber(int resBalance, int desBalance) {
        this.setJackpotChangedEffect(resBalance, desBalance);
        // The duration is the difference divided by 1000 in integer arithmetic, clamped to 0.2..2
        // seconds: a change of 2500 gives 2, a change of 500 gives 0, raised to 0.2, and a change
        // of 5000 gives 5, cut to 2.
        jackpotTweenNumber.set(resBalance, desBalance, Mathf.Clamp((float)(Math.Abs(desBalance - resBalance) / 1000), 0.2f, 2.0f));
        jackpotTweenNumber.play();
    }

    private void setHorseRaceLamp() {
        // Each winner becomes one localized line followed by three spaces; with no winner list the
        // label stays empty and Update stops scrolling it.
        string winnersText = string.Empty;
        if (infoVO.jackpot_players != null) {
            foreach(JackpotPlayer jp in infoVO.jackpot_players) {
                winnersText += I18n.T("wheelgame.winner", new Dictionary<string, object>() { 
					{ "player", jp.player_name }, 
					{ "count", jp.jackpot }
				}) + "   ";
            }
        }
        lblHorseRaceLamp.text = winnersText;
    }

    private bool isFree() {
        return (infoVO.player_free_spin > 0);
    }

    /**
     * spin完成后，显示面板初始化
     */
    private void afterRewardInitData() {
        
        // Applies the state parked by the spin reply, so the display changes only after the prize
        // has been shown.
        initData(result.info);
        Utils.enabledButton(secJackpotBtn);
        Utils.enabledButton(spinBtn);
        Utils.enabledButton(freeBtn);
    }

    /**
     * 判断奖池是否刷新
     */
    private bool isRewardsChanged(WheelGameInfoVO vo) {
        bool res = false;
        if (this.infoVO != null) {
            // Compares all three values of each slot. It walks the new list and indexes the old
            // one at the same positions, so the old list must have at least as many slots.
            for (int i = 0; i < vo.player_pokers.Count; i++) {
                if (this.infoVO.player_pokers[i][0] != vo.player_pokers[i][0] ||
                    this.infoVO.player_pokers[i][1] != vo.player_pokers[i][1] ||
                    this.infoVO.player_pokers[i][2] != vo.player_pokers[i][2]) {
                    res = true;
                }
            }
        } else {
            res = true;
        }
        return res;
    }

    /**
     * 奖励数据初始化
     */
    private IEnumerator setRewards(bool isChanged) {
        // After a change every slot is hidden first, so the loop below reveals them one by one,
        // 0.1 s apart; otherwise each slot replays its fade in place.
        if (isChanged) {
            for (int i = 0; i < jackpots.Length; i++) {
                jackpots[i].SetActive(false);
                rewardListItems[i].gameObject.SetActive(false);
            }
        }
        int jackpotCount = 0;
        // jackpots, rewardListItems and player_pokers are indexed in parallel and must line up. A
        // first value of -1 marks a jackpot slot; otherwise index 1 is the item id and index 2 the
        // count.
        for (int i = 0; i < jackpots.Length; i++) {
            //jackpot
            GameObject jackpot = jackpots[i];
            //reward item
            RewardListItem reward = rewardListItems[i];
            int[] poker = infoVO.player_pokers[i];
            if (poker[0] == -1) {
                jackpot.SetActive(true);
                reward.gameObject.SetActive(false);

                jackpotCount++;

                // A later jackpot slot while isSliceJackpoted is set gets a colour and scale pulse
                // and clears the flag; the other jackpot slots just fade in.
                if (jackpotCount > 1 && isSliceJackpoted) {
                    TweenColor tc = jackpot.GetComponent<TweenColor>();
                    tc.ResetToBeginning();
                    tc.Play();
                    TweenScale ts = jackpot.GetComponentInChildren<TweenScale>();
                    ts.ResetToBeginning();
                    ts.Play();
                    isSliceJackpoted = false;
                } else {
                    TweenAlpha ta = jackpot.GetComponent<TweenAlpha>();
                    ta.ResetToBeginning();
                    ta.Play();
                }

            } else {
                jackpot.SetActive(false);
                reward.gameObject.SetActive(true);
                RewardVO rewardVO = new RewardVO();
                var itemVO = new GKClient.ItemVO(poker[1], poker[2]);
                rewardVO.item_ico = itemVO.getIcoPath();
                rewardVO.itemCount = itemVO.count;
                rewardVO.item = itemVO;
                rewardVO.itemName = itemVO.name;
                rewardVO.itemDesc = itemVO.desc;
                // The number label's local position is saved and restored around SetData, and the
                // label is shown only for counts above 1.
                Vector3 numberPos = reward.lblNumber.transform.localPosition;
                reward.SetData(rewardVO);
                reward.lblNumber.transform.localPosition = numberPos;
                reward.lblNumber.gameObject.SetActive(itemVO.count > 1);

                TweenAlpha ta = reward.GetComponent<TweenAlpha>();    //when use TweenScale will cause something wrong
                ta.ResetToBeginning();
                ta.Play();
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /**
     * 是否大奖池有两个
     */
    private bool isTwoJackpots() {
        // Stops counting at the second jackpot slot, so three or more jackpot slots also return
        // true.
        int jackpotCount = 0;

        foreach (int[] poker in infoVO.player_pokers) {
            if (poker[0] == -1) {
                ++jackpotCount;
                if (jackpotCount == 2) {
                    break;
                }
            }
        }
        return jackpotCount == 2;
    }

    public void OnJackpotChange() {
        this.lblJackpotValue.text = this.jackpotTweenNumber.Value.FormatWithComma();
    }

    public void onClickSpin() {
        // A held free spin skips the cost check; otherwise at least 100 chips are needed, and a
        // shortfall shows a toaster and opens the buy-balance window 0.1 s later.
        if (this.isFree() || infoVO.chip_balance >= WheelGame.COST_BALANCE) {
            this.OnWheelSpin();
        } else {
            //余额不足时提醒
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.wheelgame.nobalance"), "common_tanhao");
            this.OnOpenBuyBalance();
        }
    }

    public void onClickHelp() {
        helpButton.gameObject.SetActive(false);
        helpContent.Show();
        npcTween.PlayReverse();
    }

    public void onClickSlice() {
        // With two jackpots already present the player is only told so; otherwise a confirm dialog
        // closes this window and opens the payment view.
        if (isTwoJackpots()) {
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.wheelgame.jackpot.doubled"), "common_tanhao");
        } else {
            this.showPaymentDialog();
        }
    }

    private void showPaymentDialog() {
        GKAlert.Show(I18n.T("alert.notice.wheelgame.second_reward"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, I18n.T("common.confirm"), new Action(() => {
            GKFrameManager.Instance.Hide(window.id);
            Utils.ShowPaymentView(IAPViewTypeConstants.ANY);
            }));
    }

    public void onClickAddBalance() {
        this.delayShowBuyBalance();
    }

    public void onClickRefresh() {
        // After the server refresh, each slot plays its move and scale animation while visible
        // jackpot sprites are hidden; delayInitData shows them again after 0.8 s and then applies
        // the new data.
        NetProxy.Instance.refreshWheelGameInfo((receive) => {
            if (this != null) {
                //refresh动画
                foreach (Transform ts in refreshAnimations) {
                    TweenPosition tp = ts.GetComponent<TweenPosition>();
                    tp.ResetToBeginning();
                    tp.Play();
                    TweenScale tse = ts.GetComponent<TweenScale>();
                    tse.ResetToBeginning();
                    tse.Play();
                }

                //刷新过程中隐藏大奖
                foreach (GameObject jackpot in jackpots) {
                    if (jackpot.gameObject.activeSelf) {
                        jackpot.GetComponent<UISprite>().enabled = false;
                    }
                }

                StartCoroutine(delayInitData(receive));
            }
        });
    }

    private IEnumerator delayInitData(WheelGameInfoVO receive) {
        yield return new WaitForSeconds(0.8f);
        foreach (GameObject jackpot in jackpots) {
            if (jackpot.gameObject.activeSelf) {
                jackpot.GetComponent<UISprite>().enabled = true;
            }
        }
        this.initData(receive);
    }

    public void OnDestroy() {
        // Stops all Invoke timers and re-enables the close button, so the button is not left
        // disabled if the window goes away during a spin.
        base.CancelInvoke();
        Utils.enabledButton(window.head.closeButton);
    }

    //for spin purchase
    class WheelGameResult {
        public WheelGameInfoVO info;
        public int[] poker;
        public int index;
        public int is_jackpot;
    }
    // for spin purchase
    void OnWheelSpin() {
        Utils.disabledButton(secJackpotBtn);
        Utils.disabledButton(spinBtn);
        Utils.disabledButton(freeBtn);

        //固定的种子假装一下，再显示的时候确定结果
        this.wheelPanel.StartSpin(999);

        SoundManager.Instance.PlaySound("sfx_spin");

        NetProxy.Instance.playWheelGame((receive) => {
            int rindex = 0;
            // The reply picks the stop slot: a jackpot win goes to the first jackpot slot, any
            // other win to the first item slot whose item id matches poker[1]. A missing or
            // out-of-range index falls back to 1, so FindIndex returning -1 stops on slot 1.
            if (receive.is_jackpot == 1) {
                rindex = infoVO.player_pokers.FindIndex((p) => p[0] == -1);
            } else {
                rindex = infoVO.player_pokers.FindIndex((p) => p[0] > 0 && p[1] == receive.poker[1]);
            }
            if (rindex >= rewardListItems.Length || rindex < 0)
                rindex = 1;
            this.wheelPanel.StartSpin(rindex);

            //结果先不更新，最后处理
            result.info = new WheelGameInfoVO();
            result.info.player_jackpot = receive.player_jackpot;
            result.info.chip_balance = receive.chip_balance;
            result.info.player_pokers = receive.player_pokers;
            result.info.player_free_spin = receive.player_free_spin;
            result.info.player_next_free_time = receive.player_next_free_time;
            result.info.jackpot_players = receive.jackpot_players;
            result.poker = receive.poker;
            result.index = rindex;
            result.is_jackpot = receive.is_jackpot;
        }, () => {
            //如果spin的时候，网络出现问题，需要指定"指针"停留的位置
            this.wheelPanel.StartSpin(0);
        });
    }

    public void OnOpenBuyBalance() {
        // Opens the buy-balance window after 0.1 s; the NPC slides out while it is open and back
        // in when it closes.
        this.Invoke("delayShowBuyBalance", (float)0.1);
    }

    protected void delayShowBuyBalance() {
        this.npcTween.PlayReverse();
        QuickWindow.instance.Show("getanduse_item_content", ItemProxy.Instance.getAddBalanceItemData(), () => {
            this.npcTween.PlayForward();
        }, true);
    }

}
