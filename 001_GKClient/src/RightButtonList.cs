/*
 * Drives the right-hand column of timed buttons on the main screen: offer, random offer, login
 * chest, EvaGift, event, top-up, daily IAP, dragon travel, throne war and KVK labels. Awake hides
 * every label and starts a once-a-second refreshAllTime tick, which recomputes each countdown,
 * turns labels on or off from proxy state, and finishes with Layout to stack the visible ones. The
 * public Set...Visible methods let outside code force a label on or off between ticks, but each
 * still requires FTEComplete and mostly its own feature switch. Clicks only raise the matching
 * event, so the behaviour behind each button belongs to whoever subscribes. The throne war and KVK
 * labels share one spot and take turns through an alpha cross-fade driven by Invoke timers.
 */
using System;
using UnityEngine;
using SELSAVIO;

public class RightButtonList : ButtonLayout
{
    /// <summary>
    /// Listeners come from outside; this class only raises these events from the click methods
    /// below.
    /// </summary>
    public event Action OnOfferHandler;

    public event Action OnBuilderHandler;

    public event Action OnIapHandler;

    public event Action OnThroneWarHandler;

    public event Action OnOpenChestHandler;

    public event Action OnIapRandomHandler;

    public event Action OnEvaGiftHandler;

    public event Action OnOpenEventHandler;

    public event Action OnOpenTopupHandler;

    public event Action OnOpenDragonHandler;

    public event Action OnClickDailyIapHandler;

    public event Action OnClickKVKHandler;

    public UILabel lblOffer;

    public UILabel job;

    public UILabel builder;

    public BuildingWorkerBar freeBuildingWorker;

    public BuildingWorkerBar payBuildingWorker;

    public UITexture iapTexture;

    public UILabel iapTimeLabel;

    public UILabel lblThroneWarTip;

    public UILabel lblTopUp;

    public UITexture btnChest;

    public UILabel lblChestTime;

    public UISprite sprIAPEffect;

    public UITexture iapRandomTexture;

    public UILabel iapRandomLabel;

    public UISprite randomTimeBg;

    public UISprite sprIAPRandomEffect;

    public UILabel lblEvaGift;

    public UITexture btnEvaGift;

    public UILabel lblEvent;

    public UITexture btnEvent;

    public UILabel lblDragonTraval;

    public UILabel lblDailyIapTime;

    public UILabel lblKVKTime;

    public UIButton btnDragonEye;

    /// <summary>
    /// Id of the offer whose picture is loaded; starting at 0 means the first offer with a non-zero
    /// id always loads its picture.
    /// </summary>
    private int preIapID = 0;

    /// <summary>
    /// Same role as preIapID, for the first entry of the random offer list.
    /// </summary>
    private int preIapRandomID = 0;

    /// <summary>
    /// Phase flag for the war label cross-fade: false while a label fades out, true once the next
    /// one has started fading in.
    /// </summary>
    private bool isReserve = false;

    /// <summary>
    /// Grey tint used as the button colour while the chest or EvaGift button has nothing to claim.
    /// </summary>
    private readonly Color CHEST_UNUSE_COLOR = new Color(0.78f, 0.78f, 0.78f);

    public void Awake()
    {
        // The guard keeps a second Awake call from adding a second one-second tick, which would
        // refresh every label twice per second.
        if (!this.IsInvoking("refreshAllTime"))
        {
            this.InvokeRepeating("refreshAllTime", 0, 1);
        }
        // Every label starts hidden, so nothing shows until a refresh tick or a Set...Visible call
        // decides it should.
        this.iapTimeLabel.gameObject.SetActive(false);
        this.lblThroneWarTip.gameObject.SetActive(false);
        this.lblDragonTraval.gameObject.SetActive(false);
        this.lblChestTime.gameObject.SetActive(false);
        this.iapRandomLabel.gameObject.SetActive(false);

        this.lblEvaGift.gameObject.SetActive(false);
        this.lblEvent.gameObject.SetActive(false);
        this.lblTopUp.gameObject.SetActive(false);
        this.lblDailyIapTime.gameObject.SetActive(false);
        this.InitPayBuilder();

        randomTimeBg.gameObject.SetActive(false);
        this.lblKVKTime.gameObject.SetActive(false);


        // In full screen the throne war label gets x = 200 - currDesignWidth; for example a design
        // width of 1334 gives -1134. The KVK label is given the very same position, which is why
        // the two are cross-faded rather than shown together.
        if (ScreenInfo.IsFullScreen)
        {
            var value = lblThroneWarTip.transform.localPosition;
            value.x = 200 - ScreenInfo.currDesignWidth;
            lblThroneWarTip.transform.localPosition = value;
            lblKVKTime.transform.localPosition = value;
        }
    }

    /// <summary>
    /// Each click method raises its event only when a subscriber is attached, so a click with no
    /// listener does nothing.
    /// </summary>
    public void OnOffer()
    {
        if (this.OnOfferHandler != null)
        {
            this.OnOfferHandler();
        }
    }

