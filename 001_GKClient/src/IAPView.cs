/*
 * Builds the paged IAP shop. initData fetches the offers for a view type from PaymentProxy,
 * optionally filters them by class, groups them by offer type and cuts each group into pages shown
 * one at a time. Arrows, page-dot taps and drags all go through changePage, which blocks new moves
 * through isPageMoving until setPageUI moves the dot highlight, arrows and title to the focused
 * page. preIDList records each shown offer's remaining limit, so IAPViewMediator can tell whether
 * a refreshed list needs a rebuild. checkIAPInitializ and timeRefreshIapList connect the view to
 * PaymentProxy's store setup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GKClient;
using Spine.Unity;
using SELSAVIO.MVC;
using SELSAVIO;
using System;

[RequireComponent(typeof(__RegisterMediator))]
[ContentID("iapview")]
[Register(typeof(IAPViewMediator))]
public class IAPView : BaseListView
{
    public static int refreshIapTime = 10; 
    private enum MoveState
    {
        none,
        start,
        moving,
        focus,
        end
    }
    private enum MoveDirect
    {
        none,
        left,
        right
    }
    /// <summary>
    /// Move kinds passed to changePage: arrow left, arrow right, a jump to a tapped page dot, and
    /// the start of a drag.
    /// </summary>
    private const int MOVE_TYPE_LEFT = 0;
    private const int MOVE_TYPE_RIGHT = 1;
    private const int MOVE_TYPE_DIRECT = 2;
    private const int MOVE_TYPE_DRAG = 3;
    public UIToggle SendServerRequest_debug;      //是否发送服务器 测试
    public Transform pagePointTemp;
    public Transform pagePointsParent;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject indicator;

    public UILabel lblTitle;
    public UISprite spTitle;

    /// <summary>
    /// Position of the hidden page-dot template, read in Awake; the row of dots is centered on this
    /// x at this y.
    /// </summary>
    private float pagePointCenterX;
    private float pagePointY;

    /// <summary>
    /// Set when a page move starts and cleared in setPageUI, so arrow or dot input is ignored while
    /// the list is still scrolling.
    /// </summary>
    private bool isPageMoving = false;
    private UIPanel pagePointsPanel;

    private List<IAPItemData> itemDataList = new List<IAPItemData>();
    private const bool isFocusConfig = true;
    private int currentIndex = -1;
    private IAPViewTypeConstants type;
    private int iapClass;
    private object lockObject = new object();

    /// <summary>
    /// Maps offer Id to LimitLeft for every offer added by initData. Dictionary.Add throws on a
    /// repeated Id, so clearData has to empty this before initData runs again.
    /// </summary>
    public Dictionary<int, int> preIDList = new Dictionary<int, int>();
    /// <summary>
    /// Set through SetJumpPage; JumpToPage acts only when this value equals IAPIDConstants.QUEUE.
    /// </summary>
    private int jumpPageID = -1;

    private const int MIN_OFFSET = 10;
    private MoveState listMoveState = MoveState.none;
    private MoveDirect listMoveDirect = MoveDirect.none;
    private float preOffsetX;
    private float targetPercent;

    public IAPView()
    {
    }

    public void Awake()
    {
        base.Awake();
        this.isFocusItem = isFocusConfig;

        // Starting a drag counts as a page move. When the drag finishes, setPageUI runs and picks
        // up whichever page the list settled on.
        listView.onListViewDragBegin = onDragBegin;
        listView.onListViewDragFinished = setPageUI;

        pagePointTemp.gameObject.SetActive(false);
        pagePointCenterX = pagePointTemp.transform.localPosition.x;
        pagePointY = pagePointTemp.transform.localPosition.y;
        pagePointsPanel = pagePointsParent.GetComponent<UIPanel>();

        lblTitle.gameObject.SetActive(false);
        spTitle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Groups offers by type in list order; offers of a type that appears again after another type
    /// are appended to that type's existing group.
    /// </summary>
    public void initData(IAPViewTypeConstants type, int iapClass)
    {
        this.type = type;
        this.iapClass = iapClass;
        window.ChangeMaskClickEvent(false);

        initUI();

        // 如果有Indicator 先隐藏
       Indicator indic= this.gameObject.GetComponentInChildren<Indicator>();
       if (null != indic) { indic.gameObject.SetActive(false); }

        Dictionary<int, List<GKClient.IapVO>> typeToList = new Dictionary<int, List<GKClient.IapVO>>();
        List<GKClient.IapVO> voList = PaymentProxy.Instance.getIapList(type);
        // An iapClass of zero or less keeps every offer of the view type.
        if (iapClass > 0)
        {
           
            voList = voList.FindAll(iap => iap.IapGDS.iap_class == iapClass);
            
        }
        // preType starts at a sentinel so the first offer opens a run. Each run of equal types is
        // flushed into typeToList when the type changes, and once more after the loop.
        int preType = -888;
        List<GKClient.IapVO> typeVoList = null;
        foreach (GKClient.IapVO vo in voList)
        {
            vo.GroupIndex = 0;
           
            preIDList.Add(vo.Id, vo.LimitLeft); 
            if (preType != vo.IapGDS.iap_type)
            {
                if (typeVoList != null)
                {
                    if (typeToList.ContainsKey(preType)) typeToList[preType].AddRange(typeVoList);
                    else typeToList.Add(preType, typeVoList);
                }
                typeVoList = new List<GKClient.IapVO>();
                preType = vo.IapGDS.iap_type;
            }
            typeVoList.Add(vo);
        }
        if (typeVoList != null && typeVoList.Count > 0)
        {
            if (typeToList.ContainsKey(preType)) typeToList[preType].AddRange(typeVoList);
            else typeToList.Add(preType, typeVoList);
        }

        // Each group becomes pages: SPECIAL offers one per page, ADVANCE offers two per page and
        // any other type six per page, with the last page holding the remainder. For example, 7
        // offers of a default type give pages of 6 and 1.
        foreach (int key in typeToList.Keys)
        {
            List<GKClient.IapVO> curTypeVoList = typeToList[key];
            switch ((IAPTypeConstants)key)
            {
                case IAPTypeConstants.SPECIAL:
                    {
                        foreach (GKClient.IapVO vo in curTypeVoList)
                        {
                            List<GKClient.IapVO> eachVoList = new List<GKClient.IapVO>();
                            eachVoList.Add(vo);
                            this.itemDataList.Add(new IAPItemData(key, eachVoList));
                        }
                    }
                    break;
                case IAPTypeConstants.ADVANCE:
                    {
                        for (int indexInList = 0; indexInList < curTypeVoList.Count; indexInList = indexInList + 2)
                        {
                            List<GKClient.IapVO> eachVoList = new List<GKClient.IapVO>();
                            for (int indexInRow = 0; indexInRow < 2; indexInRow++)
                            {
                                if (indexInList + indexInRow < curTypeVoList.Count)
                                {
                                    eachVoList.Add(curTypeVoList[indexInList + indexInRow]);
                                }
                            }
                            this.itemDataList.Add(new IAPItemData(key, eachVoList));
                        }
                    }
                    break;
                default:
                    {
                        for (int indexInList = 0; indexInList < curTypeVoList.Count; indexInList = indexInList + 6)
                        {
                            List<GKClient.IapVO> eachVoList = new List<GKClient.IapVO>();
                            for (int indexInRow = 0; indexInRow < 6; indexInRow++)
                            {
                                if (indexInList + indexInRow < curTypeVoList.Count)
                                {
                                    eachVoList.Add(curTypeVoList[indexInList + indexInRow]);
                                }
                            }
                            this.itemDataList.Add(new IAPItemData(key, eachVoList));
                        }
                    }
                    break;
            }
        }

        // The position is reset before reloading so the new pages start from the first. Then the
        // dots, arrows and title are set for that page before the optional jump.
        listView.ResetPosition();
        listView.ReloadData();
        bool show = type == IAPViewTypeConstants.GIFT || type == IAPViewTypeConstants.FUNCTION;
        lblTitle.gameObject.SetActive(show);
        spTitle.gameObject.SetActive(show);

        initPagePoints();
        setPageUI();
        JumpToPage();

        // With no pages the whole window is closed; setPageUI has already returned early in this
        // case.
        if (itemDataList == null || itemDataList.Count == 0)
        {
            GKFrameManager.Instance.Hide(window.id);
        }
    }

    public void setType(IAPViewTypeConstants type, int iapClass)
    {
        this.type = type;
        this.iapClass = iapClass;
    }

    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        var item = (IAPItem)base.ItemForRowAtIndexPath(listView, index);
        // Each page gets its data and a depth one above the page-dot panel, so it draws above the
        // dots.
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
        base.clearData();
        currentIndex = -1;
        itemDataList.Clear();
        preIDList.Clear();
        // DestroyImmediate removes the child at once, so childCount drops on each pass. A deferred
        // Destroy would leave the count unchanged inside this loop.
        while (pagePointsParent.childCount > 0)
        {
            DestroyImmediate(pagePointsParent.GetChild(0).gameObject);
        }
        // Also stops pending setPageUI calls and the checkIAPInitializ poll running on this
        // component.
        CancelInvoke();
    }

    public void OnClickPaymentBuy(GKClient.IapVO iapVO)
    {
        PaymentProxy.Instance.BuyProductID(PaymentProxy.Instance.getPrefabProductID(iapVO), iapVO.IapId, iapVO);
    }

    public void OnClickPaymentMore(GKClient.IapVO iapVO)
    {
        // Opens the reward dialog; its mediator receives this IapVO as creation data.
        GKFrameManager.Instance.Show("iaprewardview_dialog", "iaprewardview_content", iapVO, "bigtransformwindow");
    }

    public void OnClickLeftArrow()
    {
        this.changePage(MOVE_TYPE_LEFT);
    }

    public void OnClickRightArrow()
    {
        this.changePage(MOVE_TYPE_RIGHT);
    }

    public void OnClickPagePoint(GameObject go)
    {
        // initPagePoints names each page dot after its page index, and changePage parses that name
        // back.
        changePage(MOVE_TYPE_DIRECT, go);
    }

    private void onDragBegin()
    {
        changePage(MOVE_TYPE_DRAG);
    }

    private void onDragEnd()
    {
    }

    /// <summary>
    /// Works out the target page from the focused one and starts the move. The arrows clamp at the
    /// ends: right on the last of 4 pages gives 3, which equals the current index, so nothing
    /// happens.
    /// </summary>
    private void changePage(int type, GameObject go = null)
    {
        lock (lockObject)
        {
            if (isPageMoving)
            {
                return;
            }

            int newPageIndex = 0;
            int oldIndex = listView.FocusedItemIndex;
            if (type == MOVE_TYPE_LEFT)
            {
                newPageIndex = oldIndex;
                newPageIndex--;
                if (newPageIndex < 0)
                {
                    newPageIndex = 0;
                }
            }
            else if (type == MOVE_TYPE_RIGHT)
            {
                newPageIndex = oldIndex;
                int itemNum = itemDataList.Count;
                newPageIndex++;
                if (newPageIndex > (itemNum - 1))
                {
                    newPageIndex = itemNum - 1;
                }
            }
            else if (type == MOVE_TYPE_DIRECT)
            {
                newPageIndex = Convert.ToInt32(go.name);
            }
            else if (type == MOVE_TYPE_DRAG)
            {
                // A drag has no known target yet. oldIndex + 1 only makes the index differ, so the
                // move state is entered and the arrows hidden; the drag-finished callback later
                // runs setPageUI.
                newPageIndex = oldIndex + 1;
            }
            if (newPageIndex == oldIndex)
            {
                return;
            }

            isPageMoving = true;
            if (type == MOVE_TYPE_DIRECT)
            {
                int pageCount = itemDataList.Count;
                // Jump time grows with distance: 0.3 s plus 1.7 s times the share of the list
                // crossed. With 5 pages, going from 0 to 4 takes 2.0 s and from 0 to 1 takes 0.725
                // s.
                float delta = 0.3f + 1.7f * Math.Abs(newPageIndex - oldIndex) / (pageCount - 1);
                listView.Focus(newPageIndex, delta);
                hideArrows();
                // setPageUI runs 0.02 s after the scroll ends and clears isPageMoving; the arrow
                // branch below uses 0.5 s and 0.52 s the same way.
                Invoke("setPageUI", delta + 0.02f);
            }
            else if (type == MOVE_TYPE_DRAG)
            {
                hideArrows();
            }
            else
            {
                listView.Focus(newPageIndex, 0.5f);
                hideArrows();
                Invoke("setPageUI", 0.52f);
            }
        }
    }
    private void Update()
    {
    }

    private void setPageUI()
    {
        if (itemDataList == null || itemDataList.Count == 0)
        {
            return;
        }
        // The focused index drives the arrows, the dot highlight and the title. The previous dot's
        // off child is shown again and the new dot's off child is hidden.
        int index = listView.FocusedItemIndex;
        setArrows(index);
        isPageMoving = false;

        if (currentIndex >= 0)
        {
            Transform preFocus = pagePointsParent.Find(currentIndex.ToString());
            if (preFocus != null)
            {
                preFocus.Find("off").gameObject.SetActive(true);
            }
        }

        Transform curFocus = pagePointsParent.Find(index.ToString());
        if (curFocus != null)
        {
            curFocus.Find("off").gameObject.SetActive(false);
        }
        currentIndex = index;

        // The title is the name of the first offer on the focused page.
        setIAPTitle(itemDataList[index].voList[0].Name);
    }

    private void hideArrows()
    {
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
    }

    private void setArrows(int index)
    {
        leftArrow.SetActive(index > 0);
        // The right arrow checks against the number of page dots, which initPagePoints makes equal
        // to the page count.
        rightArrow.SetActive(index < pagePointsParent.childCount - 1);

        // Both arrow tweens restart together only when both arrows are visible, so they move in
        // step.
        if (leftArrow.activeSelf && rightArrow.activeSelf)
        {
            leftArrow.GetComponent<TweenPosition>().ResetToBeginning();
            rightArrow.GetComponent<TweenPosition>().ResetToBeginning();
        }
    }

    private void initPagePoints()
    {
        int pageNum = itemDataList.Count;
        if (pageNum > 0)
        {
            int itemWidth = 38;
            // Dots are 38 units apart and centered on the template x, so 3 pages around x = 0 sit
            // at -38, 0 and 38.
            float leftX = pagePointCenterX - (pageNum - 1) * 0.5f * itemWidth;
            float posY = pagePointY;
            for (var i = 0; i < pageNum; i++)
            {
                var point = GameObject.Instantiate(pagePointTemp);
                point.transform.parent = pagePointsParent;
                point.transform.Reset();
                point.name = i.ToString();
                point.gameObject.SetActive(true);
                point.transform.localPosition = new Vector3(leftX, posY, 0);
                leftX += itemWidth;
            }
        }
    }

    public void ShowDialogIndicator()
    {
        GameObject host = null;
        GameObject indicatorObj = null;
        // Unity's overloaded null check makes a destroyed view compare equal to null; in that case
        // a null host and a null indicator are passed.
        if (this != null)
        {
            host = this.gameObject;
            indicatorObj = indicator;
        }
        NetIndicatorManager.Instance.ShowCustomIndicator("IAPVIEW_INDICATOR", host, indicatorObj);
    }

    public void HIdeDialogIndicator()
    {
        GameObject host = null;
        if (this != null)
        {
            host = this.gameObject;
        }
        NetIndicatorManager.Instance.HIdeCustomIndicator("IAPVIEW_INDICATOR", host);
    }

    public void delayTimeRefreshIapList()
    {
        Invoke("timeRefreshIapList", 1.5f);
    }

    public void checkIAPInitializ()
    {
        // IAPViewMediator polls this every 0.1 s until the store reports it is initialized. Then
        // the indicator is hidden, the list refreshed and the poll cancelled.
        if (PaymentProxy.Instance.isIAPInitialized())
        {
            HIdeDialogIndicator();
            this.timeRefreshIapList();
            CancelInvoke("checkIAPInitializ");
        }
    }

    public void timeRefreshIapList()
    {
        // FUNCTION views request iap type 11 and every other view type requests 0, together with
        // the class filter and the indicator callbacks.
        int iapType = type == IAPViewTypeConstants.FUNCTION ? 11 : 0;
        PaymentProxy.Instance.InitIAPForUI(ShowDialogIndicator, HIdeDialogIndicator, iapClass, iapType);
    }

    public void SetJumpPage(int type)
    {
        jumpPageID = type;
    }

    private void JumpToPage()
    {
        // For QUEUE, the page whose offers include an Id equal to jumpPageID is focused
        // immediately and the page UI is updated.
        IAPIDConstants reqType = (IAPIDConstants)jumpPageID;
        switch (reqType)
        {
            case IAPIDConstants.QUEUE:
                {
                    int count = this.itemDataList.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        if (this.itemDataList[index].voList.Find(a => a.Id == this.jumpPageID) != null)
                        {
                            listView.Focus(index, 0, true);
                            this.setPageUI();
                            break;
                        }
                    }
                }
                break;
        }
    }

    public void OnDestroy()
    {
        // If the poll is still running, the indicator shown by the mediator would stay up, so it
        // is hidden before all invokes are cancelled.
        if (IsInvoking("checkIAPInitializ"))
        {
            HIdeDialogIndicator();
        }
        CancelInvoke();
    }

    public void setIAPTitle(string name)
    {
        lblTitle.text = name;
        // The title background is kept 216 units wider than the label text.
        spTitle.width = lblTitle.width + 216;
    }
}
