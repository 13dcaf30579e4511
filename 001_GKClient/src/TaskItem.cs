/*
 * Shows one task as a list row with an icon, description, progress count, a claim or go-to button
 * and an expandable grid of reward slots. Parent objects are kept in step through
 * SendMessageUpwards calls whenever the row's height or position changes. Clicking a completed
 * task sends an accept request. On success the reward grid opens, each active reward slot animates
 * in turn, the grid closes and the body flips, and any data that arrived in the meantime is then
 * applied. ExtendStatus holds the grid state: 0 collapsed, 1 open or opening, 2 closing.
 */
using System;
using SELSAVIO;
using UnityEngine;
using GKClient;
using Object = UnityEngine.Object;
using SELSAVIO.I18N;

public class TaskItem : ViewListItem
{
    public static string TypeName = "TaskItem";

    /// <summary>
    /// Padding that getExtendedHeight adds below the reward grid.
    /// </summary>
    private const int FRAME_BLANK = 6;
    public UISprite ico;
    public UILabel desc;
    public UILabel number;
    public UILabel buttonText;
    public GameObject body;
    public GameObject reward;
    public TaskRewardItem[] rewardItems;
    public UISprite frame;
    public UIButton button;
    public Transform statu;

    private TaskVO taskVO;

    private bool addHighLight = false;

    /// <summary>
    /// These sizes are read once, on the first initData; frameHeight is the collapsed frame height
    /// that later resets go back to.
    /// </summary>
    private float bodyHeight = 0;
    private float gridHeight = 0;
    private int frameHeight = 0;
    /// <summary>
    /// 0 means collapsed with reward hidden, 1 open or opening, 2 closing; the step from 2 back to
    /// 0 happens in onRewardTweenFinish when the reverse tween ends.
    /// </summary>
    private int ExtendStatus = 0;

    /// <summary>
    /// Set from a successful accept reply until changeNewData; while it is set, new data is parked
    /// in acceptTempVO and button clicks are ignored.
    /// </summary>
    private bool isAccepting = false;
    private TaskVO acceptTempVO = null;

    public override string Type
    {
        get { return TypeName; }
    }

    public override void initUI()
    {
        this.transform.Reset();
    }

    public void initData(TaskVO taskVO, bool addHighLight = false)
    {
        // Data arriving mid-animation is held so the rewards being animated stay as they are;
        // changeNewData applies it later, and a later call overwrites an earlier held one.
        if (isAcceptAnimation())
        {
            acceptTempVO = taskVO;
            return;
        }
        this.taskVO = taskVO;
        this.addHighLight = addHighLight;
		// A bodyHeight of 0 marks the sizes as not yet read, so the collider sizes are captured
		// before any expansion changes the frame.
		if (this.bodyHeight == 0)
		{
            bodyHeight = this.GetComponent<BoxCollider>().size.y;
            gridHeight = reward.GetComponent<BoxCollider>().size.y;
            frameHeight = frame.height;
		}
        // A completed task is shown collapsed, with the frame back at its base height.
        if (taskVO.isTaskCompleted())
        {
            ExtendStatus = 0;
            frame.height = frameHeight;
        }
        setIco();
        setDesc();
        setNumber();
        // Re-enables the button, which acceptTask disables while a request is pending.
        Utils.enabledButton(button);
        setButtonText();
        setExtendStatus();
        setGridItems();
    }

    #region Touch events

    public void onClickButton()
    {
        if (isAcceptAnimation())
        {
            return;
        }
        if (taskVO.isTaskCompleted())
        {
            acceptTask();
        }
        else
        {
            taskGotoTarget();
        }
    }

    /// <summary>
    /// For an unfinished task, a tap moves ExtendStatus from 0 to 1 to open the grid, or from 1 to
    /// 2 to close it; a tap while at 2 replays closeExtend until the reverse tween ends and resets
    /// the status to 0.
    /// </summary>
    public void onClickBody()
    {
        if (taskVO.isTaskCompleted())
        {
            acceptTask();
        }
        else
        {
			if (ExtendStatus == 0)
			{
                ExtendStatus = 1;
                // The status is already 1 here, so a parent that calls getHeight gets the extended
                // height.
                sendUpwardsRefreshTransform();
            }
			else if (ExtendStatus == 1)
			{
                ExtendStatus = 2;
            }
            setExtendStatus();
        }
    }

    #endregion Touch events

    #region Tween events