    public void OnBuilder()
    {
        if (this.OnBuilderHandler != null)
        {
            this.OnBuilderHandler();
        }
    }

    public void OnIap()
    {
        if (this.OnIapHandler != null)
        {
            this.OnIapHandler();
        }
    }

    public void OnThroneWar()
    {
        if (this.OnThroneWarHandler != null)
        {
            this.OnThroneWarHandler();
        }
    }

    public void OnOpenChest()
    {
        if (this.OnOpenChestHandler != null)
        {
            this.OnOpenChestHandler();
        }
    }

    public void OnIapRandom()
    {
        if (this.OnIapRandomHandler != null)
        {
            this.OnIapRandomHandler();
        }
    }

    public void OnOpenEvaGift()
    {
        if (this.OnEvaGiftHandler != null)
        {
            this.OnEvaGiftHandler();
        }
    }

    public void OnOpenEvent()
    {
        if (this.OnOpenEventHandler != null)
        {
            this.OnOpenEventHandler();
        }
    }

    public void OnOpenTopUp()
    {
        if (this.OnOpenTopupHandler != null)
        {
            this.OnOpenTopupHandler();
        }
    }

    public void OnOpenDragonDialog()
    {
        if (this.OnOpenDragonHandler != null)
        {
            this.OnOpenDragonHandler();
        }
    }

    public void OnClickDailyIap()
    {
        if (this.OnClickDailyIapHandler != null)
        {
            this.OnClickDailyIapHandler();
        }
    }

    public void OnClickKVK()
    {
        if (this.OnClickKVKHandler != null)
        {
            this.OnClickKVKHandler();
        }
    }

    /// <summary>
    /// The chest and EvaGift labels share one slot: when shown, EvaGift wins if the proxy can show
    /// a gift, otherwise the chest appears; before FTEComplete both stay hidden.
    /// </summary>
    public void SetChestButtonVisible(bool visible)
    {
        if (PlayerProxy.Instance.FTEComplete)
        {
            if (visible)
            {
                if (EvaGiftProxy.Instance.CanShowGift)
                {
                    this.lblEvaGift.gameObject.SetActive(true);
                    this.lblChestTime.gameObject.SetActive(false);
                }
                else
                {
                    this.lblEvaGift.gameObject.SetActive(false);
                    this.lblChestTime.gameObject.SetActive(true);
                }
            }
            else
            {
                this.lblEvaGift.gameObject.SetActive(false);
                this.lblChestTime.gameObject.SetActive(false);
            }
        }
        else
        {
            this.lblChestTime.gameObject.SetActive(false);
            this.lblEvaGift.gameObject.SetActive(false);
        }

        this.Layout();
    }

    /// <summary>
    /// Only sets visibility; refreshToNextHourTime re-decides it on the next tick from whether the
    /// offer picture is loaded.
    /// </summary>
    public void SetIapButtonVisible(bool visible)
    {
        if (PlayerProxy.Instance.FTEComplete)
        {
            this.iapTimeLabel.gameObject.SetActive(visible);
        }
        else
        {
            this.iapTimeLabel.gameObject.SetActive(false);
        }

        this.Layout();
    }

    public void SetThroneWarButtonVisible(bool visible)
    {
        // The label is shown only when requested, FTEComplete holds and the player is in the city;
        // showing it sets KVK alpha to 0 so throne war is the first of the pair seen.
        if (PlayerProxy.Instance.FTEComplete)
        {
            this.lblThroneWarTip.gameObject.SetActive(visible);
            if (visible)
            {
                if (!SceneProxy.Instance.inCity())
                {
                    lblThroneWarTip.gameObject.SetActive(false);
                }
                else
                {
                    if (lblThroneWarTip.gameObject.activeSelf)
                    {
                        lblKVKTime.alpha = 0;
                    }
                    this.UpdateThroneWarTime();
                }
            }
        }
        else
        {
            this.lblThroneWarTip.gameObject.SetActive(false);
        }
        // Alpha is reset to full on every path so a call made mid cross-fade does not leave the
        // label half faded.
        lblThroneWarTip.alpha = 1;
    }

    /// <summary>
    /// Hides the KVK label and restores full alpha for any argument; refreshWarTime shows it again
    /// on the next tick if the cross-kingdom conditions hold.
    /// </summary>
    public void SetKVKBbuttonVisible(bool isvisible)
    {
        lblKVKTime.gameObject.SetActive(false);
        lblKVKTime.alpha = 1;
    }

