/*
 * Drives one row of an alliance timed-task list: it shows the task's icon, type and timer, colours
 * the row by task state, and fills a row of reward slots from the task's reward data. Clicks go
 * from the row to the network proxy, and results go back up to the parent list through
 * SendMessageUpwards. ExtendStatus ties the expand and collapse of the reward panel to the
 * tween-finish handlers. After a successful accept, a chain of Invoke and tween callbacks opens
 * the rewards, plays each reward animation in turn, collapses the panel, flips the body and then
 * loads the next task or asks the parent to remove the row. initUI must run before initData, and
 * initData restarts a once-per-second refresh that OnDestroy cancels.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using GKServer;
using SELSAVIO.Net;
using static SELSAVIO.Net.ServerPacket;

public class AllianceTaskItem : ViewListItem
{

    #region --- Variable ---

    #region - Task Color -

    /// <summary>
    /// Row tints: magenta while a task counts down, green when it is ready to claim, white when it
    /// has not started. Normal-state reward backgrounds use the prefab colours captured in initUI
    /// instead.
    /// </summary>
    private readonly Color TASK_STARTING_COLOR = new Color(1f, 0.42f, 1f);
	private readonly Color TASK_COMPLETE_COLOR = new Color(0.42f, 1f, 0.42f);
	private readonly Color TASK_NORMAL_COLOR   = Color.white;

    #endregion

    /// <summary>
    /// Extra padding, in UI units, added below the reward grid when measuring the extended height.
    /// </summary>
    private const int FRAME_BLANK = 6;
    /// <summary>
    /// Key that the list uses to tell this row type apart, returned through the Type override.
    /// </summary>
    public static string TypeName = "TaskItem";

    #region - UI Element -

	public UISprite ico;
	public UISprite icoBorder;
	public UILabel taskType;
	public UILabel leftTime;
	public UILabel time;
    public UILabel buttonText;
    public GameObject body;
    public GameObject reward;
    public TaskRewardItem[] rewardItems;
    public UISprite frame;
    public UISprite bg;
	public UIButton button;
	public Transform statu;
    public UISprite rewardBg;
    public UISprite rewardBack;
    public TweenRotation refreshRotationTween;
    public UIProgressBar percent;

    #endregion

    // size related.
    private float bodyHeight;
    private float gridHeight;
    private int frameHeight;

    /// <summary>
    ///  0 = closed.
    ///  1 = opening.
    ///  2 = closing.
    /// </summary>
    private int ExtendStatus;

    /// <summary>
    /// True from a successful accept until the body flip finishes in changeNewData; while true,
    /// initData, clicks and the timer refresh are held off.
    /// </summary>
    private bool isAccepting;
    /// <summary>
    /// Task data that arrives during the accept animation, stored here and applied by changeNewData
    /// once the flip ends.
    /// </summary>
    private AllianceTaskVO acceptTempVO;

    /// <summary>
    /// Prefab colours of the reward panel, captured in initUI so the not-started state can restore
    /// them after the start/complete tints.
    /// </summary>
    private Color rewardBgColor;
    private Color rewardBackColor;

	#endregion

    #region --- Get / Set---

	public override string Type
	{
		get {
            return AllianceTaskItem.TypeName;
		}
	}

    public AllianceTaskVO taskVO {get; set; }

    #endregion

    #region --- Init ---

	public override void initUI()
	{
		this.transform.Reset();

        // Until this runs, both fields hold default(Color), which is fully transparent black, so
        // the not-started state would blank the reward backgrounds.
        rewardBgColor = rewardBg.color;
        rewardBackColor = rewardBack.color;
	}

    public void initData(AllianceTaskVO taskVO)
    {
        // A refresh during the accept animation would break the running tween chain, so the data
        // is only stored for later.
        if(isAcceptAnimation())
        {
            this.acceptTempVO = taskVO;
            return;
        }

        this.taskVO = taskVO;

        // Collider sizes and frame height are read only once, before any extend changes
        // frame.height, so later reads never see an already-extended frame.
        if (bodyHeight == 0)
        {
            bodyHeight = GetComponent<BoxCollider>().size.y;
            gridHeight = reward.GetComponent<BoxCollider>().size.y;
            frameHeight = frame.height;
        }

        //initData
        if (taskVO.isTaskCompleted())
        {
            // A claimable task always shows collapsed, whatever the row's expand state was.
            ExtendStatus = 0;
            frame.height = frameHeight;
        }

        setIco();
        setIcoBorder();
        setTypeName();
        
        Utils.enabledButton(button);

        // CancelInvoke stops every pending Invoke on this component, including a delayed
        // closeExtend, so InvokeRepeating never stacks a second timer when the row is re-bound.
        if (this.IsInvoking())
        {
			CancelInvoke();
        }
		// The first refresh runs at once (delay 0) and then every second, which keeps the
		// countdown, progress bar and button state current.
		InvokeRepeating("updateLefttime", 0f, 1f);

        setExtendStatus();
        setGridItems();
    }

    #endregion

    #region ------ events ------

	/// <summary>
	/// The button acts by state: claim when completed, start when not started, help or speed up
	/// while running. Clicks are ignored during the accept animation.
	/// </summary>
	public void onClickButton()
	{
        if (isAcceptAnimation())
        {
            return;
        }

        if (this.taskVO.isTaskCompleted())
        {
            acceptAllianceTask();
        }
        else if (this.taskVO.isTaskClosing())
        {
            // The parent disables every row's button while the start request is pending; the
            // second callback asks it to restore them with setTaskItemButtons.
            this.SendMessageUpwards("DisableAllButtons");
            NetProxy.Instance.OnStartTimeTask(taskVO.Gds.main_type,taskVO.pos, () => {
                // The callback may run after the row is destroyed; Unity's overloaded == makes a
                // destroyed component equal null.
                if (this == null) return;
                // An open reward panel on a task that has just started is collapsed by switching
                // it to closing.
                if (ExtendStatus == 1)
                {
                    ExtendStatus = 2;
                    setExtendStatus();
                }
            },
    
            () => {
                this.SendMessageUpwards("setTaskItemButtons");
            });
        }
        else if (this.taskVO.isTaskStarting())
        {
            Worker worker = GetTimeQuestWorker();
            // Special tasks in an alliance ask for alliance help first; otherwise the speed-up
            // window opens with the worker's speed-up items.
            if(isShowHelp(worker))
            {
            	NetProxy.Instance.RequestTimeQuestHelp(worker.id, PlayerProxy.Instance.allianceID, 
				()=>{
					this.SendMessageUpwards("updateTasksPoint");
				},null);
            }
            else
            {
				QuickWindow.instance.Show("speedup_item_content", ItemProxy.Instance.getSpeedupItem(worker),
				()=>{
					this.SendMessageUpwards("updateTasksPoint");
				}, true);
            }
        }
	}

    /// <summary>
    /// Tapping the body claims a completed task; otherwise it toggles the panel: closed goes to
    /// opening, opening goes to closing. A tap while closing only reapplies the close.
    /// </summary>
    public void onClickBody()
    {
        if (this.taskVO.isTaskCompleted())
        {
            acceptAllianceTask();
        }
        else
        {
            if (this.ExtendStatus == 0)
            {
                this.ExtendStatus = 1;
                // Only opening changes the row height at once; the relayout for closing waits for
                // onRewardTweenFinish, when the panel is hidden.
                sendUpwardsRefreshTransform();
            }
            else if (this.ExtendStatus == 1)
            {
                this.ExtendStatus = 2;
            }

            setExtendStatus();
        }

    }

    /// <summary>
    /// The body tween ends both after the forward flip and after reverseBody plays it back. Only
    /// the forward end swaps in new data, so the reverse end does not run changeNewData again.
    /// </summary>
    public void onBodyTweenFinish()
    {
        if (isBodyRotated())
        {
            changeNewData();
        }

        this.SendMessageUpwards("OnClaimKingdomItemTransitionCompleteMessage");
    }

    /// <summary>
    /// The reward tween direction tells which way the panel moved. Reverse means it has just
    /// collapsed, so the state, frame height, panel visibility and list layout are reset; Forward
    /// means it has just opened.
    /// </summary>
    public void onRewardTweenFinish()
    {
        if (reward.GetComponent<TweenScale>().direction == AnimationOrTween.Direction.Reverse)
        {
            this.ExtendStatus = 0;
            this.frame.height = frameHeight;
            closedExtend();

            sendUpwardsRefreshTransform();

            // Accept animation stuff
            if (isAcceptAnimation())
            {
                // Accept sequence, step after the rewards play and the panel closes: wait 0.2 s,
                // then flip the body.
                Invoke("rotateBodytoChange", 0.2f);
            }
        }
        else
        {
            // Accept animation stuff
            if (isAcceptAnimation())
            {
                // Accept sequence, step after the panel opens: wait 0.2 s, then start the first
                // reward's animation.
                Invoke("acceptAniStartJump", 0.2f);
            }
        }

        sendUpwardsSetItemPosition();
    }

    #endregion

    
	#region --- Update UI ---

    private void setIco()
    {
    	ico.spriteName = TaskProxy.Instance.getTimeTaskIcoSpriteName(this.taskVO);
    }

    private void setIcoBorder()
    {
		icoBorder.spriteName = TaskProxy.Instance.getTimeTaskBorderSpriteName(this.taskVO);
    }

    private void setTypeName()
    {
    	taskType.text = TaskProxy.Instance.getTimeTaskType(this.taskVO);
    }

    /// <summary>
    /// Called by InvokeRepeating once per second. State decides visibility, text and colours:
    /// completed shows a green "claim" button and hides both timers; starting shows the countdown,
    /// progress and help/speed-up; otherwise it shows the task's full duration.
    /// </summary>
    protected void updateLefttime()
    {
        if (isAcceptAnimation())
        {
            return;
        }

    	// The null checks only guard the two flags; the not-started branch below still reads
    	// taskVO.Api.time.
    	bool isStarting = taskVO != null && taskVO.isTaskStarting();
        bool isCompleted = taskVO != null && taskVO.isTaskCompleted();

        // Completed Time Task
        // button show claim
        // bg,rewardBg,rewardBack. blue to green
        if(isCompleted)
        {
            // Left time hide
            leftTime.gameObject.SetActive(false);
            //hide time
            if(time.gameObject.activeSelf)
            {
                time.gameObject.SetActive(false);
            }
			//button show claim
			if(!button.gameObject.activeSelf)
			{
				button.gameObject.SetActive(true);
			}
			button.normalSprite = "greenbtn";
			buttonText.text = I18n.T("common.claim");

			buttonText.color = new Color(159 / 255f, 220 / 255f, 185 / 255f);
			buttonText.effectColor = new Color(6 / 255f, 27 / 255f, 18 / 255f);

            bg.color = TASK_COMPLETE_COLOR;
            rewardBg.color = TASK_COMPLETE_COLOR;
			rewardBack.color = TASK_COMPLETE_COLOR;

        }
        else
        {
			button.normalSprite = "walldefense_blue";
			buttonText.color = new Color(71 / 255f, 253 / 255f, 1);
			buttonText.effectColor = new Color(24 / 255f, 34 / 255f, 46 / 255f);

            if(isStarting)
            {
                //left time
                if(!leftTime.gameObject.activeSelf)
                {
                    leftTime.gameObject.SetActive(true);
                }
                leftTime.text = Formatter.FormatTime(taskVO.leftTime());
                percent.value = taskVO.percent();

                //hide time
                if(time.gameObject.activeSelf)
                {
                    time.gameObject.SetActive(false);
                }
                //button
                if(isShowHelp(GetTimeQuestWorker()))
                {
                    buttonText.text = I18n.T("common.help");
                }
                else
                {
                    //button speed up
                    buttonText.text = I18n.T("common.speedup");
                }

                bg.color = TASK_STARTING_COLOR;
                rewardBg.color = TASK_STARTING_COLOR;
				rewardBack.color = TASK_STARTING_COLOR;
            }
            else
            {
                // task is not start
                //left time
                if(!time.gameObject.activeSelf)
                {
                    time.gameObject.SetActive(true);
                }
                time.text = Formatter.FormatTime(taskVO.Api.time);
                if(leftTime.gameObject.activeSelf)
                {
                    leftTime.gameObject.SetActive(false);
                }
                //begin
                if(this.taskVO.isTaskClosing())
                {
                    buttonText.text = I18n.T("common.begin");
                }
                //close leftTime
                bg.color = TASK_NORMAL_COLOR;
                rewardBg.color = rewardBgColor;
                rewardBack.color = rewardBackColor;
            }
        }
    }

    /// <summary>
    /// Toggles the timers as the refresh does: countdown and progress only while starting, neither
    /// timer when completed, full duration otherwise.
    /// </summary>
    private void setLefttime()
    {
        if (taskVO != null && (taskVO.isTaskStarting() || taskVO.isTaskCompleted()))
        {
            leftTime.gameObject.SetActive(taskVO.isTaskStarting());
            if (leftTime.gameObject.activeSelf)
            {
                leftTime.text = Formatter.FormatTime(taskVO.leftTime());
                percent.value = taskVO.percent();
            }
            if (time.gameObject.activeSelf)
            {
                time.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!time.gameObject.activeSelf)
            {
                time.gameObject.SetActive(true);
            }
            time.text = Formatter.FormatTime(taskVO.Api.time);
            if (leftTime.gameObject.activeSelf)
            {
                leftTime.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the button sprite, label and text colours from the task state, using the same values as
    /// the per-second refresh.
    /// </summary>
    private void setButtonText()
    {
        if (taskVO.isTaskCompleted())
        {
            if (!button.gameObject.activeSelf)
            {
                button.gameObject.SetActive(true);
            }
			button.normalSprite = "greenbtn";
			buttonText.text = I18n.T("common.claim");
			buttonText.color = new Color(159 / 255f, 220 / 255f, 185 / 255f);
			buttonText.effectColor = new Color(6 / 255f, 27 / 255f, 18 / 255f);
        }
        else
        {
			button.normalSprite = "walldefense_blue";

			if(taskVO.isTaskClosing())
			{
				buttonText.text = I18n.T("common.begin");
			}
			else if(taskVO.isTaskStarting())
			{
				if(isShowHelp(GetTimeQuestWorker()))
				{
					buttonText.text = I18n.T("common.help");
				}
				else
				{
					buttonText.text = I18n.T("common.speedup");
				}
			}

			buttonText.color = new Color(71 / 255f, 253 / 255f, 1);
			buttonText.effectColor = new Color(24 / 255f, 34 / 255f, 46 / 255f);
        }
    }

    private void setExtendStatus()
    {
        if (this.ExtendStatus == 1)
        {
            openExtend();
        }
        else if (this.ExtendStatus == 2)
        {
            closeExtend();
        }
        else if (this.ExtendStatus == 0)
        {
            closedExtend();
        }
    }

    /// <summary>
    /// Each reward entry is read as [type, sub-type or id, count, extra]. An entry is shown only if
    /// the last three are all positive. Sub-types map to a display type, and unmatched values
    /// default to EXP. Items and alliance gifts also pass entry[1] as their id. Entries beyond the
    /// slot count are dropped.
    /// </summary>
    private void setGridItems()
    {
        int currentTaskIndex = 0;

        int gridsCount = rewardItems.Length;
        
		GDSAllianceTaskVO gdsData = taskVO.Gds;
		if(gdsData != null)
		{
			foreach(int[] rewards in taskVO.ApiRewards)
			{
				if(rewards[1] > 0 && rewards[2] > 0 && rewards[3] > 0)
				{
					TaskRewardType curType = TaskRewardType.EXP; 
					switch((RewardTypeConstants)rewards[0])
					{
					case RewardTypeConstants.ITEM:
						curType = TaskRewardType.ITEM;
						break;
					case RewardTypeConstants.RESOURCE:
						switch((ResourceConstants)rewards[1])
						{
						case ResourceConstants.FOOD:
							curType = TaskRewardType.FOOD;
							break;
						case ResourceConstants.WOOD:
							curType = TaskRewardType.WOOD;
							break;
						case ResourceConstants.STONE:
							curType = TaskRewardType.STONE;
							break;
						case ResourceConstants.ORE:
							curType = TaskRewardType.ORE;
							break;
						case ResourceConstants.SLIVER:
							curType = TaskRewardType.SILVER;
							break;
						case ResourceConstants.GOLD:
							curType = TaskRewardType.GOLD;
							break;
						}
						break;
					case RewardTypeConstants.ALLIANCE:
						switch((RewardAllianceConstants)rewards[1])
						{
						case RewardAllianceConstants.GIFT:
							curType = TaskRewardType.ALLIANCE_GIFT;
							break;
						case RewardAllianceConstants.FUND:
							curType = TaskRewardType.FUND;
							break;
						}
						break;
					case RewardTypeConstants.PLAYER:
						switch((RewardPlayerConstants)rewards[1])
						{
						case RewardPlayerConstants.LOYALTY:
							curType = TaskRewardType.LOYALTY;
							break;
						case RewardPlayerConstants.EXP:
							curType = TaskRewardType.EXP;
							break;
						}
						break;
					}
					if(currentTaskIndex < gridsCount)
					{
                        if(curType == TaskRewardType.ITEM || curType == TaskRewardType.ALLIANCE_GIFT)
                        {
                            setItemData(currentTaskIndex, rewards[2], curType, rewards[1]);
                        }
                        else
                        {
                            setResourceData(currentTaskIndex, rewards[2], curType);
                        }
						currentTaskIndex++;
					}
				}
			}

		}
        
        // hide empty grid item
        if (currentTaskIndex < gridsCount)
        {
            for (int i = currentTaskIndex; i < gridsCount; i++)
            {            
                rewardItems[i].gameObject.SetActive(false);
            }
        }
    }

    #endregion

	#region ------ extend ------

    /// <summary>
    /// Get the task item's height.
    /// </summary>
    public float getHeight()
    {
        float height = bodyHeight;
        // The panel counts as extended while opening and while closing, because it stays visible
        // until the reverse tween finishes.
        if (ExtendStatus == 1 || ExtendStatus == 2)
        {
            height = getExtendedHeight();
        }

        return height;
    }

    /// <summary>
    /// Get the task item's extended height.
    /// </summary>
    public float getExtendedHeight()
    {
        // The reward panel hangs below the body, so its local y is negative. For example,
        // gridHeight 120 and y = -80 give 120 + 80 + 6 = 206.
        return gridHeight - reward.transform.localPosition.y + FRAME_BLANK;
    }

    /// <summary>
    /// Get accepting item height.
    /// </summary>
    public float getAcceptingHeight()
    {
        float height = bodyHeight;
        // Unlike getHeight, a closing row counts only as body height, so layout during the accept
        // sequence can treat the collapsing panel as gone.
        if (ExtendStatus == 1)
        {
            height = getExtendedHeight();
        }

        return height;
    }
    #endregion

    #region --- Tween ---

    /// <summary>
    /// Shows a loading state: the panel is collapsed, the collider is turned off so taps are
    /// ignored, the labels and icon drop to 25% alpha, and the rotation loops.
    /// </summary>
    public void playRefreshRotation()
    {
        ExtendStatus = 0;
        frame.height = frameHeight;
        setExtendStatus();

        GetComponent<BoxCollider>().enabled = false;
        float alpha = 0.25f;
        Color temp;
        temp = taskType.color;
        temp.a = alpha;
        taskType.color = temp;
        temp = time.color;
        temp.a = alpha;
        time.color = temp;
        temp = ico.color;
        temp.a = alpha;
        ico.color = temp;
        temp = icoBorder.color;
        temp.a = alpha;
        icoBorder.color = temp;

        refreshRotationTween.style = UITweener.Style.Loop;
        refreshRotationTween.PlayForward();
    }

    public void stopRefreshRotation()
    {
        // Switching to Once lets the current turn finish instead of cutting it off; after 0.2 s
        // the alpha and collider are restored.
        refreshRotationTween.style = UITweener.Style.Once;
        Invoke("afterStopRefreshRotation", 0.2f);
    }

    protected void afterStopRefreshRotation()
    {
        GetComponent<BoxCollider>().enabled = true;
        float alpha = 1f;
        Color temp;
        temp = taskType.color;
        temp.a = alpha;
        taskType.color = temp;
        temp = time.color;
        temp.a = alpha;
        time.color = temp;
        temp = ico.color;
        temp.a = alpha;
        ico.color = temp;
        temp = icoBorder.color;
        temp.a = alpha;
        icoBorder.color = temp;
    }

    /// <summary>
    /// Disable the button for animation.
    /// </summary>
    public void disableButton()
    {
        Utils.disabledButton(button);
        Color temp = buttonText.color;
        temp.a = 0.5f;
        buttonText.color = temp;
    }

    public void enabledButton()
    {
        Utils.enabledButton(button);
        Color temp = buttonText.color;
        temp.a = 1f;
        buttonText.color = temp;
    }

    #endregion

    #region ------ accept animation -----

	/// <summary>
	/// Network callback for a successful accept. It is ignored if the row was destroyed or hidden
	/// in the meantime; otherwise it starts the accept sequence by opening the reward panel.
	/// </summary>
	private void callbackAcceptTask()
    {
        if (this == null || !gameObject.activeSelf) return;

        // Update the task points.
        this.SendMessageUpwards("updateTasksPoint");



        isAccepting = true;
        ExtendStatus = 1;
        sendUpwardsRefreshTransform();

        openExtend();
    }

    protected void acceptAniStartJump()
    {
        if (rewardItems[0].gameObject.activeSelf)
        {
            rewardItems[0].playAnimation();
        }
    }

    /// <summary>
    /// Receives the index of the reward slot whose animation ended and plays the next active slot.
    /// At the first hidden slot or past the last slot, the panel closes after 0.2 s, which leads on
    /// to the body flip.
    /// </summary>
    public void taskItemAnimationFinished(int index)
    {
        if (index + 1 < this.rewardItems.Length)
        {
            if (this.rewardItems[index + 1].gameObject.activeSelf)
            {
                this.rewardItems[index + 1].playAnimation();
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
        this.rotateBody();
    }

    /// <summary>
    /// Ends the accept sequence: clears the flag, re-enables the button and flips the body back. A
    /// stored task is then bound through initData, which works now that isAccepting is false; with
    /// none stored, the parent is asked to remove this row.
    /// </summary>
    private void changeNewData()
    {
        isAccepting = false;
        Utils.enabledButton(button);
        reverseBody();

        if (acceptTempVO != null)
        {
            // acceptTempVO is cleared only after initData returns, so initData sees it still set
            // but does not read it.
            initData(acceptTempVO);
            acceptTempVO = null;
        }
        else
        {
            this.SendMessageUpwards("DestroyTimeTaskItem", this);
        }

		this.SendMessageUpwards("setTaskItemButtons");
    }

    public bool isAcceptAnimation()
    {
        return isAccepting;
    }

    private bool isBodyRotated()
    {
        // Forward means the body was last played forward, i.e. flipped by rotateBody.
        return body.GetComponent<TweenRotation>().direction == AnimationOrTween.Direction.Forward;
    }
    #endregion
    
    #region ------ grid ------

	private void setResourceData(int index, int rewardCount, TaskRewardType rewardType)
	{
		setRewardData(index, rewardCount, rewardType, 0);
	}

	private void setItemData(int index, int rewardCount, TaskRewardType rewardType, int id)
	{
		setRewardData(index, rewardCount, rewardType, id);
	}

	/// <summary>
	/// Shared by resources and items; resources pass id 0. The slot's own index goes to the reward
	/// item as well.
	/// </summary>
	private void setRewardData(int index, int rewardCount, TaskRewardType rewardType, int id)
	{
		if (!rewardItems[index].gameObject.activeSelf)
		{
			rewardItems[index].gameObject.SetActive(true);
		}
        rewardItems[index].initData(rewardCount, rewardType, index, id);
	}

	#endregion

	#region --- Action ---

    #region ----- extend -----
    /// <summary>
    /// Sends the upwards refresh transform.
    /// </summary>
    private void sendUpwardsRefreshTransform()
    {
        // DontRequireReceiver keeps Unity from logging an error when no parent handles the
        // message; the other upward messages in this class use the default, which does require a
        // receiver.
        this.SendMessageUpwards("refreshTimeTasksTransform", 
            SendMessageOptions.DontRequireReceiver);
    }

    private void sendUpwardsSetItemPosition()
    {
        this.SendMessageUpwards("setItemExpendChangedPosition", this,
            SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    #region ----- extend ani -----

    private void openExtend()
    {
        openedExtend();

        reward.GetComponent<TweenScale>().PlayForward();
        // The frame grows by the reward grid height straight away, while the reward panel itself
        // scales in through its tween.
        frame.height = System.Convert.ToInt32(gridHeight + frameHeight);
        statu.localRotation = Quaternion.Euler(Vector3.zero);
    }

    private void closeExtend()
    {
        // The panel is not hidden here; onRewardTweenFinish hides it and restores the frame once
        // the reverse tween ends.
        reward.GetComponent<TweenScale>().PlayReverse();
        // The state arrow points one way when open (0°) and is turned 90° about z when closed.
        statu.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
    }

    private void openedExtend()
    {
        reward.SetActive(true);
    }
    
    protected void closedExtend()
    {
        reward.SetActive(false);
    }
    #endregion

    #region ----- body ani -----

    private void rotateBody()
    {
        body.GetComponent<TweenRotation>().PlayForward();
    }
    
    private void reverseBody()
    {
        body.GetComponent<TweenRotation>().PlayReverse();
    }

    #endregion

    #region ----- other ------

    /// <summary>
    /// Accepts the task.
    /// </summary>
    private void acceptAllianceTask()
    {
        // The disabled state blocks a second accept while the first request is pending.
        if(button.state == UIButtonColor.State.Disabled)
        {
            return;
        }

		int timeQuestId = this.taskVO.Gds.main_type;
		Worker worker = GetTimeQuestWorker();
		// With no worker for this task's type, nothing is sent and the button stays as it is.
		if(worker != null)
		{
			Utils.disabledButton(button);

			long consumeWorkerId = 0L;
				
			consumeWorkerId = worker.id;
			
			NetProxy.Instance.OnAcceptTimeTask(timeQuestId,this.taskVO.pos, consumeWorkerId, callbackAcceptTask, 
			                                   (Error receive) => {
				// The error callback may arrive after the row or its button is destroyed, so it
				// re-enables the button only if both are still alive.
				if(!(this == null) &&  !(button == null))
				{
					Utils.enabledButton(button);
				}
			});
		}
    }

    private bool isShowHelp(Worker worker)
    {
		// Help is offered only for special tasks whose worker has not already asked for help
		// (forHelp == 0), and only when the player is in an alliance (allianceID > 0).
		return taskVO.isSpecialTask() && worker != null && worker.forHelp == 0 && PlayerProxy.Instance.allianceID > 0;
    }
    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    public void OnDestroy()
    {
    	// Stops the repeating timer refresh and any pending delayed steps of the accept or refresh
    	// animations.
    	CancelInvoke();
    }

	private Worker GetTimeQuestWorker()
	{
		// Looks the worker up by the task's main type, the same key sent to the server when
		// starting or accepting.
		return CityProxy.Instance.GetTimeQuestWorker(taskVO.Gds.main_type);
	}

    #endregion

    #endregion
}
