/*
 * Detail window for a barbarian camp on the map: level, defending troops, possible drops, action
 * points, and the attack or go-to buttons. Awake binds both list views to this object's callbacks.
 * SetData, called by the mediator, stores the troops, rewards, campsite data and cell, refreshes
 * the labels and lists, and starts a one-second timer for the action bar. OnClickAttack either
 * plays the add-action pulse, raises attackHandler for camps, or starts a rally war. OnClickGoto
 * asks the server for the nearest camp the player can attack.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 地图野蛮人营地界面
/// </summary>
[ContentID("map_barbarian_camp_content")]
[RegisterAttribute(typeof(MapBarbarianCampViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MapBarbarianCampView : GKContent
{
    public UILabel lblTip;
    public UILabel lblLvName;
    public UILabel lblTroopsname;
    public UILabel lblLv;
    public UILabel lblTroops;
    public UILabel lblUnlock;
    public UILabel lblAttack;
    public UILabel lblRewardTips;

    public UILabel lblAction;
    public UIProgressBar pbAction;
    public GameObject btnAddAction;
    public UIButton btnAttack;
    public UILabel lblButtonAction;

    public GKListView trooplistView;
    public GKListView rewardlistView;
    public MapBarbarianCampViewItem itemMoreTemplate_troop;
    public RewardListItem itemMoreTemplate_reward;

    public UIButton btnGoto;
    public UILabel lblGoto;

    public UITexture targetTexture;

    /// <summary>
    /// Each entry is a [type id, count] pair. The troop list shows two entries per row.
    /// </summary>
    int[][] m_troops;//[[typeid,number],[typeid,number],[typeid,number]……]
    List<RewardVO> m_rewards;
    /// <summary>
    /// Raised by OnClickAttack for camps. The mediator subscribes it to open troop selection.
    /// </summary>
    public Action attackHandler;
    CampsiteGDS gdsCampsite;
    MapCellVO mapCellVO;

    public UITexture bgTexture;
    public UILabel lblTimesLeft;


    /// <summary>
    /// The list delegates must be in place before SetData calls ReloadData. The background texture
    /// is greyed here once.
    /// </summary>
    private void Awake()
    {

        trooplistView.itemForRowAtIndexPath = new GKListView.GetItem(troop_ItemForRowAtIndexPath);
        trooplistView.numOfRows = new GKListView.NumOfRows(troop_GetTotalNum);

        rewardlistView.itemForRowAtIndexPath = new GKListView.GetItem(reward_ItemForRowAtIndexPath);
        rewardlistView.numOfRows = new GKListView.NumOfRows(reward_GetTotalNum);

        lblLvName.text = I18n.T("common.level") + ":";
        lblRewardTips.text = I18n.T("chance.drop");
        lblTroopsname.text = I18n.T("dialogs.report.troops.title") + ":";
        lblTip.text = I18n.T("common.barbariancamp.desc");
        lblGoto.text = I18n.T("common.goto");

        ImageEffect.TurnGray(bgTexture);
    }

    /// <summary>
    /// isCanAtk chooses between the attack button and the go-to button with its unlock hint.
    /// Alliance camps also show the attacks left and disable attack at zero.
    /// </summary>
    public void SetData(int[][] troops, List<RewardVO> rewards, int troop, CampsiteGDS gds, bool isCanAtk, MapCellVO mapCellVO)
    {
        gdsCampsite = gds;
        this.mapCellVO = mapCellVO;

        lblLv.text = gdsCampsite.LEVEL.ToString();
        lblButtonAction.text = gds.ActionCost.ToString();

        lblTroops.text = troop.FormatWithComma();
        m_troops = troops;
        m_rewards = rewards;

        targetTexture.mainTexture = MapProxy.Instance.loadCampsite(this.mapCellVO.isCampsite);

        if (!isCanAtk)
        {
            lblUnlock.text = I18n.T("common.barbariancamp.unlock", new Dictionary<string, object> {
                 { "level", attackLevel().ToString() }
            });

            btnAttack.gameObject.SetActive(false);
            btnGoto.gameObject.SetActive(true);
        }
        else
        {
            lblUnlock.text = string.Empty;
            btnAttack.gameObject.SetActive(true);
            btnGoto.gameObject.SetActive(false);
        }

        if (gdsCampsite.isAllianceCampsite())
        {
            // Attacks left are clamped at zero. For example, a maximum of 5 with 7 already used
            // gives max(-2, 0) = 0, so attack is disabled.
            int times = Math.Max(GameConfigGDS.alliance_campsite_attack_max - PlayerProxy.Instance.playerVO.alliance_campsite_attack, 0);
            lblTimesLeft.text = I18n.T("common.remaining.times", new Dictionary<string, object> { { "num", times } });

            if (times == 0)
            {
                Utils.disabledButton(btnAttack);
            }
            else
            {
                Utils.enabledButton(btnAttack);
            }
        }
        else
        {
            lblTimesLeft.text = string.Empty;
        }

        trooplistView.ReloadData();
        rewardlistView.ReloadData();
        lblAttack.text = I18n.T((this.mapCellVO.isCampsite ? "common.attack" : "common.declarewar"));
        // The IsInvoking check keeps repeated SetData calls from stacking timers. OnDestroy
        // cancels the timer.
        if(!IsInvoking("setTimeChanged"))
            InvokeRepeating("setTimeChanged", 0, 1);
    }

    private void setTimeChanged()
    {
        setAction(PlayerProxy.Instance.CurrentAction, PlayerProxy.Instance.TotalAction, PlayerProxy.Instance.ActionLeftTime);
    }
    private int preActionTime = 0;
    /// <summary>
    /// The label reads "current/total" plus the time to the next refill, shown only while that time
    /// is above zero. Mathf.Min keeps the bar at 1 when the current value is above the cap.
    /// </summary>
    private void setAction(int currentAction, int totalAction, int actionTime)
    {
        string strActionText = string.Format("{0}/{1} {2}", currentAction.FormatWithComma(), totalAction.FormatWithComma(), actionTime > 0 ? Formatter.FormatTime(actionTime) : string.Empty);
        preActionTime = actionTime;
        pbAction.value = Mathf.Min(1.0f, currentAction / (float)totalAction);
        lblAction.text = strActionText;
    }

    /// <summary>
    /// Packs two troop entries into each row. With 5 entries, rows 0 and 1 get entries 0–1 and 2–3,
    /// and row 2 gets entry 4 with a null right half.
    /// </summary>
    IListItem troop_ItemForRowAtIndexPath(GKListView listView, int index)
    {
        MapBarbarianCampViewItem item = trooplistView.DequeueReusableItem(MapBarbarianCampViewItem.TypeName) as MapBarbarianCampViewItem;
        if (item == null)
        {
            item = trooplistView.CreateNewItem(itemMoreTemplate_troop) as MapBarbarianCampViewItem;
        }

        //双数
        if (m_troops.Length % 2 == 0)
        {
            item.SetData(m_troops[index * 2], m_troops[index * 2 + 1]);
        }
        else
        {//单数
            if (index < m_troops.Length / 2)
            {
                item.SetData(m_troops[index * 2], m_troops[index * 2 + 1]);
            }
            else
            {
                item.SetData(m_troops[index * 2], null);
            }            
        }


        return item;
    }

    /// <summary>
    /// Rounds the pair count up. For example, 4 entries give 2 rows and 5 entries give 3.
    /// </summary>
    int troop_GetTotalNum(GKListView listView)
    {
        if (m_troops.Length % 2 == 0)
        {
            return m_troops.Length / 2;
        }
        else
        {
            return m_troops.Length / 2 + 1;
        }
    }

    IListItem reward_ItemForRowAtIndexPath(GKListView listView, int index)
    {
        RewardListItem item = rewardlistView.DequeueReusableItem(RewardListItem.TypeName) as RewardListItem;
        if (item == null)
        {
            item = rewardlistView.CreateNewItem(itemMoreTemplate_reward) as RewardListItem;
        }

        item.SetData(m_rewards[index]);

        return item;
    }

    int reward_GetTotalNum(GKListView listView)
    {
        return m_rewards.Count;
    }

    void OnDestroy()
    {
        CancelInvoke();
    }

    /// <summary>
    /// Too few action points for this camp's ActionCost only pulses the add-action button. For a
    /// non-camp cell the window closes, then alliance members start a rally war and others are sent
    /// to the alliance button.
    /// </summary>
    public void OnClickAttack()
    {
        if (PlayerProxy.Instance.CurrentAction < gdsCampsite.ActionCost)
        {
            playAddAnimation();
        }
        else
            if (mapCellVO.isCampsite)
            {
                if (attackHandler != null)
                {
                    attackHandler();
                }
            }
            else
            {
                GKFrameManager.Instance.Hide(window.id);
                if (PlayerProxy.Instance.allianceID > 0)
                {
                    MapProxy.Instance.OnRallyWar(mapCellVO);
                }
                else
                {
                    Utils.PressAllianceButton(false);
                }
            }
    }

    public void OnAddAction()
    {
        QuickWindow.instance.Show("fast_use_item_window", ItemProxy.Instance.getAddActionItem());
    }

    /// <summary>
    /// The button stays disabled while the lookup runs. Coordinates of -999 mean no camp was found,
    /// so the button is enabled again and a notice is shown.
    /// </summary>
    public void OnClickGoto()
    {
        Utils.disabledButton(btnGoto);

        NetProxy.Instance.FindEntityCell((int[] arg) =>
        {
            if (arg != null)
            {
                if (arg[0] != -999 && arg[1] != -999)
                {
                    GKFrameManager.Instance.Hide(window.id);
                    MapProxy.Instance.GoToMap(arg[0], arg[1]);
                }
                else
                {
                    if (btnGoto != null)
                    {
                        Utils.enabledButton(btnGoto);
                    }
                    GKAlert.Show(I18n.T("dialog.empty.barbariancamp"), string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty);
                }

            }

        }, (int)EntityTypeConstants.BARBARIANCAMP, attackLevel());
    }

    /// <summary>
    /// The camp level to unlock and search for: one above the highest level already attacked.
    /// </summary>
    private int attackLevel()
    {
        return PlayerProxy.Instance.campsiteAttackedLv + 1;
    }

    #region 体力动画
    //添加体力动画播放
    public void playAddAnimation()
    {
        if (!btnAddAction.gameObject.activeSelf || isAnimationPlaying)
        {
            return;
        }

        isAnimationPlaying = true;

        if (addAnimationTS == null)
        {
            addAnimationTS = btnAddAction.GetComponentInParent<TweenScale>();
        }
        if (addAnimationTS != null)
        {
            addAnimationTS.ResetToBeginning();
            addAnimationTS.PlayForward();
        }
    }
    public void OnAddAnimationFinished()
    {
        isAnimationPlaying = false;
    }

    TweenScale addAnimationTS;
    bool isAnimationPlaying;

    #endregion

}