    public void SetDragonTravalButtonVisible(bool visible)
    {
        // The previous one-second countdown is cancelled first so repeated calls never stack
        // several UpdateDragonTravalTime timers.
        if (this.IsInvoking("UpdateDragonTravalTime"))
        {
            this.CancelInvoke("UpdateDragonTravalTime");
        }
        if (PlayerProxy.Instance.FTEComplete)
        {
            this.lblDragonTraval.gameObject.SetActive(visible);
            if (visible)
            {
                // The dragon travel countdown is only shown on the map scene; in the city the
                // label is hidden even when asked for.
                if (SceneProxy.Instance.inMap())
                {
                    this.InvokeRepeating("UpdateDragonTravalTime", 0, 1);
                }
                else
                {
                    lblDragonTraval.gameObject.SetActive(false);
                }
            }
            else
            {
                lblDragonTraval.gameObject.SetActive(false);
            }
        }
        else
        {
            this.lblDragonTraval.gameObject.SetActive(false);
        }

        // When the label stays visible, the eye button sprite is picked by dragon type, e.g. type
        // 2 gives sprite name "ico_dragoneye_2".
        if (lblDragonTraval.gameObject.activeSelf)
        {
            var dragon = DragonProxy.Instance.getTravalDragon();
            if (dragon != null && dragon.travalTime > 0)
            {
                btnDragonEye.normalSprite = "ico_dragoneye_" + dragon.DragonType;
            }
        }
    }

    public void SetEventButtonVisible(bool visible)
    {
        // Shown only when a main activity exists; refreshEventTime also hides it once the
        // activity's time runs out.
        if (PlayerProxy.Instance.FTEComplete && ActivityProxy.Instance.mainActivity != null)
        {
            this.lblEvent.gameObject.SetActive(visible);
        }
        else
        {
            this.lblEvent.gameObject.SetActive(false);
        }

        this.Layout();
    }

    public void SetTopUpButtonVisible(bool visible)
    {
        if (PlayerProxy.Instance.FTEComplete && ActivityProxy.Instance.topupActivity != null)
        {
            this.lblTopUp.gameObject.SetActive(visible);
        }
        else
        {
            this.lblTopUp.gameObject.SetActive(false);
        }


        this.Layout();
    }
    public void SetDailyIapButtonVisible(bool visible)
    {
        // daily_iap_switch is a config switch; with it off the label is hidden whatever the
        // argument.
        if (PlayerProxy.Instance.FTEComplete && GameConfigGDS.daily_iap_switch)
        {
            this.lblDailyIapTime.gameObject.SetActive(visible);
        }
        else
        {
            this.lblDailyIapTime.gameObject.SetActive(false);
        }

        this.Layout();
    }

