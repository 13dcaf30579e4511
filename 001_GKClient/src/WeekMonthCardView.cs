/*
 * Shows the week, month, quarter and year cards from the payment proxy as a paged list with two
 * cards per page, arrows and page dots. The mediator's OnCreate clears and rebuilds the view. It
 * then does one of three things: polls every 0.1 s until IAP is initialized, refreshes card
 * states, or asks for the IAP list. Page moves from arrows, dots or drags go through changePage,
 * which sets isPageMoving until setPageUI runs after the scroll and relights the arrows and dots.
 * Each card item shows a buy or claim state from its end time and, while active, updates itself
 * every second.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

[ContentID("weekmonthcardview_content")]
[Register(typeof(WeekMonthCardViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WeekMonthCardView : BaseListView
{
    /// <summary>
    /// Index of the dot currently lit; -1 means no dot has been lit yet, so setPageUI has none to
    /// turn off.
    /// </summary>
    private int currentIndex = -1;
    private const int MOVE_TYPE_LEFT = 0;
    private const int MOVE_TYPE_RIGHT = 1;
    private const int MOVE_TYPE_DIRECT = 2;
    private const int MOVE_TYPE_DRAG = 3;
    public Transform pagePointTemp;
    public Transform pagePointsParent;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject indicator;
    /// <summary>
    /// Set in Awake from the template dot; initPagePoints centres the row of dots on this x and
    /// places them all at this y.
    /// </summary>
    private float pagePointCenterX;
    private float pagePointY;
    private object lockObject = new object();
    /// <summary>
    /// True from the start of a page move until setPageUI runs; while it is set, changePage ignores
    /// new requests.
    /// </summary>
    private bool isPageMoving;
    private UIPanel pagePointsPanel;

    public static int refreshIapTime = 10;

    /// <summary>
    /// One entry per page, each holding one or two cards; initData appends to it and clearData
    /// empties it.
    /// </summary>
    List<IapGDS[]> itemDataList = new List<IapGDS[]>();

    public void Awake()
    {
        // Base Awake runs first, so listView exists before its drag callbacks are hooked.
        base.Awake();
        this.isFocusItem = true;
        // A drag start goes through changePage as a drag, which only hides the arrows; the end of
        // the drag calls setPageUI to restore the arrows and dots.
        this.listView.onListViewDragBegin = onDragBegin;
        this.listView.onListViewDragFinished = setPageUI;
        // The template stays hidden and only its clones are shown; its position is read here,
        // before any clone exists.
        this.pagePointTemp.gameObject.SetActive(false);
        pagePointCenterX = this.pagePointTemp.transform.localPosition.x;
        pagePointY = this.pagePointTemp.transform.localPosition.y;
        pagePointsPanel = pagePointsParent.GetComponent<UIPanel>();
    }

    public void initData()
    {
        initUI();

        Indicator indicator = base.gameObject.GetComponentInChildren<Indicator>();
        if (indicator != null)
        {
            indicator.gameObject.SetActive(false);
        }

        // Cards the payment proxy does not return come back null and are skipped, so the list
        // holds zero to four cards.
        List<IapGDS> gdsList = new List<IapGDS>();

        IapGDS weekCardGDS = PaymentProxy.Instance.getWeekCardIapGDS();
        if (weekCardGDS != null)
        {
            gdsList.Add(weekCardGDS);
        }
        IapGDS monthCardGDS = PaymentProxy.Instance.getMonthCardIapGDS();
        if (monthCardGDS != null)
        {
            gdsList.Add(monthCardGDS);
        }

        IapGDS quarterCardGDS = PaymentProxy.Instance.getQuarterCardIapGDS();
        if (quarterCardGDS != null)
        {
            gdsList.Add(quarterCardGDS);
        }
        IapGDS yearCardGDS = PaymentProxy.Instance.getYearCardIapGDS();
        if (yearCardGDS != null)
        {
            gdsList.Add(yearCardGDS);
        }

        if (gdsList.Count > 0)
        {
            // Sorts ascending by iap_id, e.g. ids 12, 10, 11 become 10, 11, 12, which gives pages
            // [10, 11] and [12].
            gdsList.Sort(delegate (IapGDS t1, IapGDS t2)
            {
                if (t1.iap_id < t2.iap_id) return -1;
                else if (t1.iap_id > t2.iap_id) return 1;
                else
                    return 0;
            }
            );

            // Pages are built as pairs of the sorted cards, ordered by iap_id. With an odd count
            // the last page holds a single card.
            for (int i = 0; i < gdsList.Count; i += 2)
            {
                itemDataList.Add(i + 1 < gdsList.Count ? new IapGDS[] { gdsList[i], gdsList[i + 1] } : new IapGDS[] { gdsList[i] });
            }
        }

        // The list is reset and reloaded before the dots are built, and setPageUI runs last
        // because it reads the dots and the focused index to set the arrows and light a dot.
        listView.ResetPosition();
        listView.ReloadData();
        initPagePoints();
        setPageUI();
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        // Each row shows one page: its one or two cards go to the item with a depth one above the
        // dot panel's.
        var item = (TimeCardItem)base.ItemForRowAtIndexPath(listView, index);

        item.initData(itemDataList[index], pagePointsPanel.depth + 1);
        return item;
    }

    protected override int GetTotalNum(GKListView listView)
    {
        if (itemDataList == null)
        {
            return 0;
        }
        return itemDataList.Count;
    }

    public override void clearData()
    {
        // initData appends pages and dots, so they must be cleared first or a rebuild would repeat
        // them.
        base.clearData();
        itemDataList.Clear();

        // DestroyImmediate is needed because Destroy is deferred to the end of the frame;
        // childCount would never drop and the loop would not end.
        while (pagePointsParent.childCount > 0)
        {
            DestroyImmediate(pagePointsParent.GetChild(0).gameObject);
        }

        // Stops any pending setPageUI call and the IAP poll the mediator starts on this view.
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

    public void OnClickPagePoint(GameObject go)
    {
        changePage(MOVE_TYPE_DIRECT, go);
    }

    void onDragBegin()
    {
        changePage(MOVE_TYPE_DRAG);
    }

    void changePage(int type, GameObject go = null)
    {
        lock (lockObject)
        {
            // A move already under way drops the request, so clicks during a scroll do nothing.
            if (isPageMoving)
            {
                return;
            }

            int moveTo = 0;
            int currentPage = listView.FocusedItemIndex;
            // Left and right step one page and clamp at the ends; on page 0, a left click yields
            // 0, matches the current page and returns without moving.
            if (type == MOVE_TYPE_LEFT)
            {
                moveTo = currentPage;
                moveTo--;
                if (moveTo < 0)
                {
                    moveTo = 0;
                }
            }
            else if (type == MOVE_TYPE_RIGHT)
            {
                moveTo = currentPage;
                int pageCount = itemDataList.Count;
                moveTo++;
                if (moveTo > pageCount - 1)
                {
                    moveTo = pageCount - 1;
                }
            }
            else if (type == MOVE_TYPE_DIRECT)
            {
                // initPagePoints names each dot by its page index, so the clicked dot's name is
                // the target page.
                moveTo = Convert.ToInt32(go.name);
            }
            else if (type == MOVE_TYPE_DRAG)
            {
                // A drag always targets the next page, so it never matches the current one and
                // always marks a move; only the arrows are hidden, since the list moves itself
                // during the drag.
                moveTo = currentPage + 1;
            }

            if (moveTo == currentPage)
            {
                return;
            }

            isPageMoving = true;
            if (type == MOVE_TYPE_DIRECT)
            {
                int pageCount = itemDataList.Count;
                // Scroll time grows with the pages skipped: 0.3 s plus 1.7 s scaled by the jump
                // over the whole span. With 5 pages, 0 to 4 gives 1.7*4/4+0.3 = 2.0 s and 0 to 1
                // gives 0.725 s.
                float distance = 1.7f * Math.Abs(moveTo - currentPage) / (pageCount - 1) + 0.3f;

                listView.Focus(moveTo, distance);
                hideArrows();
                // setPageUI is scheduled 0.02 s after the focus duration, so it runs once that
                // scroll has ended and then clears isPageMoving.
                Invoke("setPageUI", distance + 0.02f);
            }
            else if (type == MOVE_TYPE_DRAG)
            {
                hideArrows();
            }
            else
            {
                // Arrow steps use a fixed 0.5 s scroll, with setPageUI scheduled 0.02 s after it.
                listView.Focus(moveTo, 0.5f);
                hideArrows();
                Invoke("setPageUI", 0.52f);
            }
        }
    }

    void setPageUI()
    {
        int index = listView.FocusedItemIndex;
        setArrows(index);
        // Clearing the flag here lets changePage accept the next move.
        isPageMoving = false;

        // The previously lit dot is turned off by showing its "off" child.
        if (currentIndex >= 0)
        {
            Transform page = pagePointsParent.Find(currentIndex.ToString());
            page.Find("off").gameObject.SetActive(true);
        }
        // The dots are found by their names, "0".."n-1", set in initPagePoints. An empty list or a
        // missing dot makes Find return null, and then no dot is lit.
        Transform current = pagePointsParent.Find(index.ToString());
        if (current != null)
        {
            current.Find("off").gameObject.SetActive(false);
            currentIndex = index;
        }
    }

    void hideArrows()
    {
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
    }

    void setArrows(int index)
    {
        // The page count comes from the number of dots. Left is hidden on the first page and right
        // on the last; with one page, both are hidden.
        leftArrow.SetActive(index > 0);
        rightArrow.SetActive(index < pagePointsParent.childCount - 1);
        // When both arrows show, their position tweens restart together so they move in step.
        if (leftArrow.activeSelf && rightArrow.activeSelf)
        {
            leftArrow.GetComponent<TweenPosition>().ResetToBeginning();
            rightArrow.GetComponent<TweenPosition>().ResetToBeginning();
        }
    }

    void initPagePoints()
    {
        int pages = itemDataList.Count;
        if (pages > 0)
        {
            // Dots are 38 units apart and centred on the template's x: with 3 pages and centre 0,
            // startX is -38 and the dots sit at -38, 0 and 38.
            int gap = 38;
            float startX = pagePointCenterX - (pages - 1) * 0.5f * gap;
            for (int i = 0; i < pages; i++)
            {
                Transform clone = (Transform)Instantiate(pagePointTemp);
                clone.transform.parent = pagePointsParent;
                clone.transform.Reset();
                // changePage and setPageUI find each dot by this page-index name.
                clone.name = i.ToString();
                clone.gameObject.SetActive(true);
                clone.transform.localPosition = new Vector3(startX, pagePointY);
                startX += gap;
            }
        }
    }

    public void updateStatus()
    {
        // Only visible rows are refreshed; each page item passes the call to each of its card
        // items.
        foreach (IListItem item in listView.VisibleItems)
        {
            TimeCardItem timecardItem = item as TimeCardItem;

            foreach (WeekMonthCardViewItem theItem in timecardItem.items)
            {
                theItem.updateStatus();
            }
        }
    }

    public void RefreshIapList()
    {
        // The show and hide methods are passed as callbacks so the indicator covers the IAP
        // refresh.
        PaymentProxy.Instance.InitIAPForUI(ShowDialogIndicator, HIdeDialogIndicator, 0, 0);
    }

    public void ShowDialogIndicator()
    {
        GameObject go = null;
        GameObject indicatorGO = null;
        // A destroyed Unity object compares equal to null, so once the view is gone, null is
        // passed instead of its objects.
        if (this != null)
        {
            go = gameObject;
            indicatorGO = indicator;
        }
        // HIdeDialogIndicator uses the same key to remove this indicator.
        NetIndicatorManager.Instance.ShowCustomIndicator("WEEKMONTHCARD_INDICATOR", go, indicatorGO);
    }

    public void HIdeDialogIndicator()
    {
        GameObject go = null;
        if (this != null)
        {
            go = gameObject;
        }
        NetIndicatorManager.Instance.HIdeCustomIndicator("WEEKMONTHCARD_INDICATOR", go);
    }

    public void checkIAPInitializ()
    {
        // The mediator polls this every 0.1 s. Once IAP is initialized, the indicator is hidden,
        // the list is refreshed and the poll stops itself.
        if (PaymentProxy.Instance.isIAPInitialized())
        {
            HIdeDialogIndicator();
            RefreshIapList();
            CancelInvoke("checkIAPInitializ");
        }
    }

    public void OnDestroy()
    {
        // If the poll is still running, the indicator is still up, so it is hidden before the view
        // goes.
        if (IsInvoking("checkIAPInitializ"))
        {
            HIdeDialogIndicator();
        }
        CancelInvoke();
    }
}

public class WeekMonthCardViewItem : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descLabel;
    public UISprite iconSprite;

    public UILabel goldLabel;

    public UILabel priceLabel;

    public UILabel claimLabel;
    public GameObject buyButtonGO;
    public GameObject claimButtonGO;
    public UILabel remainTimeLabel;
    public UILabel timeLabel;
    public UISprite clockIcon;
    public UIPanel ribbenPanel;
    /// <summary>
    /// Lets UpdateCardTime switch to the claimable state once, instead of every second; it is
    /// cleared whenever the countdown state is shown.
    /// </summary>
    bool isStatusUpdated = false;

    private IapGDS iapGDS_;
    public IapGDS iapGDS
    {
        get
        {
            return iapGDS_;
        }
        set
        {
            this.iapGDS_ = value;
        }
    }

    /// <summary>
    /// Set by initUI, and every later call branches on it; a type other than the four cards makes
    /// them all do nothing.
    /// </summary>
    IAPTypeConstants type;
    string RemainTime;

    /// <summary>
    /// Filled by ParseReward in initCardUI; reward[0][2] is read as the daily gold.
    /// </summary>
    int[][] reward;

    /// <summary>
    /// Must run before setData, whose setCardData reads the iapGDS and reward that initCardUI sets.
    /// </summary>
    public void initUI(IapGDS gds)
    {
        type = (IAPTypeConstants)gds.iap_type;
        RemainTime = I18n.T("common.remaining_days");
        if (type == IAPTypeConstants.WEEK_CARD)
        {
            initCardUI(gds, "week_card");
        }
        else if (type == IAPTypeConstants.MONTH_CARD)
        {
            initCardUI(gds, "month_card");
        }
        else if (type == IAPTypeConstants.QUARTER_CARD)
        {
            initCardUI(gds, "quarter_card");
        }
        else if (type == IAPTypeConstants.YEAR_CARD)
        {
            initCardUI(gds, "year_card");
        }
    }

    public void setData(int depth)
    {
        ribbenPanel.depth = depth;

        // The day count is the multiplier on the gold label, e.g. a month card with daily gold 500
        // reads 500 (formatted by FormatWithComma) followed by " x 30".
        if (type == IAPTypeConstants.WEEK_CARD)
        {
            setCardData(7);
        }
        else if (type == IAPTypeConstants.MONTH_CARD)
        {
            setCardData(30);
        }
        else if (type == IAPTypeConstants.QUARTER_CARD)
        {
            setCardData(90);
        }
        else if (type == IAPTypeConstants.YEAR_CARD)
        {
            setCardData(365);
        }

        updateStatus();
    }

    public void updateStatus()
    {
        // Each card type reads its own end time and claim flag from the payment proxy.
        if (type == IAPTypeConstants.WEEK_CARD)
        {
            updateCardStatus(PaymentProxy.Instance.weekly_card_end_time, PaymentProxy.Instance.isWeekCardClaim());
        }
        else if (type == IAPTypeConstants.MONTH_CARD)
        {
            updateCardStatus(PaymentProxy.Instance.monthly_card_end_time, PaymentProxy.Instance.isMonthCardClaim());
        }
        else if (type == IAPTypeConstants.QUARTER_CARD)
        {
            updateCardStatus(PaymentProxy.Instance.quarterly_card_end_time, PaymentProxy.Instance.isQuarterCardClaim());
        }
        else if (type == IAPTypeConstants.YEAR_CARD)
        {
            updateCardStatus(PaymentProxy.Instance.yearly_card_end_time, PaymentProxy.Instance.isYearCardClaim());
        }
    }

    /// <summary>
    /// Runs every second through the InvokeRepeating in updateCardStatus and stops itself once the
    /// card's end time passes.
    /// </summary>
    public void UpdateTime()
    {
        if (type == IAPTypeConstants.WEEK_CARD)
        {
            UpdateCardTime(PaymentProxy.Instance.weekly_card_end_time, PaymentProxy.Instance.getRemainWeekTime(), PaymentProxy.Instance.isWeekCardClaim());
        }
        else if (type == IAPTypeConstants.MONTH_CARD)
        {
            UpdateCardTime(PaymentProxy.Instance.monthly_card_end_time, PaymentProxy.Instance.getRemainMonthTime(), PaymentProxy.Instance.isMonthCardClaim());
        }
        else if (type == IAPTypeConstants.QUARTER_CARD)
        {
            UpdateCardTime(PaymentProxy.Instance.quarterly_card_end_time, PaymentProxy.Instance.getRemainQuarterTime(), PaymentProxy.Instance.isQuarterCardClaim());
        }
        else if (type == IAPTypeConstants.YEAR_CARD)
        {
            UpdateCardTime(PaymentProxy.Instance.yearly_card_end_time, PaymentProxy.Instance.getRemainYearTime(), PaymentProxy.Instance.isYearCardClaim());
        }
    }

    private void SendBigShipUpdateNotification()
    {
        Facade.Instance.SendNotification(new DefaultNotication("update_bigship_claimed_status"));
    }

    public void OnClickBuyButton()
    {
        // When isCanBuy is false, no purchase starts and a toast is shown instead.
        if (PaymentProxy.Instance.isCanBuy())
        {
            IapVO vo = new IapVO(iapGDS.iap_id, 0, 0, iapGDS, -1);
            PaymentProxy.Instance.BuyProductID(PaymentProxy.Instance.getPrefabProductID(iapGDS), iapGDS.iap_id, vo);
        }
        else
        {
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.membercards.onlyone"), "common_tanhao", 0);
        }
    }

    public void OnClickClaimButton()
    {
        // The button stays disabled during the request. Success re-enables it and refreshes the
        // state; failure only re-enables it. The this != null checks skip the work if the item was
        // destroyed before the reply.
        var button = claimButtonGO.GetComponent<UIButton>();
        Utils.disabledButton(button);
        NetProxy.Instance.OnDrawGoldByCard(iapGDS.iap_id, delegate
        {
            if (this != null)
            {
                Utils.enabledButton(button);
                updateStatus();
            }
        }, delegate
        {
            if (this != null)
            {
                Utils.enabledButton(button);
            }
        });
    }

    public void OnDestroy()
    {
        // Stops the repeating UpdateTime timer.
        CancelInvoke();
    }

    #region private methods

    void initCardUI(IapGDS iapGDS, string spriteName)
    {
        // A null card leaves the item's fields unchanged.
        if (iapGDS == null)
        {
            return;
        }
        this.iapGDS = iapGDS;

        iapGDS.ParseReward(out reward);

        string goldStr = iapGDS.iap_gold.FormatWithComma();
        string daliyGoldStr = reward[0][2].FormatWithComma();

        Dictionary<string, object> dict = new Dictionary<string, object>();
        // The description takes start_gold from iap_gold and daily_gold from the first reward
        // entry.
        dict["start_gold"] = goldStr;
        dict["daily_gold"] = daliyGoldStr;

        string descStr = I18n.T("common.membercards.desc", dict);
        // In the Arabic build, the icon is flipped and the text is converted and wrapped to the
        // label width by GKRTL, with the label's own rtlConvert turned off.
        if (AppVersion.IS_ARABIC_VERSION)
        {
            iconSprite.flip = UIBasicSprite.Flip.Horizontally;
            descLabel.rtlConvert = false;
            descLabel.text = "[242217]" + GKRTL.MultilineConvert(descLabel, descStr, descLabel.width);
        }
        else
        {
            descLabel.text = "[242217]" + descStr;
        }

        claimLabel.text = I18n.T("common.claim");
        iconSprite.spriteName = spriteName;
    }

    void setCardData(int count)
    {
        titleLabel.text = I18n.T(iapGDS.iap_name);
        goldLabel.text = reward[0][2].FormatWithComma() + " x " + count;

        priceLabel.rtlConvert = false;
        priceLabel.text = PaymentProxy.Instance.localizedPriceString(PaymentProxy.Instance.getPrefabProductID(iapGDS));
    }

    void updateCardStatus(int endTime, bool isCardClaim)
    {
        int now = Settings.ServerTime;
        // Once server time reaches the end time, the card counts as inactive and only buy is
        // shown; otherwise claim and the remaining days show.
        if (now >= endTime)
        {
            buyButtonGO.SetActive(true);
            claimButtonGO.SetActive(false);
            remainTimeLabel.gameObject.SetActive(false);
        }
        else
        {
            buyButtonGO.SetActive(false);
            claimButtonGO.SetActive(true);
            remainTimeLabel.gameObject.SetActive(true);
            // With the claim flag set, the claim label shows and the button is enabled. Otherwise
            // a clock and countdown show, the button is disabled and isStatusUpdated is cleared,
            // so UpdateTime switches the UI once the flag turns true.
            if (isCardClaim)
            {
                claimLabel.text = I18n.T("common.claim");
                claimLabel.gameObject.SetActive(true);
                clockIcon.gameObject.SetActive(false);
                timeLabel.gameObject.SetActive(false);
                Utils.enabledButton(claimButtonGO.GetComponent<UIButton>());
            }
            else
            {
                claimLabel.gameObject.SetActive(false);
                clockIcon.gameObject.SetActive(true);
                timeLabel.gameObject.SetActive(true);
                Utils.ConnectLabelAndIco(claimButtonGO.GetComponent<UISprite>().width, clockIcon, timeLabel);
                Utils.disabledButton(claimButtonGO.GetComponent<UIButton>());
                timeLabel.text = string.Empty;
                isStatusUpdated = false;
            }

            // This check keeps a single repeating timer, even though UpdateCardTime calls
            // updateCardStatus again.
            if (!IsInvoking("UpdateTime"))
            {
                InvokeRepeating("UpdateTime", 0, 1);
            }
        }
    }

    void UpdateCardTime(int endTime, int remainDay, bool isCardClaim)
    {
        int now = Settings.ServerTime;
        // While the card is active, a claimable card refreshes once. Otherwise the countdown from
        // getNextSeconds is shown and remainDay goes through setClaimedRemainTime. Both cases show
        // the remaining days.
        if (now < endTime)
        {
            int seconds = PaymentProxy.Instance.getNextSeconds();
            if (isCardClaim)
            {
                if (!isStatusUpdated)
                {
                    updateCardStatus(endTime, isCardClaim);
                    SendBigShipUpdateNotification();
                    isStatusUpdated = true;
                }
            }
            else
            {
                remainDay = PaymentProxy.Instance.setClaimedRemainTime(remainDay);
                timeLabel.text = Formatter.FormatTime(seconds, false);
            }
            remainTimeLabel.text = RemainTime + ": " + remainDay;
        }
        else
        {
            // After expiry, the item returns to the buy state, the notice is sent and the timer
            // stops.
            updateCardStatus(endTime, isCardClaim);
            SendBigShipUpdateNotification();
            CancelInvoke("UpdateTime");
        }
    }

    #endregion
}

public class WeekMonthCardViewMediator : GKContentMediator
{
    public const string NAME = "WeekMonthCardViewMediator";

    public WeekMonthCardViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        // Stops the view's checkIAPInitializ poll and any pending page callbacks when the mediator
        // is removed.
        this.WeekMonthCardView.CancelInvoke();
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("ship.income.name"));
        // clearData must come first because initData appends pages and dots.
        this.WeekMonthCardView.clearData();
        this.WeekMonthCardView.initData();

        // If IAP is not ready, the indicator is shown, initialization starts and the view polls
        // every 0.1 s. If it is ready with time cards, their states refresh. If it is ready
        // without any, the IAP list is requested.
        if (!PaymentProxy.Instance.isIAPInitialized())
        {
            this.WeekMonthCardView.ShowDialogIndicator();
            PaymentProxy.Instance.InitIAPForLogic();
            this.WeekMonthCardView.InvokeRepeating("checkIAPInitializ", 0.0f, 0.1f);
        }
        else if (PaymentProxy.Instance.iapTimeCardList.Count > 0)
        {
            this.WeekMonthCardView.updateStatus();
        }
        else
        {
            UpdateIapList();
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // Both a completed purchase and the purchase-UI notice refresh the visible card states.
        return new Dictionary<string, Action<INotification>>()
        {
            {"PURCHASE_COMPLETE", PurchaseComplete},
            {"purchaseUIInitialzed", InitIapList},
        };
    }

    private void PurchaseComplete(INotification noti)
    {
        if (this.WeekMonthCardView != null)
        {
            this.WeekMonthCardView.updateStatus();
        }
    }

    private void InitIapList(INotification noti = null)
    {
        if (this.WeekMonthCardView != null)
        {
            this.WeekMonthCardView.updateStatus();
        }
    }

    private void UpdateIapList(INotification noti = null)
    {
        if (this.WeekMonthCardView != null)
        {
            WeekMonthCardView.RefreshIapList();
        }
    }

    /// <summary>
    ///  the typed ViewComponent
    /// </summary>
    public WeekMonthCardView WeekMonthCardView
    {
        get
        {
            // The cast yields null when the view component is not a WeekMonthCardView, so the
            // handlers check for null before use.
            return ViewComponent as WeekMonthCardView;
        }
    }
}