    /// <summary>
    /// A Forward rotation means the flip started by rotateBodytoChange has finished, so the held
    /// data is applied and the body is turned back; when the reverse turn finishes, only the parent
    /// is notified.
    /// </summary>
    public void onBodyTweenFinish()
    {
        if (isBodyRotated())
        {
            changeNewData();
        }
        SendMessageUpwards("OnClaimKingdomItemTransitionCompleteMessage");
    }

    public void onRewardTweenFinish()
    {
        // A direction of -1 means the grid has finished shrinking: the row collapses to status 0
        // and, during an accept, the body flip starts 0.2 s later. Otherwise the grid has finished
        // growing and, during an accept, the first reward animation starts 0.2 s later.
        if ((int)reward.GetComponent<TweenScale>().direction == -1)
        {
            ExtendStatus = 0;
            frame.height = frameHeight;
            closedExtend();
            sendUpwardsRefreshTransform();
            if (isAcceptAnimation())
            {
                Invoke("rotateBodytoChange", 0.2f);
            }
        }
		else
		{
            if (isAcceptAnimation())
            {
                Invoke("acceptAniStartJump", 0.2f);
            }
        }
        sendUpwardsSetItemPosition();
    }

    #endregion Tween events

    #region Set UI

    private void setIco()
    {
        ico.spriteName = TaskProxy.Instance.getTaskIcoSpriteName(taskVO, true);
    }

    private void setDesc()
    {
        desc.text = TaskProxy.Instance.getTaskDesc(taskVO, true);
    }

    private void setNumber()
    {
        TaskGDS taskGDS = TaskProxy.Instance.getTaskGDS(taskVO, true);
        if (taskGDS == null)
        {
            number.text = string.Empty;
            return;
        }
        // Tower upgrade missions show no count.
        if (taskGDS.mission_type == (int)TaskMissionType.UPGRADE_TOWER)
        {
            number.text = string.Empty;
            return;
        }
        // Shows progress over target; a completed task shows the target over the target,
        // regardless of ApiTaskVO.count.
        number.text = string.Format("{0}/{1}", taskVO.isTaskCompleted() ? ExtraMethods.FormatWithComma(taskGDS.count) : ExtraMethods.FormatWithComma(taskVO.ApiTaskVO.count), ExtraMethods.FormatWithComma(taskGDS.count));
    }

    private void setButtonText()
    {
        if (taskVO.isTaskCompleted())
        {
            if (!button.gameObject.activeSelf)
            {
                button.gameObject.SetActive(true);
            }
            button.normalSprite = "greenbtn";
            buttonText.text = "common.claim".T();
            buttonText.color = new Color(159 / 255f, 220 / 255f, 185 / 255f);
            buttonText.effectColor = new Color(6 / 255f, 27 / 255f, 18 / 255f);
        }
        else
        {
            // Unfinished VIEW_CLAN missions get no go-to button.
            button.gameObject.SetActive(!(taskVO.TaskGDS.mission_type == (int) TaskMissionType.VIEW_CLAN));
            if (button.gameObject.activeSelf)
            {
                button.normalSprite = "walldefense_blue";
                buttonText.text = "common.goto".T();
                buttonText.color = new Color(71 / 255f, 253 / 255f, 1f);
                buttonText.effectColor = new Color(24 / 255f, 34 / 255f, 46 / 255f);
            }
        }
        // The tutorial marker stays on the button only while addHighLight is set; a row
        // initialized with the flag false has any existing marker removed.
        TutorialHighlightTargetMarker highlightTargetMarker = button.GetComponent<TutorialHighlightTargetMarker>();
        if(addHighLight)
        {
            if (highlightTargetMarker == null)
            {
                highlightTargetMarker =
                    button.gameObject.AddComponent<TutorialHighlightTargetMarker>();
            }
            highlightTargetMarker.ID = "RecommendedQuestItemButton";
        }
        else
        {
            if(highlightTargetMarker != null)
            {
                Object.Destroy(highlightTargetMarker);
            }
        }
    }

    private void setExtendStatus()
    {
        if (ExtendStatus == 1)
        {
            openExtend();
        }
        else if (ExtendStatus == 2)
        {
            closeExtend();
        }
        else if (ExtendStatus == 0)
        {
            closedExtend();
        }
    }