    /// <summary>
    /// Shows the occupy countdown only while occupyTime is positive and a king with a positive
    /// playerId exists; every other case shows the open-state text.
    /// </summary>
    public void UpdateThroneWarTime()
    {
        ThroneVO throneInfo = ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.kid);
        if (throneInfo.occupyTime > 0)
        {
            if (throneInfo.king != null && throneInfo.king.playerId > 0)
            {
                this.lblThroneWarTip.text = Formatter.FormatTime(throneInfo.occupyTime);
                return;
            }
            else
            {
                this.lblThroneWarTip.text = SELSAVIO.I18N.I18n.T("common.throneopenstate");
                return;
            }
        }
        else
        {
            this.lblThroneWarTip.text = SELSAVIO.I18N.I18n.T("common.throneopenstate");
        }

    }

    /// <summary>
    /// Runs every second while the label is on; once the dragon stops travelling it asks the proxy
    /// for fresh dragon info, hides the label and cancels its own timer.
    /// </summary>
    private void UpdateDragonTravalTime()
    {
        var dragon = DragonProxy.Instance.getTravalDragon();
        if (dragon != null && dragon.IsTravaling && dragon.travalTime > 0)
        {
            lblDragonTraval.text = Formatter.FormatTime(dragon.travalTime);
        }
        else
        {
            DragonProxy.Instance.GetDragonInfo();
            lblDragonTraval.gameObject.SetActive(false);
            CancelInvoke("UpdateDragonTravalTime");
        }
    }

    public void SetIapRandomButtonVisible(bool visible)
    {
        // With the random gift switch off this returns before touching the label or calling
        // Layout.
        if (!GameConfigGDS.is_random_gift)
        {
            return;
        }
        if (PlayerProxy.Instance.FTEComplete)
        {
            this.iapRandomLabel.gameObject.SetActive(visible);
        }
        else
        {
            this.iapRandomLabel.gameObject.SetActive(false);
        }
        this.Layout();
    }

    /// <summary>
    /// Loads the picture of the first special offer only when its id differs from the last one
    /// loaded, so repeated list refreshes with the same offer keep the current texture.
    /// </summary>
    public void OnIapChange()
    {
        GKClient.IapVO iapVo = PaymentProxy.Instance.getFirstSpecialIapVO();

        if (iapVo != null && iapVo.IapGDS != null && iapVo.Id != this.preIapID)
        {
            // Clearing the texture first makes refreshToNextHourTime hide the offer label and its
            // effect until a new texture is assigned.
            this.iapTexture.mainTexture = null;
            PaymentProxy.Instance.setSmallAssetBundleTexture(this, this.iapTexture, iapVo.IapGDS.iap_pic_p);

            this.preIapID = iapVo.Id;

            if (!string.IsNullOrEmpty(iapVo.IapGDS.iap_pic_p))
            {
                sprIAPEffect.color = PaymentProxy.Instance.getIAPEffectColor(iapVo.IapGDS.iap_pic_p);
            }
        }
    }

    /// <summary>
    /// Same flow as OnIapChange but for the first entry of the random offer list; an empty list or
    /// a disabled switch leaves everything unchanged.
    /// </summary>
    public void OnIapRandomChange()
    {
        if (!GameConfigGDS.is_random_gift)
        {
            return;
        }
        if (PaymentProxy.Instance.iapRandomList.Count <= 0)
        {
            return;
        }

        GKClient.IapVO iapVo = PaymentProxy.Instance.iapRandomList[0];

        if (iapVo != null && iapVo.IapGDS != null && iapVo.Id != this.preIapRandomID)
        {
            this.iapRandomTexture.mainTexture = null;
            PaymentProxy.Instance.setSmallAssetBundleTexture(this, this.iapRandomTexture, iapVo.IapGDS.iap_pic_p);

            this.preIapRandomID = iapVo.Id;

            if (!string.IsNullOrEmpty(iapVo.IapGDS.iap_pic_p))
            {
                sprIAPRandomEffect.color = PaymentProxy.Instance.getIAPEffectColor(iapVo.IapGDS.iap_pic_p);
            }
        }
    }


    /// <summary>
    /// Called once a second from Awake's InvokeRepeating; Layout runs last so it places labels
    /// using the visibility each refresh just set.
    /// </summary>
    private void refreshAllTime()
    {
        this.refreshToNextHourTime();
        this.refreshChestTime();
        this.refreshRandomTime();
        this.refreshEvaGiftTime();
        this.refreshEventTime();
        this.refreshTopUpTime();
        this.refreshDailyIapTime();
        refreshWarTime();
        Layout();
    }

    /// <summary>
    /// Offer label and glow are visible exactly when an offer picture is loaded; the countdown is
    /// to the next hour when there is no special offer, otherwise to that offer's next refresh
    /// time.
    /// </summary>
    protected void refreshToNextHourTime()
    {
        if (PlayerProxy.Instance == null || !PlayerProxy.Instance.FTEComplete)
        {
            return;
        }

        if (this.iapTexture.mainTexture != null)
        {
            this.iapTimeLabel.gameObject.SetActive(true);
            this.sprIAPEffect.gameObject.SetActive(true);
        }
        else
        {
            this.iapTimeLabel.gameObject.SetActive(false);
            this.sprIAPEffect.gameObject.SetActive(false);
        }

        // 限时活动刷新
        int seconds = 0;
        GKClient.IapVO specialIapVO = PaymentProxy.Instance.getFirstSpecialIapVO();
        if (null == specialIapVO)
        {
            seconds = Utils.getToNextHourSeconds();
        }
        else
        {
            seconds = PaymentProxy.Instance.toNextTime(specialIapVO.IapGDS);
        }

        // When at most one second is left, the offer list is re-requested 1.5 s later, after the
        // server-side switch has passed; this check runs again on each tick while the value stays
        // at 1 or below.
        if (seconds <= 1)
        {
            this.Invoke("timeRefreshIapList", 1.5f);
        }
        this.iapTimeLabel.text = Formatter.FormatTime(seconds);
    }

    protected void refreshRandomTime()
    {
        if (PlayerProxy.Instance == null || !PlayerProxy.Instance.FTEComplete)
        {
            return;
        }

        if (!GameConfigGDS.is_random_gift)
        {
            if (iapRandomLabel.gameObject.activeSelf)
            {
                this.iapRandomLabel.gameObject.SetActive(false);
                this.sprIAPRandomEffect.gameObject.SetActive(false);
            }
            return;
        }

        if (this.iapRandomTexture.mainTexture != null && PaymentProxy.Instance.iapRandomList != null && PaymentProxy.Instance.iapRandomList.Count > 0)
        {
            // Even with a picture and a non-empty list, the random offer label appears only while
            // the game state is CITY.
            this.iapRandomLabel.gameObject.SetActive(MainGame.state == SceneState.CITY);
            this.sprIAPRandomEffect.gameObject.SetActive(MainGame.state == SceneState.CITY);
        }
        else
        {
            this.iapRandomLabel.gameObject.SetActive(false);
            this.sprIAPRandomEffect.gameObject.SetActive(false);
        }

        // 限时活动刷新
        if (PaymentProxy.Instance.iapRandomList.Count > 0)
        {
            // Seconds until the first random offer refreshes, from its NextRefreshTime minus the
            // current server time; at 1 or less the list is re-requested 1.5 s later.
            int randomTime = (int)(PaymentProxy.Instance.iapRandomList[0].NextRefreshTime - Settings.ServerTime);
            if (randomTime <= 1)
            {
                this.Invoke("timeRefreshIapRandomList", 1.5f);
            }
        }
        if (iapRandomLabel.gameObject.activeSelf)
        {
            // The random offer label carries no countdown text; it is blanked while visible.
            this.iapRandomLabel.text = string.Empty;
        }
    }

    private void refreshChestTime()
    {
        if (PlayerProxy.Instance == null || !PlayerProxy.Instance.FTEComplete)
        {
            return;
        }

        // The chest label is driven here only while EvaGift cannot be shown, keeping the two
        // sharing one slot; it is visible only in the city.
        if (ActivityLoginProxy.Instance.LoginChests != null && !EvaGiftProxy.Instance.CanShowGift)
        {
            this.lblChestTime.gameObject.SetActive(SceneProxy.Instance.inCity());
            LoginChestType chestType = LoginChestType.bronze;
            LoginChestVO bronzeChest = ActivityLoginProxy.Instance.GetLoginBoxByType(LoginChestType.bronze);
            LoginChestVO silverChest = ActivityLoginProxy.Instance.GetLoginBoxByType(LoginChestType.silver);
            LoginChestVO goldChest = ActivityLoginProxy.Instance.GetLoginBoxByType(LoginChestType.gold);

            // Priority is gold, then silver, then bronze: a free gold or silver chest shows the
            // free text and animates, otherwise the bronze chest shows max, open or its countdown.
            if (goldChest.IsFreeOpen)
            {
                chestType = LoginChestType.gold;
                this.lblChestTime.text = SELSAVIO.I18N.I18n.T("common.free");
                playChestAnimation();
            }
            else if (silverChest.IsFreeOpen)
            {
                chestType = LoginChestType.silver;
                this.lblChestTime.text = SELSAVIO.I18N.I18n.T("common.free");
                playChestAnimation();
            }
            else
            {
                chestType = LoginChestType.bronze;
                if (bronzeChest.IsReachMaxOpenCount)
                {
                    this.lblChestTime.text = SELSAVIO.I18N.I18n.T("common.max");
                    stopChestAnimation();
                }
                else if (bronzeChest.IsCanOpen)
                {
                    this.lblChestTime.text = SELSAVIO.I18N.I18n.T("common.open");
                    playChestAnimation();
                }
                else
                {
                    this.lblChestTime.text = Formatter.FormatTime(bronzeChest.LeftTime);
                    stopChestAnimation();
                }
            }
            // The texture path is built from the lower-cased enum name, e.g. gold gives
            // "Textures/LoginChest/goldchest".
            this.btnChest.mainTexture = Resources.Load<Texture2D>("Textures/LoginChest/" + chestType.ToString().ToLower() + "chest");
        }
        else
        {
            this.lblChestTime.gameObject.SetActive(false);
            stopChestAnimation();
        }
    }

    /// <summary>
    /// The EvaGift label is visible only for an existing, unexpired gift while in the city; on
    /// expiry null is passed to SeedGift and the button animation stops.
    /// </summary>
    private void refreshEvaGiftTime()
    {
        if (PlayerProxy.Instance == null || !PlayerProxy.Instance.FTEComplete)
        {
            return;
        }

        EvaGiftVO evaGift = EvaGiftProxy.Instance.giftVO;
        bool isVisible = false;
        if (evaGift != null)
        {
            if (evaGift.isExpire)
            {
                EvaGiftProxy.Instance.SeedGift(null);
                stopEvaGiftAnimation();
            }
            else
            {
                if (SceneProxy.Instance.inCity())
                {
                    playEvaGiftAnimation();
                    isVisible = true;
                    this.lblEvaGift.text = Formatter.FormatTime(evaGift.leftTime);
                }
            }
        }
        this.lblEvaGift.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// Shows the main activity countdown in the city; at zero or less it hides the label and
    /// requests the activity list again, once per tick while the time stays at zero.
    /// </summary>
    private void refreshEventTime()
    {
        if (ActivityProxy.Instance == null || ActivityProxy.Instance.mainActivity == null || !PlayerProxy.Instance.FTEComplete)
        {
            return;
        }
        if (SceneProxy.Instance.inCity())
        {
            // 活动剩余时间刷新
            int leftTime = ActivityProxy.Instance.mainActivity.end_left_time;

            if (leftTime > 0)
            {
                this.lblEvent.text = Formatter.FormatTime(leftTime);
                if (!this.lblEvent.gameObject.activeSelf)
                {
                    this.lblEvent.gameObject.SetActive(true);
                }
            }
            else
            {
                this.lblEvent.gameObject.SetActive(false);
                NetProxy.Instance.OnGetActivityList(null);
            }
        }
        else
        {
            if (this.lblEvent.gameObject.activeSelf)
            {
                this.lblEvent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Unlike the event label this has no city check, so the top-up countdown is updated in any
    /// scene.
    /// </summary>
    private void refreshTopUpTime()
    {
        if (ActivityProxy.Instance == null || ActivityProxy.Instance.topupActivity == null || !PlayerProxy.Instance.FTEComplete)
        {
            return;
        }
        int leftTime = ActivityProxy.Instance.topupActivity.end_left_time;

        if (leftTime > 0)
        {
            this.lblTopUp.text = Formatter.FormatTime(leftTime);
            if (!this.lblTopUp.gameObject.activeSelf)
            {
                this.lblTopUp.gameObject.SetActive(true);
            }
        }
        else
        {
            this.lblTopUp.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the text is refreshed here; whether the label shows is left to
    /// SetDailyIapButtonVisible.
    /// </summary>
    protected void refreshDailyIapTime()
    {
        if (PlayerProxy.Instance == null || !PlayerProxy.Instance.FTEComplete)
        {
            return;
        }

        var seconds = Utils.getToNextDaySeconds();
        // 限时活动刷新
        this.lblDailyIapTime.text = Formatter.FormatTime(seconds);
    }

    private void refreshWarTime()
    {
        if (PlayerProxy.Instance == null || !PlayerProxy.Instance.FTEComplete)
        {
            return;
        }

        // KVK is shown only in the city with cross-kingdom open and a positive endTime; when it
        // first appears its alpha is 0 if the throne war label is already on, so the two never
        // show together.
        if (CrossKVKProxy.Instance != null && SceneProxy.Instance.inCity() && CrossKVKProxy.Instance.IsOpenCross() && CrossKVKProxy.Instance.endTime > 0)
        {
            if (!lblKVKTime.gameObject.activeSelf)
            {
                lblKVKTime.gameObject.SetActive(true);
                lblKVKTime.alpha = lblThroneWarTip.gameObject.activeSelf ? 0 : 1;
            }
            lblKVKTime.text = Formatter.FormatTime(CrossKVKProxy.Instance.endTime);
        }
        else
        {
            lblKVKTime.gameObject.SetActive(false);
        }

        if (lblThroneWarTip.gameObject.activeSelf)
        {
            UpdateThroneWarTime();
        }

        // While both war labels are active, the cross-fade starts 6 s later and repeats every 7 s;
        // the IsInvoking check keeps it from being rescheduled each tick.
        if (lblThroneWarTip.gameObject.activeSelf && lblKVKTime.gameObject.activeSelf)
        {
            if (!this.IsInvoking("RefreshWarEffect"))
                InvokeRepeating("RefreshWarEffect", 6, 7);
        }
        else
        {
            // With at most one war label active, both fade timers are stopped and any visible
            // label is pushed back to full alpha so it is not left faded.
            if (this.IsInvoking("RefreshWarEffect"))
                this.CancelInvoke("RefreshWarEffect");
            if (this.IsInvoking("RefreshWarEffectRepeat"))
                this.CancelInvoke("RefreshWarEffectRepeat");

            if (lblThroneWarTip.gameObject.activeSelf && lblThroneWarTip.alpha != 1)
                lblThroneWarTip.alpha = 1;
            if (lblKVKTime.gameObject.activeSelf && lblKVKTime.alpha != 1)
                lblKVKTime.alpha = 1;
        }
    }

    /// <summary>
    /// Starts one fade cycle: clears the phase flag and steps RefreshWarEffectRepeat every 0.1 s
    /// until that method cancels itself.
    /// </summary>
    private void RefreshWarEffect()
    {
        isReserve = false;
        if (!this.IsInvoking("RefreshWarEffectRepeat"))
            InvokeRepeating("RefreshWarEffectRepeat", 0, 0.1f);
    }

    /// <summary>
    /// Fade-out phase: while throne war has alpha it drops 0.1 per step with KVK held at 0; once
    /// throne war is at 0, KVK is faded out the same way, or set to 0.1 to start fading in if it is
    /// already exactly 0. Fade-in phase: any label above 0 gains 0.1 per step and the timer is
    /// cancelled once one passes 1, about ten steps or 1 s.
    /// </summary>
    private void RefreshWarEffectRepeat()
    {
        if (isReserve)
        {
            if (lblThroneWarTip.alpha > 0)
            {
                lblThroneWarTip.alpha += 0.1f;
                if (lblThroneWarTip.alpha > 1)
                    this.CancelInvoke("RefreshWarEffectRepeat");
            }
            if (lblKVKTime.alpha > 0)
            {
                lblKVKTime.alpha += 0.1f;
                if (lblKVKTime.alpha > 1)
                    this.CancelInvoke("RefreshWarEffectRepeat");
            }
        }
        else
        {
            if (lblThroneWarTip.alpha > 0)
            {
                lblKVKTime.alpha = 0;
                lblThroneWarTip.alpha -= 0.1f;
            }
            else if (lblKVKTime.alpha == 0)
            {
                isReserve = true;
                lblKVKTime.alpha = 0.1f;
            }
            else if (lblKVKTime.alpha > 0)
            {
                lblThroneWarTip.alpha = 0;
                lblKVKTime.alpha -= 0.1f;
            }
            else
            {
                isReserve = true;
                lblKVKTime.alpha = 0;
                lblThroneWarTip.alpha = 0.1f;
            }

        }

    }

    /// <summary>
    /// Re-requests the offer list and calls OnIapChange as the completion callback, so a new
    /// offer's picture is loaded once the reply arrives.
    /// </summary>
    public void timeRefreshIapList()
    {
        NetProxy.Instance.OnIapList(OnIapChange);
    }

    /// <summary>
    /// Same pattern for the random offer list, skipped entirely when the random gift switch is off.
    /// </summary>
    public void timeRefreshIapRandomList()
    {
        if (!GameConfigGDS.is_random_gift)
        {
            return;
        }
        NetProxy.Instance.OnIapRandomList(() =>
            OnIapRandomChange()
        );
    }

    /// <summary>
    /// Tweens live on the parent of the chest texture; the enabled checks make this safe to call
    /// every second without restarting the wobble, and the button colour goes back to white.
    /// </summary>
    private void playChestAnimation()
    {
        TweenRotation rotation = btnChest.transform.parent.GetComponent<TweenRotation>();
        if (!rotation.enabled)
        {
            rotation.enabled = true;
            rotation.Play();
        }

        TweenScale scale = btnChest.transform.parent.GetComponent<TweenScale>();
        if (!scale.enabled)
        {
            scale.enabled = true;
            scale.Play();
        }

        var btn = btnChest.GetComponent<UIButton>();
        if (btn.defaultColor != Color.white)
        {
            btn.defaultColor = Color.white;
        }
    }

    /// <summary>
    /// Disabling the tweens alone would freeze them mid-motion, so rotation and scale are also
    /// reset to identity before the grey tint is applied.
    /// </summary>
    private void stopChestAnimation()
    {
        TweenRotation rotation = btnChest.transform.parent.GetComponent<TweenRotation>();
        if (rotation.enabled)
        {
            rotation.enabled = false;
            rotation.ResetToBeginning();
            btnChest.transform.parent.localRotation = Quaternion.Euler(Vector3.zero);
        }

        TweenScale scale = btnChest.transform.parent.GetComponent<TweenScale>();
        if (scale.enabled)
        {
            scale.enabled = false;
            scale.ResetToBeginning();
            btnChest.transform.parent.localScale = Vector3.one;
        }

        var btn = btnChest.GetComponent<UIButton>();
        if (btn.defaultColor != CHEST_UNUSE_COLOR)
        {
            btn.defaultColor = CHEST_UNUSE_COLOR;
        }
    }

    /// <summary>
    /// Same behaviour as playChestAnimation, applied to the EvaGift button's parent.
    /// </summary>
    private void playEvaGiftAnimation()
    {
        TweenRotation rotation = btnEvaGift.transform.parent.GetComponent<TweenRotation>();
        if (!rotation.enabled)
        {
            rotation.enabled = true;
            rotation.Play();
        }

        TweenScale scale = btnEvaGift.transform.parent.GetComponent<TweenScale>();
        if (!scale.enabled)
        {
            scale.enabled = true;
            scale.Play();
        }

        var btn = btnEvaGift.GetComponent<UIButton>();
        if (btn.defaultColor != Color.white)
        {
            btn.defaultColor = Color.white;
        }
    }

    /// <summary>
    /// Same reset as stopChestAnimation for the EvaGift button, ending with the same grey tint.
    /// </summary>
    private void stopEvaGiftAnimation()
    {
        TweenRotation rotation = btnEvaGift.transform.parent.GetComponent<TweenRotation>();
        if (rotation.enabled)
        {
            rotation.enabled = false;
            rotation.ResetToBeginning();
            btnEvaGift.transform.parent.localRotation = Quaternion.Euler(Vector3.zero);
        }

        TweenScale scale = btnEvaGift.transform.parent.GetComponent<TweenScale>();
        if (scale.enabled)
        {
            scale.enabled = false;
            scale.ResetToBeginning();
            btnEvaGift.transform.parent.localScale = Vector3.one;
        }

        var btn = btnEvaGift.GetComponent<UIButton>();
        if (btn.defaultColor != CHEST_UNUSE_COLOR)
        {
            btn.defaultColor = CHEST_UNUSE_COLOR;
        }
    }

    /// <summary>
    /// Passes whatever paid building worker the city finds to the pay worker bar, with false as the
    /// second argument.
    /// </summary>
    private void InitPayBuilder()
    {
        GKClient.Worker worker = CityProxy.Instance.City.FindPayBuildingWorker();
        this.payBuildingWorker.ActivePayWorker(worker, false);
    }

    /// <summary>
    /// Stacks visible labels into rows from (-66, 296) going down 130 per row, scaled 0.9; the x
    /// scale is negated in the Arabic version to mirror text. For example, with the offer and event
    /// labels on, offer sits at (-66, 296) and event at (-66, 166).
    /// </summary>
    private void Layout()
    {
        int initX = -66;
        int initY = 296;
        float scaleNum = 0.9f;
        Vector2 offset = new Vector2(155, 130);

        Vector3 iapTime = this.iapTimeLabel.transform.localPosition;
        Vector3 topupTime = this.lblTopUp.transform.localPosition;
        Vector3 randomTime = this.iapRandomLabel.transform.localPosition;
        Vector3 chestTime = this.lblChestTime.transform.localPosition;
        Vector3 eventTime = this.lblEvent.transform.localPosition;
        Vector3 evaGiftTime = this.lblEvaGift.transform.localPosition;
        Vector3 dragonTraval = this.lblDragonTraval.transform.localPosition;
        Vector3 throneWar = this.lblThroneWarTip.transform.localPosition;
        Vector3 kvkWar = this.lblKVKTime.transform.localPosition;


        int movedLine = 0;
        var curScaleNum = SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION ? -scaleNum : scaleNum;
        if (this.iapTimeLabel.gameObject.activeInHierarchy)
        {
            iapTime.y = initY - movedLine * offset.y;
            iapTime.x = initX;
            this.iapTimeLabel.transform.localPosition = iapTime;
            this.iapTimeLabel.transform.localScale = new Vector3(curScaleNum, scaleNum, 1);
            movedLine += 1;
        }

        // Top-up shares the offer row and does not advance movedLine; with the offer label on it
        // moves 155 left to x = -221, otherwise it takes the offer label's current position.
        if (this.lblTopUp.gameObject.activeInHierarchy)
        {
            topupTime = iapTime;
            if (this.iapTimeLabel.gameObject.activeInHierarchy)
            {
                topupTime.x = iapTime.x - offset.x;
            }
            this.lblTopUp.transform.localPosition = topupTime;
            this.lblTopUp.transform.localScale = new Vector3(curScaleNum, scaleNum, 1);
        }

        // The random offer label goes at x = -221 on the row that comes next without advancing
        // movedLine, so it sits beside whichever label takes that row.
        if (this.iapRandomLabel.gameObject.activeInHierarchy)
        {
            randomTime.x = initX - offset.x;
            randomTime.y = initY - movedLine * offset.y;
            this.iapRandomLabel.transform.localPosition = randomTime;
            this.iapRandomLabel.transform.localScale = new Vector3(curScaleNum, scaleNum, 1);
        }

        if (lblEvent.gameObject.activeInHierarchy)
        {
            eventTime.y = initY - movedLine * offset.y;
            eventTime.x = initX;
            lblEvent.transform.localPosition = eventTime;
            lblEvent.transform.localScale = new Vector3(curScaleNum, scaleNum, 1);
            movedLine += 1;
        }

        if (lblEvaGift.gameObject.activeInHierarchy)
        {
            evaGiftTime.y = initY - movedLine * offset.y;
            evaGiftTime.x = initX;
            lblEvaGift.transform.localPosition = evaGiftTime;
            lblEvaGift.transform.localScale = new Vector3(curScaleNum, scaleNum, 1);
            movedLine += 1;
        }

        // From here on activeSelf is used, so these labels are placed from their own active flag
        // even when a parent object is inactive.
        if (lblChestTime.gameObject.activeSelf)
        {
            chestTime.y = initY - movedLine * offset.y;
            chestTime.x = initX;
            lblChestTime.transform.localPosition = chestTime;
            lblChestTime.transform.localScale = new Vector3(curScaleNum, scaleNum, 1);
            movedLine += 1;
        }

        // Throne war and KVK get only y = 280 set; their x stays as set in Awake or the prefab,
        // and they share the spot they fade between.
        if (lblThroneWarTip.gameObject.activeSelf)
        {
            throneWar.y = initY - 16;
            lblThroneWarTip.transform.localPosition = throneWar;
            lblThroneWarTip.transform.localScale = new Vector3(curScaleNum, scaleNum, 1);
        }
        if (lblKVKTime.gameObject.activeSelf)
        {
            kvkWar.y = initY - 16;
            lblKVKTime.transform.localPosition = kvkWar;
            lblKVKTime.transform.localScale = new Vector3(curScaleNum, scaleNum, 1);
        }
        if (lblDailyIapTime.gameObject.activeSelf)
        {
            lblDailyIapTime.transform.localScale = new Vector3(curScaleNum, scaleNum, 1);
        }

        // The watch tower layout is redone after the column so it matches the new arrangement.
        MainGame.Instance.chrome.floating.watchTower.Layout();
    }


    /// <summary>
    /// CancelInvoke with no arguments stops every pending timer on this component: the one-second
    /// tick, dragon countdown, war fades and any queued list refresh.
    /// </summary>
    public void OnDestroy()
    {
        CancelInvoke();
    }

}
