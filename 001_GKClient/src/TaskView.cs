/*
 * Shows a tabbed quest panel with a kingdom tab and three timed tabs (personal, alliance and
 * premium), each filling one scrolling list of rows. A tab click sets taskType and calls initData.
 * initData updates the badge counters, empties the list when the tab changed, rebuilds or reuses
 * rows, stacks them top-down and syncs the toggles. On timed tabs the click also asks NetProxy for
 * the list, and its callback calls updateTimeTaskList, which starts a one-second timer; that timer
 * updates the countdown and fetches again when it hits zero. itemList is the shared state, and
 * several methods cast every row to the current tab's row type. Callbacks that can arrive late
 * check both the tab type and `this == null`.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;

[ContentID("taskview_content")]
[SELSAVIO.MVC.Register(typeof(TaskViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class TaskView : GKContent
{
    /// <summary>
    /// Means no tab is chosen. preTaskType starts here, so the first initData always clears the
    /// list, and updateTimeTaskList refuses this value.
    /// </summary>
    public const int TASKTYPE_NONE = -1;
    /// <summary>
    /// The timed tabs use AllianceTaskDailyRewardsType values cast to int, so those values must
    /// differ from 0 and -1 or the tab branches below would collide.
    /// </summary>
    public const int TASKTYPE_KINGDOM = 0;

    /// <summary>
    /// Clip heights passed to resetScrollView; the kingdom tab gets 520 and the timed tabs 408.
    /// Only the timed tabs show allianceTaskObject.
    /// </summary>
    private const int KINGDOM_TASK_SCROLLVIEW_HEIGHT = 520;
    private const int ALLIANCE_TASK_SCROLLVIEW_HEIGHT = 408;

    /// <summary>
    /// Current tab. The click handlers set it before calling initData, and late network callbacks
    /// compare against it to drop stale results.
    /// </summary>
    public int taskType { get; set; }
    /// <summary>
    /// Prefabs cloned by Instantiate when the list needs more rows than it already holds.
    /// </summary>
    public TaskItem taskItem;
    public TaskRecommendItem taskRecommendItem;
    /// <summary>
    /// Parent of every row; its local y is reported to the shadow as both the top and the bottom
    /// item position.
    /// </summary>
    public Transform itemBorder;

    // kingdom and personal toggle
    public UILabel kingdomLabel;
    public UILabel personalLabel;
    public UILabel allianceLabel;
    public UILabel vipLabel;

    /// <summary>
    /// emptyWarning shows whenever the list is empty. lblEmptyWarning shows only on empty timed
    /// tabs, where refreshTimeTaskLefttime fills it with the countdown.
    /// </summary>
    public GameObject emptyWarning;
    public UIPanel scrollViewPanel;
    public UILabel lblEmptyWarning;

    // time tasks
    public AllianceTaskItem allianceTaskItem;
    public GameObject allianceTaskObject;
    public GameObject allianceTaskHelpContent;
    public UIButton allianceTaskHelpButton;
    public UILabel allianceTaskRefreshButtonText;
    public UILabel allianceTaskGoldText;
    public UILabel allianceTaskFreeButtonText;
    public UILabel allianceTaskLefttimeText;
    public UILabel allianceTaskWillFreeText;
    public GameObject allianceTaskHelpBorder;

    /// <summary>
    /// Red dots and counters on the tabs, all set by updateTasksPoint.
    /// </summary>
    public GameObject kingdomPoint;
    public GameObject personalPoint;
    public GameObject personalNumber;
    public UILabel lblPersonalNumber;
    public UISprite lblPersonalNumberBg;
    public GameObject alliancePoint;
    public GameObject allianceNumber;
    public UILabel lblAllianceNumber;
    public UISprite lblAllianceNumberBg;
    public GameObject vipPoint;
    public GameObject vipNumber;
    public UILabel lblVipNumber;
    public UISprite lblVipNumberBg;

    // alliance task help
    public UILabel allianceTaskTipText;
    public UILabel helpTitleText;
    public UISprite helpTitleBg;

    /// <summary>
    /// Shadow that asks this view, through the delegates set in Awake, where the rows start and how
    /// tall they are.
    /// </summary>
    public GKListViewShadow shadow;

    // pre task type
    private int preTaskType = TASKTYPE_NONE;

    // item list
    private List<ViewListItem> itemList;

    /// <summary>
    /// Panel y taken in Awake before any scrolling; scroll offsets are applied relative to it.
    /// </summary>
    private float scrollViewPanelY;

    // time task information
    private int preLeftTime = -1;
    /// <summary>
    /// Button found as the parent of the refresh label; it is disabled while a refresh is pending.
    /// </summary>
    private UIButton refreshBUtton;

    /// <summary>
    /// Server time when the refresh spinners started, or -1 when none are spinning; the countdown
    /// tick stops them once more than 16 seconds have passed.
    /// </summary>
    private int refreshRotationTime = -1;

    public event System.Action OnClaimKingdomItemTransitionComplete;

    public event System.Action<string> onTitleChange;

    /// <summary>
    /// Connects the shadow delegates, then sets up labels once. The itemList null check keeps the
    /// label setup from running again.
    /// </summary>
    public void Awake()
    {
        shadow.GetTopItemY = new GKListViewShadow.GetItemPos(GetTopItemY);
        shadow.GetBottomItemY = new GKListViewShadow.GetItemPos(GetBottomItemY);
        shadow.GetBottomItemHeight = new GKListViewShadow.GetItemPos(GetBottomItemHeight);

        if (itemList == null)
        {
            itemList = new List<ViewListItem>();
            kingdomLabel.text = I18n.T("common.kingdom");
            personalLabel.text = I18n.T("common.personal");
            allianceLabel.text = I18n.T("common.alliance");
            vipLabel.text = I18n.T("common.vip");
            allianceTaskRefreshButtonText.text = I18n.T("common.refresh_now");
            allianceTaskFreeButtonText.text = I18n.T("common.free");
            allianceTaskWillFreeText.text = I18n.T("common.system.refresh");
            allianceTaskTipText.text = I18n.T("tip.alliance_quest_earn");
            helpTitleText.text = I18n.T("common.time_quest");
            // Title background is the label width plus 222 units, so it follows the translated
            // text length.
            helpTitleBg.width = helpTitleText.width + 222;
            scrollViewPanelY = scrollViewPanel.transform.localPosition.y;
            refreshBUtton = allianceTaskRefreshButtonText.transform.parent.GetComponent<UIButton>();
            allianceTaskGoldText.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Returns the row container's y, which is also what GetBottomItemY returns.
    /// </summary>
    private float GetTopItemY()
    {
        return itemBorder.transform.localPosition.y;
    }

    private float GetBottomItemY()
    {
        return itemBorder.transform.localPosition.y;
    }

    /// <summary>
    /// Total list height from the rows' own getHeight. TaskRecommendItem is tested before TaskItem
    /// because it is instantiated as a TaskItem. Rows of any other type add 0.
    /// </summary>
    private float GetBottomItemHeight()
    {
        float height = 0;

        foreach (var item in itemList)
        {
            if (item is TaskRecommendItem)
            {
                height += (item as TaskRecommendItem).getHeight();
            }
            else if (item is TaskItem)
            {
                height += (item as TaskItem).getHeight();
            }
            else if (item is AllianceTaskItem)
            {
                height += (item as AllianceTaskItem).getHeight();
            }
        }

        return height;
    }

    /// <summary>
    /// Sets the clip height and moves the clip center to -height/2, so the visible area spans 0
    /// down to -height; for 520 the center is -260. It then clears the scroll offset, puts the
    /// panel back at its saved y and places the bottom shadow at the clip's lower edge.
    /// </summary>
    private void resetScrollView(int height)
    {
        Vector4 clipRegion = scrollViewPanel.baseClipRegion;
        clipRegion.w = height;
        clipRegion.y = clipRegion.w * -0.5f;
        scrollViewPanel.baseClipRegion = clipRegion;

        scrollViewPanel.clipOffset = Vector2.zero;

        Vector3 position = scrollViewPanel.transform.localPosition;
        position.y = scrollViewPanelY;
        scrollViewPanel.transform.localPosition = position;

        Vector3 bottomPosition = shadow.bottomshadow.transform.localPosition;
        bottomPosition.y = -scrollViewPanel.baseClipRegion.w;
        shadow.bottomshadow.transform.localPosition = bottomPosition;
    }

    /*------------------------------------------------------
    ---public methods
    ------------------------------------------------------*/

    /**
     * generate task items
     */
    public void initData()
    {
        updateTasksPoint();
        clearItemBorder();

        if (taskType == TASKTYPE_KINGDOM)
        {
            refreshKingTask();
        }
        else if (taskType == (int)AllianceTaskDailyRewardsType.ALLIANCE ||
            taskType == (int)AllianceTaskDailyRewardsType.PERSONAL ||
            taskType == (int)AllianceTaskDailyRewardsType.PREMIUM)
        {
            refreshTimeTask();
        }

        // Syncs the toggles last so they reflect the taskType chosen above.
        onToggleType();
    }

    /// <summary>
    /// `this == null` is true for a Unity object already destroyed. Any exception is logged, and
    /// the badges after the failing step keep their old values.
    /// </summary>
    private void updateTasksPoint()
    {
        if (this == null)
        {
            return;
        }

        try
        {
            // kingdom
            TaskVO completedTask = TaskProxy.Instance.getPlayerTasks().Find(t =>
                t.isTaskCompleted()
            );
            // The dot shows if at least one kingdom task is completed.
            kingdomPoint.SetActive(completedTask != null);

            // alliance
            AllianceTaskVO completedAllianceTask = TaskProxy.Instance.getPlayerAllianceTasks().Find(t =>
                t.isTaskCompleted()
            );
            // Counts tasks in the closing state; the alliance counter shows "0" whenever
            // allianceID is not positive, whatever the count.
            int closingTask = TaskProxy.Instance.getPlayerAllianceTasks().FindAll(t =>
                t.isTaskClosing()
            ).Count;
            alliancePoint.SetActive(completedAllianceTask != null);
            lblAllianceNumber.text = PlayerProxy.Instance.allianceID > 0 ? closingTask.ToString() : "0";

            // personal
            AllianceTaskVO completedPersonalTask = TaskProxy.Instance.getPlayerPersonalTasks().Find(t =>
                t.isTaskCompleted()
            );
            closingTask = TaskProxy.Instance.getPlayerPersonalTasks().FindAll(t =>
                t.isTaskClosing()
            ).Count;
            personalPoint.SetActive(completedPersonalTask != null);
            lblPersonalNumber.text = closingTask.ToString();

            // viptask
            AllianceTaskVO completedVipTask = TaskProxy.Instance.getPlayerVipTasks().Find(t =>
                t.isTaskCompleted()
            );
            closingTask = TaskProxy.Instance.getPlayerVipTasks().FindAll(t =>
                t.isTaskClosing()
            ).Count;
            vipPoint.SetActive(completedVipTask != null);
            // The premium counter shows "0" unless VIP is active.
            lblVipNumber.text = VIPProxy.Instance.isVipActive() ? closingTask.ToString() : "0";

            // Each counter background is the label width plus 26 units.
            lblAllianceNumberBg.width = lblAllianceNumber.width + 26;
            lblPersonalNumberBg.width = lblPersonalNumber.width + 26;
            lblVipNumberBg.width = lblVipNumber.width + 26;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Destroys the rows only when the tab type differs from the one they were built for;
    /// refreshing the same tab keeps them for reuse.
    /// </summary>
    private void clearItemBorder()
    {
        if (preTaskType != taskType)
        {
            preTaskType = taskType;
            clearData();
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, but the list is emptied at once so later code
    /// in this frame sees no rows.
    /// </summary>
    private void clearData()
    {
        if (itemList != null)
        {
            foreach (ViewListItem i in itemList)
            {
                Destroy(i.gameObject);
            }

            itemList.Clear();
        }
    }

    /// <summary>
    /// The kingdom tab uses the taller clip and hides the timed-task header. The title is raised
    /// before the rows are built and then stacked.
    /// </summary>
    private void refreshKingTask()
    {
        resetScrollView(KINGDOM_TASK_SCROLLVIEW_HEIGHT);

        allianceTaskObject.SetActive(false);
        if (onTitleChange != null)
        {
            onTitleChange(I18n.T("common.kingdom_quest"));
        }
        refreshKingdomTaskItems(TaskProxy.Instance.getPlayerTasks());
        refreshKingdomTasksTransform();
    }

    /// <summary>
    /// Walks the tasks in order and skips tasks without TaskGDS or hidden by level. Slot i reuses
    /// existing row i, or a new row is cloned and appended. A reused row keeps the prefab it was
    /// cloned from; only new rows choose between the recommend and plain prefab. Only the first
    /// completed task gets initData(taskVO, true): with tasks [A done, B done], A gets true and B
    /// gets false.
    /// </summary>
    public void refreshKingdomTaskItems(List<TaskVO> dataList)
    {
        int i = 0;
        int count = itemList.Count;
        TaskItem item = null;
        bool isReward = false;
        foreach (TaskVO taskVO in dataList)
        {
            if (taskVO.TaskGDS == null)
            {
                continue;
            }

            if (isTaskHide(taskVO))
            {
                continue;
            }

            if (i < count)
            {
                item = (TaskItem)itemList[i];
            }
            else
            {
                TaskGDS gds = TaskProxy.Instance.getTaskGDS(taskVO, true);
                if (gds != null)
                {
                    if (TaskProxy.Instance.isRecommend(gds))
                    {
                        item = GameObject.Instantiate<TaskItem>(taskRecommendItem);
                    }
                    else
                    {
                        item = GameObject.Instantiate<TaskItem>(taskItem);
                    }

                    item.transform.parent = itemBorder.transform;
                    item.initUI();
                    itemList.Add(item);
                }
            }

            if (!isReward && taskVO.isTaskCompleted())
            {
                item.initData(taskVO, true);
                isReward = true;
            }
            else
            {
                item.initData(taskVO);
            }
            i++;
        }

        // Drops rows beyond the visible tasks. For example, with 5 old rows and 3 tasks shown,
        // rows 3 and 4 are destroyed and RemoveRange(3, 2) trims the list.
        if (i < count)
        {
            for (int j = i; j < count; j++)
            {
                GameObject.Destroy(itemList[j].gameObject);
            }

            itemList.RemoveRange(i, itemList.Count - i);
        }

        emptyWarning.SetActive(itemList.Count == 0);
        // The text label is hidden on the kingdom tab; only the warning object shows when empty.
        lblEmptyWarning.gameObject.SetActive(false);

        // Scroll bounds use the clip width and the summed row heights, so they must be recomputed
        // after rows are added or removed.
        Utils.UpdateUIScrollViewBounds(scrollViewPanel.GetComponent<UIScrollView>(), scrollViewPanel.finalClipRegion.z, GetBottomItemHeight());
    }

    /// <summary>
    /// A completed task is always shown. Otherwise the task is hidden outside [start_lv, end_lv];
    /// at level 10 with start_lv 12, it is hidden.
    /// </summary>
    private bool isTaskHide(TaskVO item)
    {
        // hide task -> player level < start_lv or player level > end_lv
        return !item.isTaskCompleted() &&
            (item.TaskGDS.start_lv > PlayerProxy.Instance.Level ||
                item.TaskGDS.end_lv < PlayerProxy.Instance.Level);
    }

    /// <summary>
    /// Stacks rows downward from y = 0, each placed below the previous one's height. It returns at
    /// the first non-TaskItem row without updating the shadow.
    /// </summary>
    public void refreshKingdomTasksTransform()
    {
        float y = 0f;
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (!(itemList[i] is TaskItem))
            {
                return;
            }
            Vector3 gridPosition = itemList[i].transform.localPosition;
            gridPosition.x = 0;
            gridPosition.y = y;
            itemList[i].transform.localPosition = gridPosition;
            y -= ((TaskItem)itemList[i]).getHeight();
        }
        shadow.UpdateShadow();
    }

    /// <summary>
    /// Uses the shorter clip, shows the header with help collapsed, and sets the tab title.
    /// </summary>
    private void refreshTimeTask()
    {
        resetScrollView(ALLIANCE_TASK_SCROLLVIEW_HEIGHT);

        allianceTaskObject.SetActive(true);
        allianceTaskHelpContent.SetActive(false);
        allianceTaskHelpButton.gameObject.SetActive(!allianceTaskHelpContent.activeSelf);
        if (onTitleChange != null)
        {
            if (taskType == (int)AllianceTaskDailyRewardsType.PERSONAL)
            {
                onTitleChange(I18n.T("common.personal_quest"));
            }
            else if (taskType == (int)AllianceTaskDailyRewardsType.ALLIANCE)
            {
                onTitleChange(I18n.T("common.alliance_quest"));
            }
            else if(taskType == (int)AllianceTaskDailyRewardsType.PREMIUM)
            {
                onTitleChange(I18n.T("common.vip_quest"));
            }
        }
        setTimeTaskHelp();
        // Passes the current taskType, so the type check inside passes. This first draw uses the
        // list TaskProxy already holds, before any server reply.
        updateTimeTaskList(taskType);
    }

    /// <summary>
    /// Lays out the help panel top-down with a running cursor lHeight that starts at content1's y
    /// and moves down. Each icon is centred on the cursor (height &gt;&gt; 1 is half), and text
    /// blocks leave a 20-unit gap after them. With content1 at 0 and height 100, the cursor goes to
    /// -120; a 60-high icon is then centred at -150 and the cursor moves to -180. The children must
    /// carry these exact names, since Transform.Find returns null otherwise.
    /// </summary>
    private void setTimeTaskHelp()
    {
        // The same dictionary fills the tab-name placeholder in all three help texts.
        Transform content_0 = allianceTaskHelpBorder.transform.Find("content1");
        UILabel l0 = content_0.GetComponent<UILabel>();
        Dictionary<string, object> questTypes = getQuestTypeString();
        l0.text = I18n.T("content.alliance_quest_help1", questTypes);
        float lHeight = content_0.localPosition.y;
        lHeight -= l0.height + 20;

        Transform ico_Master = allianceTaskHelpBorder.transform.Find("ico_master");
        Transform text_Master = ico_Master.Find("task_type_master");
        UILabel lMaster = text_Master.GetComponent<UILabel>();
        lMaster.text = I18n.T("common.master_quest");

        UISprite sMaster = ico_Master.GetComponent<UISprite>();
        Vector3 pMaster = ico_Master.localPosition;
        pMaster.y = lHeight - (sMaster.height >> 1);
        ico_Master.localPosition = pMaster;

        lHeight -= sMaster.height;

        Transform ico_Expert = allianceTaskHelpBorder.transform.Find("ico_experts");
        Transform text_Expert = ico_Expert.Find("task_type_experts");
        UILabel lExpert = text_Expert.GetComponent<UILabel>();
        lExpert.text = I18n.T("common.experts_quest");

        UISprite sExpert = ico_Expert.GetComponent<UISprite>();
        Vector3 pExpert = ico_Expert.localPosition;
        pExpert.y = lHeight - (sExpert.height >> 1);
        ico_Expert.localPosition = pExpert;

        lHeight -= sExpert.height;

        Transform ico_Rare = allianceTaskHelpBorder.transform.Find("ico_rare");
        Transform text_Rare = ico_Rare.Find("task_type_rare");
        UILabel lRare = text_Rare.GetComponent<UILabel>();
        lRare.text = I18n.T("common.rare_quest");

        UISprite sRare = ico_Rare.GetComponent<UISprite>();
        Vector3 pRare = ico_Rare.localPosition;
        pRare.y = lHeight - (sRare.height >> 1);
        ico_Rare.localPosition = pRare;

        lHeight -= sRare.height;

        Transform ico_Unusual = allianceTaskHelpBorder.transform.Find("ico_unusual");
        Transform text_Unusual = ico_Unusual.Find("task_type_unusual");
        UILabel lUnusual = text_Unusual.GetComponent<UILabel>();
        lUnusual.text = I18n.T("common.unusual_quest");

        UISprite sUnusual = ico_Unusual.GetComponent<UISprite>();
        Vector3 pUnusual = ico_Unusual.localPosition;
        pUnusual.y = lHeight - (sUnusual.height >> 1);
        ico_Unusual.localPosition = pUnusual;

        lHeight -= sUnusual.height;

        Transform ico_Normal = allianceTaskHelpBorder.transform.Find("ico_normal");
        Transform text_Normal = ico_Normal.Find("task_type_normal");
        UILabel lNormal = text_Normal.GetComponent<UILabel>();
        lNormal.text = I18n.T("common.normal_quest");

        UISprite sNormal = ico_Normal.GetComponent<UISprite>();
        Vector3 pNormal = ico_Normal.localPosition;
        pNormal.y = lHeight - (sNormal.height >> 1);
        ico_Normal.localPosition = pNormal;

        lHeight -= sNormal.height;

        Transform ico_Base = allianceTaskHelpBorder.transform.Find("ico_base");
        Transform text_Base = ico_Base.Find("task_type_base");
        UILabel lBase = text_Base.GetComponent<UILabel>();
        lBase.text = I18n.T("common.base_quest");

        UISprite sBase = ico_Base.GetComponent<UISprite>();
        Vector3 pBase = ico_Base.localPosition;
        pBase.y = lHeight - (sBase.height >> 1);
        ico_Base.localPosition = pBase;

        // The extra 20 separates the last icon from the second text block.
        lHeight -= sBase.height + 20;

        Transform content_1 = allianceTaskHelpBorder.transform.Find("content2");
        UILabel l1 = content_1.GetComponent<UILabel>();
        l1.text = I18n.T("content.alliance_quest_help2", questTypes);
        Vector3 pContent1 = content_1.localPosition;
        pContent1.y = lHeight;
        content_1.localPosition = pContent1;

        lHeight -= l1.height + 20;

        Transform ico_Special = allianceTaskHelpBorder.transform.Find("ico_special");
        Transform text_Special = ico_Special.Find("task_type_special");
        UILabel lSpecial = text_Special.GetComponent<UILabel>();
        lSpecial.text = I18n.T("common.special_quest");

        UISprite sSpecial = ico_Special.GetComponent<UISprite>();
        Vector3 pSpecial = ico_Special.localPosition;
        pSpecial.y = lHeight - (sSpecial.height >> 1);
        ico_Special.localPosition = pSpecial;

        lHeight -= sSpecial.height + 20;

        Transform content_2 = allianceTaskHelpBorder.transform.Find("content3");
        UILabel l2 = content_2.GetComponent<UILabel>();
        l2.text = I18n.T("content.alliance_quest_help3", questTypes);
        Vector3 pContent2 = content_2.localPosition;
        pContent2.y = lHeight;
        content_2.localPosition = pContent2;

        lHeight -= l2.height + 20;

        // The collider spans the whole laid-out height: size.y is the cursor's distance below 0,
        // and the center is half of it down, so it covers 0 to lHeight.
        BoxCollider ComponentBg = allianceTaskHelpBorder.GetComponent<BoxCollider>();
        Vector3 sComponentBg = ComponentBg.size;
        sComponentBg.y = -lHeight;
        ComponentBg.size = sComponentBg;

        Vector3 pComponentBg = ComponentBg.center;
        pComponentBg.y = sComponentBg.y * -0.5f;
        ComponentBg.center = pComponentBg;
    }

    /// <summary>
    /// Drops calls for a tab that is no longer shown, such as a late server reply after the user
    /// switched tabs.
    /// </summary>
    private void updateTimeTaskList(int type)
    {

        if (taskType != type)
        {
            return;
        }

        //CAUTION!!! COMPONENT MAY BE FORCEDLY DESTROYED WHEN IT IS TRIGGERED
        if (this == null || taskType == TASKTYPE_KINGDOM || taskType == TASKTYPE_NONE)
        {
            return;
        }

        // Rows are rebuilt before layout, and layout comes before the button states, which read
        // the rows' tasks.
        refreshTimeTaskItems();

        refreshTimeTasksTransform();
        setTaskItemButtons();

        allianceTaskRefreshButtonText.gameObject.SetActive(true);
        allianceTaskFreeButtonText.gameObject.SetActive(false);
        allianceTaskLefttimeText.gameObject.SetActive(true);
        allianceTaskWillFreeText.gameObject.SetActive(true);

        // IsInvoking keeps a single one-second timer; it starts at once and runs until
        // CancelInvoke in OnDestroy.
        if (!IsInvoking("refreshTimeTaskLefttime"))
        {
            InvokeRepeating("refreshTimeTaskLefttime", 0, 1);
        }

    }
	
	/// <summary>
	/// A null list is treated as empty, so all old rows get removed. Rows are reused by index as on
	/// the kingdom tab, and every reused row gets fresh data.
	/// </summary>
	private void refreshTimeTaskItems()
    {
        List<AllianceTaskVO> dataList = TaskProxy.Instance.getTimeTaskList(taskType);

        if (dataList == null)
        {
            dataList = new List<AllianceTaskVO>();
        }

        int i = 0;
        int count = itemList.Count;
        AllianceTaskItem item = null;
        foreach (AllianceTaskVO allianceTaskVO in dataList)
        {
            if (allianceTaskVO.Gds == null)
            {
                continue;
            }

            if (i < count)
            {
                item = (AllianceTaskItem)itemList[i];
                item.initData(allianceTaskVO);
            }
            else
            {
                item = GameObject.Instantiate<AllianceTaskItem>(allianceTaskItem);
                item.transform.parent = itemBorder.transform;
                item.initUI();
                item.initData(allianceTaskVO);
                itemList.Add(item);
            }

            i++;
        }

        // j equals i and never changes, so each pass removes the row now at index i until only i
        // rows remain. A row whose accept animation is still playing is re-appended after the loop
        // instead of destroyed; if several are, the last one found is kept.
        if (i < count)
        {
            int j = i;
            AllianceTaskItem acceptingItem = null;
            while (itemList.Count > j)
            {
                AllianceTaskItem removeItem = itemList[i] as AllianceTaskItem;
                itemList.Remove(removeItem);
                if (removeItem.isAcceptAnimation())
                {
                    acceptingItem = removeItem;
                }
                else
                {
                    DestroyImmediate(removeItem.gameObject);
                }
            }

            if (acceptingItem != null)
            {
                itemList.Add(acceptingItem);
            }
        }

        emptyWarning.SetActive(itemList.Count == 0);
        // Both warnings show on an empty timed tab, so the countdown text in lblEmptyWarning is
        // visible.
        lblEmptyWarning.gameObject.SetActive(itemList.Count == 0);

        Utils.UpdateUIScrollViewBounds(scrollViewPanel.GetComponent<UIScrollView>(), scrollViewPanel.finalClipRegion.z, GetBottomItemHeight());
    }

    /// <summary>
    /// Same downward stacking as the kingdom tab; any failure is logged instead of thrown.
    /// </summary>
    private void refreshTimeTasksTransform()
    {
        try
        {
            float y = 0;
            for (int i = 0; i < itemList.Count; ++i)
            {
                if (!(itemList[i] is AllianceTaskItem))
                {
                    return;
                }
                Vector3 gridPosition = itemList[i].transform.localPosition;
                gridPosition.x = 0;
                gridPosition.y = y;
                itemList[i].transform.localPosition = gridPosition;
                y -= ((AllianceTaskItem)itemList[i]).getHeight();
            }
            shadow.UpdateShadow();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// If any task is opened, closing tasks get disabled buttons and the rest enabled; if none is
    /// opened, every button is enabled. Every row is cast to AllianceTaskItem, so on the kingdom
    /// tab the cast throws and is only logged.
    /// </summary>
    public void setTaskItemButtons()
    {
        try
        {
            bool isRefreshing = false;

            foreach (ViewListItem item in itemList)
            {
                AllianceTaskItem allianceItem = (AllianceTaskItem)item;
                if (allianceItem.taskVO.isTaskOpened())
                {
                    isRefreshing = true;
                    break;
                }
            }

            if (isRefreshing)
            {
                foreach (ViewListItem item in itemList)
                {
                    AllianceTaskItem allianceItem = (AllianceTaskItem)item;
                    if (allianceItem.taskVO.isTaskClosing())
                    {
                        allianceItem.disableButton();
                    }
                    else
                    {
                        allianceItem.enabledButton();
                    }
                }
            }
            else
            {
                foreach (ViewListItem item in itemList)
                {
                    AllianceTaskItem allianceItem = (AllianceTaskItem)item;
                    allianceItem.enabledButton();
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Sums each row's accepting height for the current tab's row type, and returns 0 when no tab
    /// is chosen.
    /// </summary>
    private float getAllItemsAcceptingHeight()
    {
        float height = 0f;
        if (taskType == TASKTYPE_KINGDOM)
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                height += ((TaskItem)itemList[i]).getAcceptingHeight();
            }
        }
        else if (taskType == (int)AllianceTaskDailyRewardsType.PERSONAL ||
                taskType == (int)AllianceTaskDailyRewardsType.ALLIANCE ||
                taskType == (int)AllianceTaskDailyRewardsType.PREMIUM)
        {
            for (int i = 0; i < itemList.Count; ++i)
            {
                height += ((AllianceTaskItem)itemList[i]).getAcceptingHeight();
            }
        }

        return height;
    }

    /// <summary>
    /// Scrolls so an expanded row stays visible. itemPositionY is the row's distance below the
    /// viewport top. If the row is above the top, the view aligns to its top; if its bottom is past
    /// the clip height, it aligns to its bottom; if all rows end above the viewport bottom, it
    /// pulls up. The offset is then capped at 0. For example, with offset -100, row y -400, height
    /// 150 and clip 408, the distance is 300 and 450 exceeds 408, so the new offset is 408 - 150 -
    /// 400 = -142.
    /// </summary>
    public void setItemExpendChangedPosition(object item)
    {
        try
        {
            //*************
            // note: did not refresh bottom position.
            //*************

            Vector2 clipOffset = scrollViewPanel.clipOffset;
            Vector4 clipRange = scrollViewPanel.finalClipRegion;

            Vector3 itemPosition = Vector3.zero;
            float itemHeight = 1f;
            if (item is TaskItem)
            {
                itemPosition = ((TaskItem)item).transform.localPosition;
                itemHeight = ((TaskItem)item).getAcceptingHeight();
            }
            else if (item is AllianceTaskItem)
            {
                itemPosition = ((AllianceTaskItem)item).transform.localPosition;
                itemHeight = ((AllianceTaskItem)item).getAcceptingHeight();
            }

            float allItemsAcceptingHeight = getAllItemsAcceptingHeight();

            float itemPositionY = clipOffset.y - itemPosition.y;
            float newClipOffsetY = clipOffset.y;
            if (itemPositionY < 0)
            {
                newClipOffsetY = itemPosition.y;
            }
            else if (itemPositionY + itemHeight > clipRange.w)
            {
                newClipOffsetY = clipRange.w - itemHeight + itemPosition.y;
            }
            else if (clipOffset.y + allItemsAcceptingHeight < clipRange.w)
            {
                newClipOffsetY = clipRange.w - allItemsAcceptingHeight;
            }

            if (newClipOffsetY > 0)
            {
                newClipOffsetY = 0;
            }

            clipOffset.y = newClipOffsetY;
            scrollViewPanel.clipOffset = clipOffset;

            // panel move.
            Vector3 position = scrollViewPanel.transform.localPosition;
            // The panel moves opposite to the clip offset, so the content stays in place relative
            // to the clip.
            position.y = scrollViewPanelY - newClipOffsetY;
            scrollViewPanel.transform.localPosition = position;

            // A SpringPanel moves the panel toward its target, so the target must match the new
            // position or the panel would drift back.
            SpringPanel springPanel = scrollViewPanel.transform.GetComponent<SpringPanel>();
            if (springPanel != null)
            {
                Vector3 v = springPanel.target;
                v.y = position.y;
                springPanel.target = v;
            }

            Utils.UpdateUIScrollViewBounds(scrollViewPanel.GetComponent<UIScrollView>(), scrollViewPanel.finalClipRegion.z, GetBottomItemHeight());
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /*
     * Parallel_Message_Processing
     * sent from kingdomTaskItem
     * used by TaskViewMediator
     */
    public void OnClaimKingdomItemTransitionCompleteMessage()
    {
        // Parallel_Message_Processing
        if (OnClaimKingdomItemTransitionComplete != null)
        {
            OnClaimKingdomItemTransitionComplete();
        }
    }

    /// <summary>
    /// Runs every second: it shows the time left until refresh (floored at 0) and places the "will
    /// refresh" text to the left of the countdown with an 8-unit gap. The Arabic build offsets by
    /// half widths of both labels instead.
    /// </summary>
    protected void refreshTimeTaskLefttime()
    {
        int times = System.Math.Max(TaskProxy.Instance.getTimeTaskRefreshTime(taskType) - Settings.ServerTime, 0);
        allianceTaskLefttimeText.text = Formatter.FormatTime(times, false);
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            allianceTaskWillFreeText.transform.localPosition = new Vector3(
            allianceTaskLefttimeText.transform.localPosition.x -
            allianceTaskLefttimeText.width / 2 -
            allianceTaskWillFreeText.width / 2 - 8,
            allianceTaskWillFreeText.transform.localPosition.y, 0);
        }
        else
        {
            allianceTaskWillFreeText.transform.localPosition = new Vector3(
            allianceTaskLefttimeText.transform.localPosition.x -
            allianceTaskLefttimeText.width - 8,
            allianceTaskWillFreeText.transform.localPosition.y, 0);
        }

        // Stops spinners left running over 16 seconds since refreshBegin, for example when no
        // reply came.
        if (refreshRotationTime != -1 && Settings.ServerTime - refreshRotationTime > 16)
        {
            stopRefreshRotation();
        }

        // refreshing now...
        if (lblEmptyWarning.gameObject.activeSelf)
        {
            lblEmptyWarning.text = I18n.T("common.system.refresh") + " " + allianceTaskLefttimeText.text;
        }

        // At zero, a fetch is scheduled 1.5 s later. This repeats every tick until the refresh
        // time moves forward.
        if (times < 1)
        {
            Invoke("GetTimeTaskList", 1.5f);
        }
    }

    /// <summary>
    /// Cancels the repeating countdown and any pending named invokes so they do not run on a
    /// destroyed view.
    /// </summary>
    public void OnDestroy()
    {
        CancelInvoke();

    }

    /*-----------------------------------------------------
    ---Unity UI listener
    -----------------------------------------------------*/

    public void onClickAllianceTaskHelpButton()
    {
        allianceTaskHelpContent.SetActive(!allianceTaskHelpContent.activeSelf);
        allianceTaskHelpButton.gameObject.SetActive(!allianceTaskHelpContent.activeSelf);
    }

    /**
     * refresh task list
     */
    public void onClickRefreshButton()
    {

        int itemId = 0;
        if (taskType == (int)AllianceTaskDailyRewardsType.PERSONAL)
        {
            itemId = 41103;     // personal task refresh card;
        }
        else if (taskType == (int)AllianceTaskDailyRewardsType.ALLIANCE)
        {
            itemId = 41102;     // alliance task refresh card;
        }
        else if (taskType == (int)AllianceTaskDailyRewardsType.PREMIUM)
        {
            itemId = 41104;     // vip task refresh card;
        }
        int times = System.Math.Max(Utils.getToNextEightHourSeconds(), 0);
        int gold = times > 0 ? StoreProxy.Instance.getStorePrice(itemId) : 0;
        if (gold > 0)
        {
            GetAndUseItemData getItemData = new GetAndUseItemData(new int[] { itemId }, taskType, "",
            () =>
            {
                successResume(taskType);
            }, () =>
            {
                errorResume();
            }
            );

            QuickWindow.instance.Show("getanduse_item_content", getItemData);
        }
        else
        {
            refreshBegin();
            RefreshTimeTask(gold);
        }
    }

    /// <summary>
    /// Both reply callbacks go through checks, because the view may have changed tab or been
    /// destroyed by then.
    /// </summary>
    private void RefreshTimeTask(int gold)
    {
        NetProxy.Instance.OnRefreshTimeTaskList(taskType, gold, () =>
        {
            successResume(taskType);
        }, () =>
        {
            errorResume();
        });
    }


    /// <summary>
    /// A reply for another tab or an inactive view is ignored. Otherwise the list is redrawn, the
    /// spinners stop and the refresh button is enabled again.
    /// </summary>
    private void successResume(int type)
    {
        if (taskType != type)
        {
            return;
        }

        //CAUTION!!! COMPONENT MAY BE FORCEDLY DESTROYED WHEN IT IS TRIGGERED
        if (this == null || !gameObject.activeSelf)
        {
            return;
        }

        updateTimeTaskList(type);
        stopRefreshRotation();
        Utils.enabledButton(refreshBUtton);
    }

    private void errorResume()
    {
        //CAUTION!!! COMPONENT MAY BE FORCEDLY DESTROYED WHEN IT IS TRIGGERED
        if (this == null || !gameObject.activeSelf)
        {
            return;
        }

        stopRefreshRotation();
        Utils.enabledButton(refreshBUtton);
    }

    /// <summary>
    /// Spins the closing rows and disables the refresh button until successResume or errorResume
    /// runs.
    /// </summary>
    public void refreshBegin()
    {
        playRefreshRotation();
        Utils.disabledButton(refreshBUtton);
    }

    /// <summary>
    /// Only rows in the closing state spin; the start time is recorded for the 16-second cutoff.
    /// </summary>
    private void playRefreshRotation()
    {
        foreach (ViewListItem item in itemList)
        {
            AllianceTaskItem i = (AllianceTaskItem)item;
            if (i.taskVO.isTaskClosing())
            {
                i.playRefreshRotation();
            }
        }

        refreshRotationTime = Settings.ServerTime;
    }

    /// <summary>
    /// Stops at the first row that is not an AllianceTaskItem, so on the kingdom tab nothing is
    /// touched; the timestamp is always reset.
    /// </summary>
    private void stopRefreshRotation()
    {
        foreach (ViewListItem item in itemList)
        {
            if (item is AllianceTaskItem)
            {
                AllianceTaskItem i = (AllianceTaskItem)item;
                if (i.taskVO.isTaskClosing())
                {
                    i.stopRefreshRotation();
                }
            }
            else
            {
                break;
            }
        }

        refreshRotationTime = -1;
    }

    /// <summary>
    /// Any exception, such as a kingdom row failing the cast, is logged and leaves the earlier rows
    /// disabled.
    /// </summary>
    public void DisableAllButtons()
    {
        try
        {
            foreach (ViewListItem item in itemList)
            {
                AllianceTaskItem i = (AllianceTaskItem)item;
                i.disableButton();
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

    }

    /// <summary>
    /// Clicking the active tab does nothing; otherwise the list is rebuilt from data already held.
    /// </summary>
    public void OnClickKingdomButton()
    {
        if (taskType != TASKTYPE_KINGDOM)
        {
            taskType = TASKTYPE_KINGDOM;
            initData();
        }

    }

    /// <summary>
    /// initData first draws the cached list, then a fetch redraws it. The callback uses the
    /// captured type, so it does nothing once another tab is active.
    /// </summary>
    public void OnClickPersonalButton()
    {
        int type = (int)AllianceTaskDailyRewardsType.PERSONAL;
        if (taskType != type)
        {
            taskType = type;
            initData();

            allianceTaskTipText.text = I18n.T("tip.personal_quest_earn");
            NetProxy.Instance.GetTimeTaskList(type, () =>
            {
                updateTimeTaskList(type);     // init
            });
        }
    }

    /// <summary>
    /// Without an alliance the tab is not entered: Utils.PressAllianceButton(false) runs, and the
    /// toggles go back to the current tab after 0.5 s.
    /// </summary>
    public void OnClickAllianceButton()
    {
        int type = (int)AllianceTaskDailyRewardsType.ALLIANCE;
        if (AllianceProxy.Instance.isJoinAlliance())
        {

            if (taskType != type)
            {
                taskType = type;
                initData();

                allianceTaskTipText.text = I18n.T("tip.alliance_quest_earn");
                NetProxy.Instance.GetTimeTaskList(type, () =>
                {
                    updateTimeTaskList(type); // init
                });
            }
        }
        else
        {
            Utils.PressAllianceButton(false);
            Invoke("resumePreToggle", 0.5f);
        }
    }

    /// <summary>
    /// Without active VIP, the item window opens. When it closes, the toggle reverts if VIP is
    /// still inactive; otherwise this handler runs again and now takes the active branch.
    /// </summary>
    public void OnClickVipButton()
    {
        int type = (int)AllianceTaskDailyRewardsType.PREMIUM;
        if (VIPProxy.Instance.isVipActive())
        {
            if (taskType != type)
            {
                taskType = type;
                initData();

                allianceTaskTipText.text = I18n.T("tip.vip_quest_earn");
                NetProxy.Instance.GetTimeTaskList(type, () =>
                {
                    updateTimeTaskList(type); // init
                });
            }
        }
        else
        {
            GetAndUseItemData getItemData = ItemProxy.Instance.getActiveVIPItemData();
            getItemData.customHideWindowHandler = () =>
            {
                return true;
            };

            QuickWindow.instance.Show("getanduse_item_content", getItemData, () =>
            {
                if (!VIPProxy.Instance.isVipActive())
                {
                    resumePreToggle();
                }
                else
                {
                    OnClickVipButton();
                }
            }, true);
        }
    }

    /// <summary>
    /// Invoked by name from refreshTimeTaskLefttime, so it uses whatever taskType is current when
    /// it runs.
    /// </summary>
    void GetTimeTaskList()
    {
        NetProxy.Instance.GetTimeTaskList(taskType, () =>
        {
            updateTimeTaskList(taskType); // init
        });
    }

    /// <summary>
    /// The toggle's Background sprite is hidden while that toggle is selected.
    /// </summary>
    public void onToggleKingdomChange()
    {
        UIToggle toggle = kingdomLabel.transform.parent.GetComponent<UIToggle>();
        toggle.transform.Find("Background").GetComponent<UISprite>().enabled = !toggle.value;
    }

    public void onTogglePersonalChange()
    {
        UIToggle toggle = personalLabel.transform.parent.GetComponent<UIToggle>();
        toggle.transform.Find("Background").GetComponent<UISprite>().enabled = !toggle.value;
    }

    public void onToggleAllianceChange()
    {
        UIToggle toggle = allianceLabel.transform.parent.GetComponent<UIToggle>();
        toggle.transform.Find("Background").GetComponent<UISprite>().enabled = !toggle.value;
    }

    public void onToggleVipChange()
    {
        UIToggle toggle = vipLabel.transform.parent.GetComponent<UIToggle>();
        toggle.transform.Find("Background").GetComponent<UISprite>().enabled = !toggle.value;
    }


    /// <summary>
    /// Closes through window, which this class does not declare.
    /// </summary>
    public void hideTaskWindow()
    {
        window.OnClose();
    }

    /// <summary>
    /// Clears all four toggles before selecting the current one; in the reverse order no toggle
    /// would end up selected.
    /// </summary>
    private void onToggleType()
    {
        kingdomLabel.transform.parent.GetComponent<UIToggle>().value = false;
        personalLabel.transform.parent.GetComponent<UIToggle>().value = false;
        allianceLabel.transform.parent.GetComponent<UIToggle>().value = false;
        vipLabel.transform.parent.GetComponent<UIToggle>().value = false;

        resumePreToggle();
    }

    /// <summary>
    /// Selects only the current tab's toggle; with TASKTYPE_NONE nothing is selected.
    /// </summary>
    protected void resumePreToggle()
    {

        if (taskType == TASKTYPE_KINGDOM)
        {
            kingdomLabel.transform.parent.GetComponent<UIToggle>().value = true;
        }
        else if (taskType == (int)AllianceTaskDailyRewardsType.PERSONAL)
        {

            personalLabel.transform.parent.GetComponent<UIToggle>().value = true;
        }
        else if (taskType == (int)AllianceTaskDailyRewardsType.ALLIANCE)
        {
            allianceLabel.transform.parent.GetComponent<UIToggle>().value = true;
        }
        else if (taskType == (int)AllianceTaskDailyRewardsType.PREMIUM)
        {
            vipLabel.transform.parent.GetComponent<UIToggle>().value = true;
        }
    }

    /// <summary>
    /// Removes the row from the list before its deferred Destroy, so the empty checks count it out
    /// at once. The remaining rows are not stacked again here.
    /// </summary>
    public void DestroyTimeTaskItem(AllianceTaskItem item)
    {
        try
        {
            itemList.Remove(item);
            Destroy(item.gameObject);
            emptyWarning.SetActive(itemList.Count == 0);
            lblEmptyWarning.gameObject.SetActive(itemList.Count == 0);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Fills the quest_type placeholder with the current tab's label text. On the kingdom tab the
    /// dictionary stays empty.
    /// </summary>
    private Dictionary<string, object> getQuestTypeString()
    {
        Dictionary<string, object> p = new Dictionary<string, object>();
        if (taskType == (int)AllianceTaskDailyRewardsType.PERSONAL)
        {
            p["quest_type"] = personalLabel.text;
        }
        else if (taskType == (int)AllianceTaskDailyRewardsType.ALLIANCE)
        {
            p["quest_type"] = allianceLabel.text;
        }
        else if (taskType == (int)AllianceTaskDailyRewardsType.PREMIUM)
        {
            p["quest_type"] = vipLabel.text;
        }
        return p;
    }
}