    /// <summary>
    /// Fills reward slots in a fixed order (exp, food, wood, stone, ore, silver, gold, clan, then
    /// items 1 to 4), skipping zero amounts and stopping when the slots run out; unused slots are
    /// hidden. With three slots and rewards of exp 50, wood 10, gold 5 and item_id1 7, the slots
    /// get EXP, WOOD and GOLD, and the item is not shown. A null TaskGDS hides every slot.
    /// </summary>
    private void setGridItems()
    {
        int index = 0;
        int taskItemsCount = rewardItems.Length;
        TaskGDS taskGDS = TaskProxy.Instance.getTaskGDS(taskVO, true);
        if (taskGDS != null)
        {
            if (taskGDS.reward_exp > 0 && index < taskItemsCount)
            {
                setResourceData(index, taskGDS.reward_exp, TaskRewardType.EXP);
                index++;
            }
            if (taskGDS.reward_food > 0 && index < taskItemsCount)
            {
                setResourceData(index, taskGDS.reward_food, TaskRewardType.FOOD);
                index++;
            }
            if (taskGDS.reward_wood > 0 && index < taskItemsCount)
            {
                setResourceData(index, taskGDS.reward_wood, TaskRewardType.WOOD);
                index++;
            }
            if (taskGDS.reward_stone > 0 && index < taskItemsCount)
            {
                setResourceData(index, taskGDS.reward_stone, TaskRewardType.STONE);
                index++;
            }
            if (taskGDS.reward_ore > 0 && index < taskItemsCount)
            {
                setResourceData(index, taskGDS.reward_ore, TaskRewardType.ORE);
                index++;
            }
            if (taskGDS.reward_silver > 0 && index < taskItemsCount)
            {
                setResourceData(index, taskGDS.reward_silver, TaskRewardType.SILVER);
                index++;
            }
            if (taskGDS.reward_gold > 0 && index < taskItemsCount)
            {
                setResourceData(index, taskGDS.reward_gold, TaskRewardType.GOLD);
                index++;
            }
            if (taskGDS.reward_clan > 0 && index < taskItemsCount)
            {
                setResourceData(index, taskGDS.reward_clan, TaskRewardType.CLAN);
                index++;
            }

            if (taskGDS.item_id1 > 0 && index < taskItemsCount)
            {
                setItemData(index, taskGDS.item_count1, TaskRewardType.ITEM, taskGDS.item_id1);
                index++;
            }
            if (taskGDS.item_id2 > 0 && index < taskItemsCount)
            {
                setItemData(index, taskGDS.item_count2, TaskRewardType.ITEM, taskGDS.item_id2);
                index++;
            }
            if (taskGDS.item_id3 > 0 && index < taskItemsCount)
            {
                setItemData(index, taskGDS.item_count3, TaskRewardType.ITEM, taskGDS.item_id3);
                index++;
            }
            if (taskGDS.item_id4 > 0 && index < taskItemsCount)
            {
                setItemData(index, taskGDS.item_count4, TaskRewardType.ITEM, taskGDS.item_id4);
                index++;
            }
        }
        if (index < taskItemsCount)
        {
            for (int i = index; i < taskItemsCount; i++)
            {
                rewardItems[i].gameObject.SetActive(false);
            }
        }
    }

    private void taskGotoTarget()
    {
        SendMessageUpwards("hideTaskWindow");
        TaskProxy.Instance.taskGoto(taskVO);
    }

    /// <summary>
    /// Height used for layout: the extended height while the grid is open or closing, otherwise the
    /// collapsed body height.
    /// </summary>
    public float getHeight()
    {
        var heightItem = this.bodyHeight;
        if (this.ExtendStatus == 1 || this.ExtendStatus == 2)
        {
            heightItem = this.getExtendedHeight();
        }
        return heightItem;
    }

    public float getExtendedHeight()
    {
        // With gridHeight 100 and a reward y of -80, this gives 100 + 80 + 6 = 186.
        return gridHeight - reward.transform.localPosition.y + FRAME_BLANK;
    }

    /// <summary>
    /// Unlike getHeight, this counts status 2 as collapsed.
    /// </summary>
    public float getAcceptingHeight()
    {
        var heightItem = this.bodyHeight;
        if (this.ExtendStatus == 1)
        {
            heightItem = this.getExtendedHeight();
        }
        return heightItem;
    }

    #endregion Set UI

    /// <summary>
    /// The disabled state blocks duplicate requests from repeated clicks. On failure the button is
    /// re-enabled, but only after checking that the row and the button still exist.
    /// </summary>
    private void acceptTask()
    {
        if (button.state == UIButtonColor.State.Disabled)
        {
            return;
        }
        Utils.disabledButton(button);
        NetProxy.Instance.OnAcceptTask(taskVO.getCompletedTaskId(), callbackAcceptTask, () =>
        {
            if (this != null && button != null)
            {
                Utils.enabledButton(button);
            }
        });
    }

