/*
 * Shows a rotating adviser tip on a timer. While the component is enabled, ShowTip runs every
 * intervalTime seconds. It skips when a window is open or tips are switched off; otherwise it
 * takes the next entry from GetTip, sizes the background to the label and tweens the bubble in,
 * and HideTip tweens it out after the entry's TIME. GetTip rebuilds the candidate list from
 * adviser data, free helpers and unspent skill points, sorts it, and keeps rotating through it as
 * long as the list stays the same. ClickTip acts on the last shown entry.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

using GKClient;
using GKView;

public class HelperTip : MonoBehaviour
{

    public UILabel tipLabel;
    public GameObject tipObj;
    public UISprite tipBg;

    public TweenScale tweenScale;
    public TweenAlpha tweenAlpha;

    /// <summary>
    /// The last sorted candidate list and the index of the next entry to return. Both persist
    /// between calls so that the tips rotate.
    /// </summary>
    List<AdviserGDS> tipList = new List<AdviserGDS>();
    int current = 0;
    private int intervalTime = 20;
    AdviserGDS currentTip;

    void Awake()
    {
        // Awake runs before OnEnable, so the repeating timer starts with this value.
        intervalTime = HelperProxy.GetAdviserTime();
    }

    /// <summary>
    /// True when the preference key is missing or holds a nonzero value. ShowTip shows tips only
    /// while this is true.
    /// </summary>
    bool TipShut
    {
        get
        {
            if (PlayerPrefs.HasKey("adviser_toggle"))
            {
                return System.Convert.ToBoolean(PlayerPrefs.GetInt("adviser_toggle"));
            }
            return true;
        }
    }

    public AdviserGDS GetTip()
    {
        BuildingVO castle = CityProxy.Instance.City.getCastleBuilding();
        List<AdviserGDS> adviserList = GDSManager.Instance.adviserGDS;
        List<AdviserGDS> showlist = new List<AdviserGDS>();
        for (int i = 0; i < adviserList.Count; i++)
        {
            switch ((TaskType)adviserList[i].TYPE)
            {
                case TaskType.BUILDING:
                    BuildingVO building = CityProxy.Instance.City.FindBuildingVOByType(adviserList[i].BUILDING_TYPE);
                    // Level ranges include LEVEL_BEGIN and exclude LEVEL_OVER, so a range of 5 to
                    // 10 matches levels 5 through 9.
                    if (building != null && building.level >= adviserList[i].LEVEL_BEGIN && building.level < adviserList[i].LEVEL_OVER)
                    {
                        showlist.Add(adviserList[i]);
                    }
                    break;
                case TaskType.JOIN_ALLIANCE:
                    if (castle.level >= adviserList[i].LEVEL_BEGIN && castle.level < adviserList[i].LEVEL_OVER && !AllianceProxy.Instance.HasAlliance)
                    {
                        showlist.Add(adviserList[i]);
                    }
                    break;
                case TaskType.ACTIVE_VIP:
                    if (castle.level >= adviserList[i].LEVEL_BEGIN && castle.level < adviserList[i].LEVEL_OVER && !VIPProxy.Instance.isVipActive())
                    {
                        showlist.Add(adviserList[i]);
                    }
                    break;
            }
        }

        // Synthetic entries get IDs that continue after the last adviser ID. With a last ID of
        // 100, two free helpers get 101 and 102, and a skill-point entry gets 103.
        List<HelperVO> freeHelper = HelperProxy.Instance.GetFreeHelperWorkers();
        int idx = 1;
        for (int i = 0; i < freeHelper.Count; i++)
        {
            AdviserGDS free = new AdviserGDS();
            free.ID = adviserList[adviserList.Count - 1].ID + idx++;
            free.LEVEL_BEGIN = HelperProxy.GetOpenLevel();
            free.LEVEL_OVER = 30;
            free.TYPE = 24;
            free.HELPER_VO_TYPE = freeHelper[i].type;
            // KEY here holds the helper's detail text itself rather than a translation key.
            free.KEY = freeHelper[i].detail;
            free.PRIORITY = 2;
            free.TIME = 5;
            showlist.Add(free);
        }

        if (PlayerProxy.Instance.skillPointNormal > 0 || PlayerProxy.Instance.skillPointMonster > 0)
        {
            AdviserGDS skillSp = new AdviserGDS();
            skillSp.ID = adviserList[adviserList.Count - 1].ID + idx++;
            skillSp.LEVEL_BEGIN = HelperProxy.GetOpenLevel();
            skillSp.LEVEL_OVER = 30;
            skillSp.TYPE = 25;
            skillSp.KEY = "adviser.skill.tips";
            skillSp.PRIORITY = 3;
            skillSp.TIME = 5;
            showlist.Add(skillSp);
        }
        
        //优先级最高是1，这里按由高到低排序
        showlist.Sort((AdviserGDS a, AdviserGDS b) =>
        {
            if (a.PRIORITY < b.PRIORITY) return -1;
            else if (a.PRIORITY == b.PRIORITY) return 0;
            else return 1;
        });

        // Entries whose LEVEL_BEGIN equals the castle level move ahead of the others, and every
        // other pair falls back to priority. With castle level 10, an entry starting at 10 with
        // priority 3 sorts before one starting at 5 with priority 1.
        showlist.Sort((AdviserGDS a, AdviserGDS b) =>
        {
            if (a.LEVEL_BEGIN == castle.level || b.LEVEL_BEGIN == castle.level)
            {
                if (Mathf.Abs(castle.level - a.LEVEL_BEGIN) < Mathf.Abs(castle.level - b.LEVEL_BEGIN)) return -1;
                else if (Mathf.Abs(castle.level - a.LEVEL_BEGIN) == Mathf.Abs(castle.level - b.LEVEL_BEGIN))
                {
                    if (a.PRIORITY < b.PRIORITY) return -1;
                    else if (a.PRIORITY == b.PRIORITY) return 0;
                    else if (a.PRIORITY > b.PRIORITY) return 1;
                }
                else return 1;
            }

            if (a.PRIORITY < b.PRIORITY) return -1;
            else if (a.PRIORITY == b.PRIORITY) return 0;
            else return 1;
        });
        // Compares the IDs in order. If the candidates are unchanged, the rotation continues;
        // otherwise it restarts at the first entry.
        bool compare = true;
        //设检查列表是否相同。如果不同。重置索引。
        if (tipList.Count != showlist.Count)
        {
            compare = false;
        }
        else
        {
            for (int i = 0; i < tipList.Count; i++)
            {
                if (tipList[i].ID != showlist[i].ID)
                {
                    compare = false;
                    break;
                }
            }
        }

        if (compare)
        {
            // Wraps to the start after the last entry. With three tips and current at 3, it
            // returns the first tip and leaves current at 1.
            if (current > tipList.Count - 1) current = 0;
            return tipList[current++];
        }
        else
        {
            tipList.Clear();
            tipList = showlist;
            current = 0;
            return tipList[current++];
        }
    }

    private void ShowTip()
    {
        // No tip appears over an open window. The timer keeps running and tries again at the next
        // interval.
        if (MainGame.Instance.frame.HaveOpenWindows)
        {
            return;
        }

        if (TipShut)
        {
            tipObj.SetActive(true);
            AdviserGDS tip = GetTip();
            currentTip = tip;
            if (tip.TYPE == (int)TaskType.FREE_QUEUE)
            {
                tipLabel.text =tip.KEY;
            }
            else
            {
                tipLabel.text = I18n.T(tip.KEY);
            }
            // The background is padded 18 wider and 20 taller than the label text.
            tipBg.width = tipLabel.width + 18;
            tipBg.height = tipLabel.height + 20;
            // Hides the tip after the entry's own TIME in seconds; the synthetic entries use 5.
            this.Invoke("HideTip", tip.TIME);
            tweenScale.PlayForward();
            tweenAlpha.PlayForward();
        }

    }

    private void HideTip()
    {
        tweenScale.PlayReverse();
        tweenAlpha.PlayReverse();
    }

    public void ClickTip()
    {
        // Acts on the last tip shown by ShowTip.
        switch ((TaskType)currentTip.TYPE)
        {
            case TaskType.BUILDING:
                BuildingVO building = CityProxy.Instance.City.FindBuildingVOByType(currentTip.BUILDING_TYPE);
                // Navigates to the slot of the building the tip refers to.
                Facade.Instance.SendNotification(new GotoSlotNotication(building.slot));
                break;
            case TaskType.JOIN_ALLIANCE:
                GKFrameManager.Instance.Show("alliance_tutorial_dialog", "alliance_tutorial_content", null, "popalliancewindow");
                break;
            case TaskType.ACTIVE_VIP:
                GKFrameManager.Instance.Show("vipview_dialog", "vipview_content", null, "popbigwindow");
                break;
            case TaskType.FREE_QUEUE:
                HelperProxy.Instance.Goto(currentTip.HELPER_VO_TYPE);
                break;
            case TaskType.SKILL_POINT:   
                GKFrameManager.Instance.Show("playerinfoview_dialog", "skill_navigation_content", null, "popbigwindow");
                break;
        }
    }

    public void TweenComplete()
    {
        // Deactivating only after the reverse tween keeps the fade-out visible, while a forward
        // completion leaves the bubble shown.
        if (tweenScale.direction == AnimationOrTween.Direction.Reverse)
        {
            tipObj.SetActive(false);
        }
    }

    void OnEnable()
    {
        // The first tip appears after one interval, then once every interval while the component
        // stays enabled.
        InvokeRepeating("ShowTip", intervalTime, intervalTime);
    }

    void OnDisable()
    {
        if (IsInvoking("ShowTip")) CancelInvoke("ShowTip");
    }

}
