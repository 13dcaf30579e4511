/*
 * Runs the left-hand column of main-screen buttons: quest, items, alliance and mail, plus the buff
 * and alliance-war effects. Awake caches the child parts under transQuest, sets their localized
 * text and hides the badges, so the other methods rely on it having run with transQuest assigned.
 * setQuest reads the recommended task from TaskProxy and switches between a claim layout and a tip
 * layout. It stores the new title and starts a rotation tween, and OnQuestTweenFinished writes
 * that title at the end of the forward pass. refreshQuestPoint counts tasks across four task lists
 * to drive the number badge and the claim badge, while the buff fill effect runs on a repeating
 * Invoke that OnDestroy cancels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GKClient;
using UnityEngine;

public class LeftButtonList : ButtonLayout
{
    
    /// <summary>
    /// Button callbacks forward to these delegates, which the owner assigns; an unassigned delegate
    /// makes the click do nothing.
    /// </summary>
    public System.Action OnQuestHandler;
    public System.Action OnQuestLabelHandler;
    public System.Action OnAllianceHandler;
    public System.Action OnMailHandler;
    
    public UILabel lblQuest;
    public UILabel lblItem;
    public UILabel lblAlliance;
    public UILabel lblMail;
    
    public UILabel lblClaimQuest;

    // chrome chain
    public Animator animatorQuest;
    public Animator animatorBuilding;
    public Animator animatorBuff;
    
    public Transform transQuest;
    public Transform transQuestTitle {get;set;}
    public TaskVO currentRecommendTask {get;set;}
    
    
    private UILabel lblQuestTitle;
    private Transform transQuestPoint;
    private UILabel lblPointCount;
    private Transform claimpoint;
    private Transform textClaimpoint;
    /// <summary>
    /// Holds the pending quest title between setQuest and the end of the forward title rotation;
    /// the label itself still shows the old text until then.
    /// </summary>
    private string questTitleStr;
    private TweenRotation tweenRotationQuestTitle;
    
    private UISprite leftIcon;
    private UIPlayTween playTweenQuestEffect;

    public GameObject buffButtonEffect;

    private Transform itemPoint;
    public UILabel lblTaskTips;
    
    public GameObject allianceWarEffect;
    public void Awake()
    {
        // Animators are switched off at start so the chain animation plays only when
        // playChromeChainAni asks for it.
        animatorQuest.enabled = false;
        animatorBuilding.enabled = false;
        animatorBuff.enabled = false;

        if (transQuest != null)
        {
            transQuestTitle = transQuest.Find("title");
            lblQuestTitle = transQuestTitle.Find("lblQuest").GetComponent<UILabel>();
            transQuestPoint = transQuest.Find("point");
            lblPointCount = transQuestPoint.Find("text").GetComponent<UILabel>();
            claimpoint = transQuest.Find("claimpoint");
            tweenRotationQuestTitle = transQuestTitle.GetComponent <TweenRotation>();
            leftIcon = transQuest.Find("icon").GetComponent<UISprite>();
            textClaimpoint = leftIcon.transform.Find("textClaimpoint");
            playTweenQuestEffect = transQuest.Find("effect").GetComponent<UIPlayTween>();
            // The item badge sits next to the item label's parent and starts hidden until
            // updateItemPoint is called.
            itemPoint = lblItem.transform.parent.Find("tipico");
            itemPoint.gameObject.SetActive(false);
            lblTaskTips.text = SELSAVIO.I18N.I18n.T("common.tips");
            lblQuest.text = SELSAVIO.I18N.I18n.T("common.mission");
            lblClaimQuest.text = SELSAVIO.I18N.I18n.T("common.claim_rewards");
            
            // Both quest badges start hidden; refreshQuestPoint turns them on once counts are
            // known.
            transQuestPoint.gameObject.SetActive(false);
            claimpoint.gameObject.SetActive(false);
        }
    }
    
    public void OnQuest()
    {
        if (OnQuestHandler != null)
        {
            OnQuestHandler();
        }
    }
    
    public void OnQuestLabel()
    {
        if (OnQuestLabelHandler != null)
        {
            OnQuestLabelHandler();
        }
    }

    public void OnAlliance()
    {
        if (OnAllianceHandler != null)
        {
            OnAllianceHandler();
        }
    }
    
    public void OnMail()
    {
        if (OnMailHandler != null)
        {
            OnMailHandler();
        }
    }

    public void OnTower()
    {
    }
    
    public void OnResBound()
    {
    }
    
    /// <summary>
    /// Colour components are 255, 243 and 222 on a 0–255 scale, divided by 255 for Unity's 0–1
    /// range.
    /// </summary>
    private readonly Color TASK_TEXT_COLOR_NORMAL = new Color(1f, (float)243/(float)255,(float)222/(float)255,1f);
    public void setQuest(bool justCompleteFte = false)
    {
        TaskVO task = TaskProxy.Instance.getPlayerRecommendedTask(true);
        if (task != null)
        {
            currentRecommendTask = task;
            
            transQuestTitle.gameObject.SetActive (true);
            leftIcon.gameObject.SetActive(true);
            lblQuestTitle.color = TASK_TEXT_COLOR_NORMAL;
            
            bool isCanClaim = currentRecommendTask.isTaskCompleted();
            // A task that is not complete yields id 0, which selects the tip layout below.
            int completedTaskId = isCanClaim ? currentRecommendTask.getCompletedTaskId() : 0;
    
            if (completedTaskId > 0)
            {
                // The title comes from the static data entry of the completed task, looked up by
                // mission id, not from the recommended task itself.
                TaskGDS completedTaskGDS = TaskProxy.Instance.taskGDS.Find(t => t.mission_id == completedTaskId);
                questTitleStr = TaskProxy.Instance.getTaskDesc(completedTaskGDS);

                textClaimpoint.gameObject.SetActive(true);
                lblClaimQuest.gameObject.SetActive(true);
                lblTaskTips.gameObject.SetActive(false);
                
                Vector3 pos = lblQuestTitle.transform.localPosition;
                // The title is raised to 11.7 to make room for the claim label that is shown under
                // it; the tip layout puts it back at 0.
                pos.y = 11.7f;
                lblQuestTitle.transform.localPosition = pos;
            }
            else
            {
                questTitleStr = TaskProxy.Instance.getTaskDesc(task, false);

                textClaimpoint.gameObject.SetActive(false);
                lblClaimQuest.gameObject.SetActive(false);
                lblTaskTips.gameObject.SetActive(true);
                Vector3 pos = lblQuestTitle.transform.localPosition;
                pos.y = 0;
                lblQuestTitle.transform.localPosition = pos;
            }

            // The title is animated only when the text actually changes, so repeated calls with
            // the same task leave the label still.
            if (questTitleStr != lblQuestTitle.text)
            {
                tweenRotationQuestTitle.PlayForward();
                if (justCompleteFte)
                {
                    leftIcon.transform.scaleFrom(0.3f, new Vector3(3, 3, 1), true);
                }

                // An empty label means no title has been shown yet, so the highlight effect is
                // skipped on the first fill.
                if (!String.IsNullOrEmpty(lblQuestTitle.text))
                {
                    playTweenQuestEffect.Play(true);
                }
            }
        }
        else
        {
            transQuestTitle.gameObject.SetActive(false);
            leftIcon.gameObject.SetActive(false);
        }
        // Badges are refreshed even when there is no recommended task.
        refreshQuestPoint();
    }

    public void setAllianceQuest()
    {
        refreshQuestPoint();
    }

    public void OnQuestTweenFinished()
    {
        // The reverse pass also ends here; checking the direction keeps it from setting the text
        // again and starting another reverse.
        if (tweenRotationQuestTitle.direction == AnimationOrTween.Direction.Forward)
        {
            lblQuestTitle.text = questTitleStr;
            tweenRotationQuestTitle.PlayReverse();
        }
    }

    public void playChromeChainAni()
    {
        StartCoroutine(playerChainAnimation());
    }

    private IEnumerator playerChainAnimation()
    {
        animatorQuest.enabled = true;
        animatorBuilding.enabled = true;
        animatorBuff.enabled = true;

        // The animators run for 8 seconds and then stop.
        yield return new WaitForSeconds(8);
        animatorQuest.enabled = false;
        animatorBuilding.enabled = false;
        animatorBuff.enabled = false;
    }

    private void refreshQuestPoint()
    {
        int claimCount = 0;
        int taskCount = 0;

        // claimCount counts task categories with at least one completed task, at most 4, not
        // single tasks; only whether it is above 0 is used.
        TaskVO playerTask = TaskProxy.Instance.getPlayerTasks().Find(t => t.isTaskCompleted());
        if (playerTask != null) claimCount++;

        AllianceTaskVO aTask = TaskProxy.Instance.getPlayerAllianceTasks().Find(t => t.isTaskCompleted());
        // Closing alliance tasks are added only while the player has an alliance id above 0;
        // completed alliance tasks still add to claimCount either way.
        taskCount += (PlayerProxy.Instance.allianceID > 0) ? TaskProxy.Instance.getPlayerAllianceTasks().FindAll(t => t.isTaskClosing()).Count : 0;
        if(aTask != null) claimCount++;


        AllianceTaskVO pTask = TaskProxy.Instance.getPlayerPersonalTasks().Find(t => t.isTaskCompleted());
        taskCount += TaskProxy.Instance.getPlayerPersonalTasks().FindAll(t => t.isTaskClosing()).Count;
        if (pTask != null) claimCount++;

        AllianceTaskVO vipTask = TaskProxy.Instance.getPlayerVipTasks().Find(t => t.isTaskCompleted());
        // Example: in an alliance with 2 closing alliance tasks, 1 closing personal task and VIP
        // inactive, taskCount is 2 + 1 + 0 = 3 and the badge shows "3".
        taskCount += (VIPProxy.Instance.isVipActive()) ? TaskProxy.Instance.getPlayerVipTasks().FindAll(t => t.isTaskClosing()).Count : 0;
        if (vipTask != null) claimCount++;

        transQuestPoint.gameObject.SetActive(taskCount > 0);
        lblPointCount.text = taskCount.ToString();

        claimpoint.gameObject.SetActive(claimCount > 0);
    }

    public void updateItemPoint()
    {
        itemPoint.gameObject.SetActive(ItemProxy.Instance.isShowItemPoint());
    }

    public void UpdateBuffButtonEffect()
    {
        buffButtonEffect.SetActive(BuffProxy.Instance.isBuffExist());
        if (buffButtonEffect.activeSelf)
        {
            // The guard stops a second repeating call from stacking on the first, which would step
            // the fill twice as often.
            if (!IsInvoking("PlayBuffButtonEffect"))
            {
                // Repeats about every 0.033 s, so at 0.01 per step a full sweep from 0 to 1 takes
                // 100 steps, about 3.3 s.
                InvokeRepeating("PlayBuffButtonEffect", 0f, 0.033f);
            }
        }
        else
        {
            if (IsInvoking("PlayBuffButtonEffect"))
            {
                CancelInvoke("PlayBuffButtonEffect");
            }
        }
    }

    public void UpdateAllianceWar()
    {
        var isInwar = AllianceProxy.Instance.isWarHappen();
        allianceWarEffect.SetActive(isInwar);
        var ico = lblAlliance.transform.parent.Find("ico");
        if (ico != null)
        {
            var tweenColor = ico.GetComponent<TweenColor>();
            if (tweenColor != null)
            {
                if (isInwar)
                {
                    // PingPong keeps the colour cycling while the war lasts; Once plays a single
                    // pass when it ends.
                    tweenColor.style = UITweener.Style.PingPong;
                    tweenColor.Play();
                }
                else
                {
                    tweenColor.style = UITweener.Style.Once;
                    tweenColor.Play();
                }
            }
        }
    }
    
    /// <summary>
    /// Fill position and direction persist across stops and restarts of the effect.
    /// </summary>
    private float buffButtonEffectTime = 0;
    private bool isIncrease = false;
    private void PlayBuffButtonEffect()
    {
        UISprite buffButtonEffectSprite = buffButtonEffect.GetComponent<UISprite>();
        buffButtonEffectSprite.fillAmount = buffButtonEffectTime;
        // Clamp01 makes the value land exactly on 0 or 1, which the equality test below depends
        // on. Example: starting at 0 and decreasing, 0 − 0.01 clamps to 0, so the first call turns
        // the direction to increasing.
        buffButtonEffectTime = Mathf.Clamp01(buffButtonEffectTime + (isIncrease ? 0.01f : -0.01f));
        if (buffButtonEffectTime == 1 || buffButtonEffectTime == 0)
        {
            isIncrease = !isIncrease; 
            // Flipping invert at each end makes the fill sweep back from the other side instead of
            // shrinking the same way.
            buffButtonEffectSprite.invert = !buffButtonEffectSprite.invert;
        }
    }

    public void OnDestroy()
    {
        // Stops the repeating fill effect when this object is destroyed.
        CancelInvoke("PlayBuffButtonEffect");
    }
}