    #region Animation handler

    /// <summary>
    /// The success reply may arrive after the row was destroyed or hidden, and then the animation
    /// is skipped. Otherwise the accept is marked as running and the grid opens; the grid's tween
    /// end then drives the rest through onRewardTweenFinish.
    /// </summary>
    private void callbackAcceptTask()
    {
        if (this == null || !gameObject.activeSelf)
        {
            return;
        }
        SendMessageUpwards("updateTasksPoint");
        isAccepting = true;
        this.ExtendStatus = 1;
        sendUpwardsRefreshTransform();
        openExtend();
    }

    /// <summary>
    /// Starts the reward chain at slot 0; each slot reports back through taskItemAnimationFinished.
    /// </summary>
    protected void acceptAniStartJump()
    {
        if (rewardItems[0].gameObject.activeSelf)
        {
            rewardItems[0].playAnimation();
        }
    }

    /// <summary>
    /// Plays the next slot after index if it is active. If that slot is hidden, or the last slot
    /// has played, the grid closes 0.2 s later. Because setGridItems fills slots from the front,
    /// the first hidden slot ends the run.
    /// </summary>
    public void taskItemAnimationFinished(int index)
    {
        if(index + 1 < rewardItems.Length)
        {
            if (rewardItems[index + 1].gameObject.activeSelf)
            {
                rewardItems[index + 1].playAnimation();
            }
            else
            {
                Invoke("closeExtend", 0.2f);
            }
        }
        else
        {
            Invoke("closeExtend", 0.2f);
        }
    }

    public void rotateBodytoChange()
    {
        rotateBody();
    }
    
    #endregion Animation handler

    /// <summary>
    /// Ends the accept. The flag is cleared before initData so the held data is applied rather than
    /// held again. The body is turned back and the button re-enabled.
    /// </summary>
    private void changeNewData()
    {
        isAccepting = false;
        reverseBody();
        if (acceptTempVO != null)
        {
            initData(acceptTempVO);
            acceptTempVO = null;
        }
        Utils.enabledButton(button);
    }

    #region Update item height

    private bool isAcceptAnimation()
    {
        return isAccepting;
    }

    private bool isBodyRotated()
    {
        return body.GetComponent<TweenRotation>().direction == AnimationOrTween.Direction.Forward;
    }

    private void sendUpwardsRefreshTransform()
    {
        // DontRequireReceiver stops Unity logging an error when no object up the hierarchy handles
        // the message.
        SendMessageUpwards("refreshKingdomTasksTransform", SendMessageOptions.DontRequireReceiver);
    }

    private void sendUpwardsSetItemPosition()
    {
        SendMessageUpwards("setItemExpendChangedPosition", this, SendMessageOptions.DontRequireReceiver);
    }

    #endregion Update item height

    private void openExtend()
    {
        openedExtend();
        reward.GetComponent<TweenScale>().PlayForward();
        // The frame grows by the grid height; Convert.ToInt32 rounds the float sum to an integer.
        frame.height = Convert.ToInt32(gridHeight + frameHeight);
        // The statu arrow sits at 0 degrees when open and at 90 when closing.
        statu.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// reward stays active until the reverse tween ends; onRewardTweenFinish then hides it.
    /// </summary>
    private void closeExtend()
    {
        reward.GetComponent<TweenScale>().PlayReverse();
        statu.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
    }

    private void openedExtend()
    {
        reward.SetActive(true);
    }

    protected void closedExtend()
    {
        reward.SetActive(false);
    }

    private void rotateBody()
    {
        body.GetComponent<TweenRotation>().PlayForward();
    }

    private void reverseBody()
    {
        body.GetComponent<TweenRotation>().PlayReverse();
    }

    private void setResourceData(int index, int rewardCount, TaskRewardType rewardType)
    {
        setRewardData(index, rewardCount, rewardType, 0);
    }

    private void setItemData(int index, int rewardCount, TaskRewardType rewardType, int id)
    {
        setRewardData(index, rewardCount, rewardType, id);
    }

    /// <summary>
    /// Activates the slot if needed and passes its index, so the slot can report back when its
    /// animation ends.
    /// </summary>
    private void setRewardData(int index, int rewardCount, TaskRewardType rewardType, int id)
    {
        if (!rewardItems[index].gameObject.activeSelf)
        {
            rewardItems[index].gameObject.SetActive(true);
        }
        rewardItems[index].initData(rewardCount, rewardType, index, id);
    }
}
