/*
 * Holds one dragon's state as sent by the server and derives display values from config tables.
 * Seed copies a DragonInfoApi snapshot and invalidates the cached config lookups whose keys
 * changed (type, level, stage). It also keeps PropertyProxy in step by removing the effect of the
 * old level, step or garrison skills before adding the new one. The properties join that state
 * with level rows (dragonGDSList, GDS), step rows, skills and talents from GDSManager, and many
 * cache their result in a field that uses -1 as the not-yet-computed mark. Timer values are
 * recomputed from Settings.ServerTime on each read.
 */
using GKClient;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using SELSAVIO.I18N;

public class DragonVO : GKClientVO
{
    public DragonStatus status;
    /// <summary>
    /// Job end time from the server; bornTime and travalTime both count down to it.
    /// </summary>
    private int endTime;
    private int touchEndTime;
    private int talkEndTime;
    private string _name;
    private int _loveValue;//以前的缓存值
    private int _maxLoveValue;
    private int _power;
    /// <summary>
    /// Set from the same job end time; loveValue derives the current friendship from the time left
    /// before it.
    /// </summary>
    private int loveEndTime;
    private int[][] travelRewards;
    private int _have_summon_rewards;
    public long[][] talent;
    private int stage_status;
    public long stage_jw_id;
    public int[][] skill;
    private int start_time;
    private int dragon_type;
    private long dragon_id;
    private int xp;
    public Dictionary<string, object> talentEffects;
    private int march_status;
    private int feed_daily_count;
    private int feed_gold_daily_count;
    private int feed_item_daily_count;
    private DragonTravalRewardStatus travalRewardStatus;
    private DragonGDS _gds;
    public int playerId;
    public int level;
    /// <summary>
    /// Both start outside any real value, so the first Seed always sees a change and resets the
    /// stage caches; a stage_step of -1 also means no step effect has been added yet.
    /// </summary>
    public int stage = -999;
    public int stage_step = -1;
    /// <summary>
    /// These caches use -1 for not computed and are reset when the stage changes; _hasMaxStage
    /// stores 0 or 1 once computed.
    /// </summary>
    private int _talentId = -1;
    private int _hasMaxStage = -1;
    private int _nextLimitLevel = -1;
    private int _limitLevel = -1;
    private int _preLimitLevel = -1;
    /// <summary>
    /// One ItemVO that NextStepNeedItem reuses across reads.
    /// </summary>
    private GKClient.ItemVO itemVO;
    private List<DragonGDS> _dragonGDSList;
    public bool _isEgg;
    private List<DragonStepGDS> _nextStepList;

    public DragonVO()
    {

    }

    public void Seed(GKServer.DragonInfoApi info)
    {
        // Read before march_status is overwritten, so the skill block below can tell that the
        // dragon has just left garrison.
        bool hasGarrison = IsGarrison;
        travalRewardStatus = (DragonTravalRewardStatus)info.travel_reward_status;
        travelRewards = info.travel_reward;
        touchEndTime = info.touch_cd_end_time;
        talkEndTime = info.talk_cd_end_time;
        talent = info.talent;
        status = (DragonStatus)info.state;
        stage_status = info.stage_status;
        stage_jw_id = info.stage_jw_id;
        skill = info.skill;
        _power = info.power;
        _name = info.name;
        _maxLoveValue = info.max_friendship;
        start_time = info.job_start_time;
        endTime = info.job_end_time;
        _have_summon_rewards = info.have_summon_rewards;
        _loveValue = info.friendship;
        loveEndTime = info.job_end_time;
        xp = info.exp;
        dragon_id = info.dragon_id;
        talentEffects = info.talent_apply_effects;

        march_status = info.march_status;

        feed_daily_count = info.feed_daily_count;
        feed_gold_daily_count = info.feed_gold_daily_count;
        feed_item_daily_count = info.feed_item_daily_count;

        // A new type means new config rows, so the level list and level row are dropped and
        // rebuilt on the next read. This runs before the level block so that its effect calls use
        // the new type.
        if (dragon_type != info.dragon_type) {
            _dragonGDSList = null;
            _gds = null;
            dragon_type = info.dragon_type;
        }

        // status was already set from info, so IsDragon reflects the new state. Level 0 counts as
        // no effect: the old level's effect is removed, and the new one added, only when that
        // level is above 0.
        if (level != info.level) {
            if (IsDragon) {
                if (level > 0) {
                    PropertyProxy.Instance.removeEffect(DragonType, level, PropertySourceConstants.DRAGON_LEVEL);
                }
                if (info.level > 0) {
                    PropertyProxy.Instance.addUpdateEffect(DragonType, info.level, PropertySourceConstants.DRAGON_LEVEL);
                }
            }
            _gds = null;
            level = info.level;
        }

        // Skill effects are keyed by skill ID and star+1, the same values skillBonusDic gives. A
        // garrisoned dragon adds or refreshes them on every Seed, and a dragon that was garrisoned
        // before this Seed but is not now has them removed. Otherwise nothing is sent.
        if (skill != null)
        {
            if (IsGarrison)
            {
                foreach (var arr in skill)
                {
                    PropertyProxy.Instance.addUpdateEffect(arr[0], arr[1] + 1, PropertySourceConstants.DRAGON_SKILL);
                }
            }
            else if (hasGarrison)
            {
                foreach (var arr in skill)
                {
                    PropertyProxy.Instance.removeEffect(arr[0], arr[1] + 1, PropertySourceConstants.DRAGON_SKILL);
                }
            }
        }

        // The old stage is kept for the step-effect removal below. A stage change invalidates
        // every stage-based cache, including the talent ID.
        int oldStage = stage;
        if (stage != info.stage) {
            stage = info.stage;
            _nextLimitLevel = -1;
            _limitLevel = -1;
            _preLimitLevel = -1;
            _hasMaxStage = -1;
            _talentId = -1;
        }

        // The step effect key is stage*10 + step. For example, stage 2 step 3 gives 23, so step
        // must stay below 10. The removal uses the stage saved before the block above set the new
        // stage; the add uses info.stage.
        if (stage_step != info.stage_step) {
            if (IsDragon) {
                if (stage_step >= 0) {
                    PropertyProxy.Instance.removeEffect(DragonType, oldStage*10 + stage_step, PropertySourceConstants.DRAGON_STEP);
                }
                if (info.stage_step >= 0) {
                    PropertyProxy.Instance.addUpdateEffect(DragonType, info.stage*10 + info.stage_step, PropertySourceConstants.DRAGON_STEP);
                }
            }
            stage_step = info.stage_step;
        }
    }

    /// <summary>
    /// Maps skill ID to star+1. Dictionary.Add throws on a duplicate key, so each skill ID must
    /// occur only once in skill.
    /// </summary>
    public Dictionary<int, int> skillBonusDic
    {
        get
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            if (skill != null)
            {
                foreach (var arr in skill)
                {
                    dic.Add(arr[0], arr[1] + 1);
                }
            }
            return dic;
        }
    }

    //当前等级的上下限
    public int currentXP
    {
        get
        {
            return xp;
        }
    }

    /// <summary>
    /// Reads the current level row, which must exist.
    /// </summary>
    public int maxXP
    {
        get
        {
            return GDS.DRAGON_EXP;
        }
    }

    /// <summary>
    /// Looks up the row for level-1 and returns 0 when there is none, as at level 1.
    /// </summary>
    public int preMaxXP
    {
        get
        {
            DragonGDS gds = dragonGDSList.Find(g =>
            {
                return g.DRAGON_LEVEL == level - 1;
            });
            if(gds != null)
            {
                return gds.DRAGON_EXP;
            }
            return 0;
        }
    }

    /// <summary>
    /// The player's stock of the item needed for the next step, or 0 when no item is required.
    /// </summary>
    public int soulStoreCount
    {
        get
        {
            GKClient.ItemVO item = NextStepNeedItem;
            if (item != null)
            {
                return ItemProxy.Instance.getPlayerItemCount(item.id);
            }
            return 0;
        }
    }

    /// <summary>
    /// Returns 1, not 0, when no item is required.
    /// </summary>
    public int maxSoulStoreCount
    {
        get
        {
            GKClient.ItemVO item = NextStepNeedItem;
            return item == null ? 1 : item.count;
        }
    }

    public string soulStoreName
    {
        get
        {
            GKClient.ItemVO item = NextStepNeedItem;
            return item == null ? string.Empty : item.name;
        }
    }

    public string soulStoreDesc
    {
        get
        {
            GKClient.ItemVO item = NextStepNeedItem;
            return item == null ? string.Empty : item.desc;
        }
    }

    /// <summary>
    /// touchPoint and talkPoint return 0 when the level has no row, unlike maxXP, currSoldiers and
    /// currCloseValue, which read GDS directly.
    /// </summary>
    public int touchPoint
    {
        get
        {
            return GDS == null ? 0 : GDS.TOUCH_ADD_CLOSE;
        }
    }

    public int talkPoint
    {
        get
        {
            return GDS == null ? 0 : GDS.DIALOG_ADD_CLOSE;
        }
    }

    /// <summary>
    /// True while the server reports summon rewards; changePrepare clears it locally.
    /// </summary>
    public bool IsPaymentCall
    {
        get
        {
            return _have_summon_rewards == 1;
        }
    }

    public DragonTravalRewardStatus TravalRewardStatus
    {
        get
        {
            return travalRewardStatus;
        }
    }

    public bool HaveBuilding
    {
        get
        {
            return true;
        }
    }

    public int DragonType
    {
        get
        {
            return dragon_type;
        }
    }

    public int FeedDailyCount
    {
        get
        {
            return feed_daily_count;
        }
    }

    public int FeedGoldDailyCount
    {
        get
        {
            return feed_gold_daily_count;
        }
    }

    public int FeedItemDailyCount
    {
        get
        {
            return feed_item_daily_count;
        }
    }

    /// <summary>
    /// Starts from the level row's base count and passes it through PropertyProxy with this type's
    /// free-feed property. Types 0 to 4 map to red, purple, blue, green and black, and any other
    /// type uses the red property.
    /// </summary>
    public int FoodFeedTimes
    {
        get {
            int baseTimes = GDS.FOOD_FEED_TIMES;
            PropertyConstants pc = PropertyConstants.NONE;
            switch (DragonType) {
                case 0:
                pc = PropertyConstants.RED_DRAGON_FREE_FEED;
                break;
                case 1:
                pc = PropertyConstants.PURPLE_DRAGON_FREE_FEED;
                break;
                case 2:
                pc = PropertyConstants.BLUE_DRAGON_FREE_FEED;
                break;
                case 3:
                pc = PropertyConstants.GREEN_DRAGON_FREE_FEED;
                break;
                case 4:
                pc = PropertyConstants.BLACK_DRAGON_FREE_FEED;
                break;
                default:
                pc = PropertyConstants.RED_DRAGON_FREE_FEED;
                break;
            }
            return (int)PropertyProxy.Instance.GetProperty(pc, baseTimes);
        }
    }

    /// <summary>
    /// Cached level-table row for the current type and level. Seed clears it when either one
    /// changes, and it is null if the table has no row for the level.
    /// </summary>
    private DragonGDS GDS
    {
        get
        {
            if (_gds == null) {
                _gds = dragonGDSList.Find(g =>
                    {
                        return g.DRAGON_LEVEL == level;
                    });
            }
            return _gds;
        }
    }

    public bool IsNotOpen
    {
        get
        {
            return status == DragonStatus.NONE;
        }
    }

    public bool IsEgg
    {
        get
        {
            return status == DragonStatus.EGG;
        }
    }

    public bool IsIdle
    {
        get
        {
            return status == DragonStatus.IDLE;
        }
    }

    public bool IsPrePare
    {
        get
        {
            return status == DragonStatus.PREPARE;
        }
    }

    /// <summary>
    /// Also requires time left before endTime, so a TRAVALING status whose end time has passed
    /// already reads as not traveling.
    /// </summary>
    public bool IsTravaling
    {
        get
        {
            return status == DragonStatus.TRAVALING && travalTime > 0;
        }
    }
    public bool IsGarrison
    {
        get {
            return march_status == (int)DragonMarchStatus.GARRISON;
        }
    }

    public bool IsMarching
    {
        get {
            return march_status == (int)DragonMarchStatus.MARCH;
        }
    }

    public bool IsMarchIdle
    {
        get {
            return march_status == (int)DragonMarchStatus.IDLE;
        }
    }

    public bool IsStaging
    {
        get {
            return stage_status == (int)DragonStageStatus.TRANSFER;
        }
    }

    /// <summary>
    /// Compares the enum's numeric values: any status numbered at or above PREPARE counts as a
    /// dragon, both here and for the effect updates in Seed.
    /// </summary>
    public bool IsDragon
    {
        get {
            return (int)status >= (int)DragonStatus.PREPARE;
        }
    }

    /// <summary>
    /// Compares friendship, as a percent of the maximum, with the config threshold; for example, 30
    /// of 50 gives 60. The float division gives infinity when the maximum is 0 and loveValue is
    /// positive, and it gives NaN, which compares false, when both are 0.
    /// </summary>
    public bool isMoreIntimacy
    {
        get
        {
            return (float)loveValue * 100 / maxLoveValue >= GameConfigGDS.dragon_could_campaign_need_close_percent;
        }
    }

    /// <summary>
    /// Acts only on an egg. It switches the status locally to PREPARE without waiting for a server
    /// update, clears the summon reward flag so IsPaymentCall turns false, and notifies listeners
    /// with this type's gift VO.
    /// </summary>
    public void changePrepare()
    {
        if (IsEgg)
        {
            status = DragonStatus.PREPARE;
            _have_summon_rewards = 0;

            DragonGiftVO giftVO = DragonProxy.Instance.getDragonGiftVOByType(DragonType);
            DragonProxy.Instance.SendNotification(new DragonUpgradeNotication(giftVO, "update_dragon_gift"));
        }

    }

    /// <summary>
    /// Leadership at level-1, level and level+1. The two neighbours return 0 when their row is
    /// missing, while currSoldiers needs the current row.
    /// </summary>
    public int preSoldiers
    {
        get
        {
            DragonGDS gds = dragonGDSList.Find(g =>
            {
                return g.DRAGON_LEVEL == level - 1;
            });
            if(gds != null)
            {
                return gds.LEADERSHIP;
            }
            return 0;
        }
    }
    public int currSoldiers
    {
        get
        {
            return GDS.LEADERSHIP;
        }
    }

    public int nextSoldiers
    {
        get{
            DragonGDS gds = dragonGDSList.Find(g =>
               {
                   return g.DRAGON_LEVEL == level + 1;
               });
            if(gds != null){
                return gds.LEADERSHIP;
            }
            return 0;
        }
    }

    /// <summary>
    /// Uses the step row that matches type, stage and step exactly; stepEffect does the same lookup
    /// but returns null where this returns 0.
    /// </summary>
    public int currStepSoldiers
    {
        get
        {
            DragonStepGDS gds = GDSManager.Instance.dragonStepGDS.Find(d => 
            {
                return d.DRAGON_TYPE == DragonType && d.STAGE == stage && d.STEP == stage_step;
            });

            if (gds != null)
            {
                return gds.LEADERSHIP;
            }

            return 0;
        }
    }

    public float[][] preEffect
    {
        get
        {
            DragonGDS gds = dragonGDSList.Find(g =>
            {
                return g.DRAGON_LEVEL == level - 1;
            });
            if (gds != null)
            {
                float[][] effectEntity;
                gds.ParseEffects(out effectEntity);
                return effectEntity;
            }
            return null;
        }
    }

    public float[][] effect
    {
        get
        {
            float[][] effectEntity;
            GDS.ParseEffects(out effectEntity);
            return effectEntity;
        }
    }

    public float[][] stepEffect
    {
        get
        {
            DragonStepGDS gds = GDSManager.Instance.dragonStepGDS.Find(d =>
            {
                    return d.DRAGON_TYPE == DragonType && d.STAGE == stage && d.STEP == stage_step;
            });
            if (gds != null)
            {
                float[][] effectEntity;
                gds.ParseEffects(out effectEntity);
                return effectEntity;
            }
            return null;
        }
    }

    public int currCloseValue
    {
        get
        {
            return GDS.CLOSE_VALUE;
        }
    }

    /// <summary>
    /// Returns 0 past the last level.
    /// </summary>
    public int nextCloseValue
    {
        get
        {
            DragonGDS gds = dragonGDSList.Find(g =>
            {
                return g.DRAGON_LEVEL == level + 1;
            });
            if (gds != null)
            {
                return gds.CLOSE_VALUE;
            }
            return 0;
        }
    }

    //孵化所剩时间
    public int bornTime
    {
        get
        {
            return endTime - Settings.ServerTime;
        }
    }

    /// <summary>
    /// True once the hatch end time has been reached or passed.
    /// </summary>
    public bool HasBornTime
    {
        get
        {
            return bornTime <= 0;
        }
    }

    //升级所需时间
    public int upgradeTime
    {
        get
        {
            // nextStepList has one step-0 row per stage, so this finds the row for the next stage
            // and returns its time, or 1 when there is no next stage.
            DragonStepGDS gds = nextStepList.Find(d =>
            {
                return d.STAGE == (stage + 1);
            });
            if (gds != null)
            {
                return gds.COST_TIME;
            }
            return 1;
        }
    }

    /// <summary>
    /// The talent that the next stage unlocks, cached until the stage changes. With no next stage
    /// the value stays -1, and the search repeats on every read.
    /// </summary>
    public int TalentID
    {
        get
        {
            if (_talentId == -1)
            {
                DragonStepGDS gds = nextStepList.Find(d =>
                {
                    return d.STAGE == (stage + 1);
                });
                if (gds != null)
                {
                    _talentId = gds.UNLOCK_TALENT;
                }
            }
            return _talentId;
        }
    }

    public string talentName
    {
        get
        {
            return I18n.T("dragontalent." + TalentID + ".name");
        }
    }
    public string talentDesc
    {
        get
        {
            return I18n.T("dragontalent." + TalentID + ".desc");
        }
    }
    public string talentIco
    {
        get
        {
            return DragonProxy.Instance.getDragonTalentIconPath(TalentID);
        }
    }

    public DragonTalentVO talentVO
    {
        get
        {
            return GetTalentVO(TalentID);
        }
    }

    ///step为0
    public int GetLevelByStage(int stage)
    {
        // FindLast returns the last matching row in table order, which is the stage's top level if
        // the rows are in level order. The result is 1 when the stage has no rows.
        DragonGDS gds = dragonGDSList.FindLast(d =>
        {
            return d.DRAGON_STAGE == stage;
        });

        if (gds != null)
        {
            return gds.DRAGON_LEVEL;
        }
        return 1;
    }

    //升级进阶界面所需道具
    public GKClient.ItemVO NextStepNeedItem
    {
        get
        {
            // Targets the step after the current one, clamped to steps 0-5 and stages 0-2. For
            // example, stage 1 step 5 gives 6, which is clamped to 5, and the initial stage of
            // -999 becomes 0. Only the first cost entry is used.
            int stp = Mathf.Clamp(stage_step + 1, 0, 5); //最后进阶的step仍然为5
            int stg = Mathf.Clamp(stage, 0, 2);
            DragonStepGDS gds = GDSManager.Instance.dragonStepGDS.Find(d =>
            {
                return d.DRAGON_TYPE == DragonType && d.STAGE == stg && d.STEP == stp;
            });

            if (gds != null && !string.IsNullOrEmpty(gds.COST_ITEM))
            {
                int[][] itemEntity;
                gds.ParseCostItem(out itemEntity);
                if (itemEntity == null)
                {
                    return null;
                }
                // The same ItemVO is reseeded on every read, so a reference a caller keeps changes
                // with later reads.
                if (itemVO == null)
                {
                    itemVO = new GKClient.ItemVO(itemEntity[0][0], itemEntity[0][1]);
                }
                else
                {
                    itemVO.Seed(itemEntity[0][0], itemEntity[0][1]);
                }
                return itemVO;
            }

            return null;
        }
    }

    public string name
    {
        get
        {
            // An unnamed dragon shows its type name, which needs a row for the current level.
            if (string.IsNullOrEmpty(_name))
            {
                return DragonProxy.Instance.getDragonTypeName(GDS.DRAGON_TYPE);
            }
            return _name;
        }
    }
    public string stageName
    {
        get
        {
            return I18n.T("common.dragonstage." + stage);
        }
    }

    public string preStageName
    {
        get
        {
            return I18n.T("common.dragonstage." + (stage - 1));
        }
    }

    public string nextStageName
    {
        get
        {
            return I18n.T("common.dragonstage." + (stage + 1));
        }
    }

    public bool hasMaxStage
    {
        get
        {
            // Compares the stage with the STAGE of the last step-0 row, so that list must not be
            // empty. The 0 or 1 result is kept until the stage changes.
            if (_hasMaxStage == -1)
            {
                int countStep = nextStepList.Count; //总共的进阶次数
                _hasMaxStage = (stage == nextStepList[countStep - 1].STAGE) ? 1 : 0;
            }
            return _hasMaxStage == 1;
        }
    }

    public int nextLimitLevel
    {
        get
        {
            // A result of 0 is cached too, so a missing row is not searched again until the stage
            // changes.
            if (_nextLimitLevel == -1)
            {
                _nextLimitLevel = 0;
                //找到下一个阶段的等级上限
                DragonGDS gds = dragonGDSList.FindLast(d =>
                {
                    return d.DRAGON_STAGE == (stage + 1);
                });//倒序找到 龙的阶段的dragon_level

                // Example: if stage 2 ends at level 30 and stage 3 at 40, stage 2 gives 40. At the
                // last stage, which has no stage+1 rows, it falls back to the current stage's top,
                // so stage 3 also gives 40.
                if (gds != null)
                {
                    _nextLimitLevel = gds.DRAGON_LEVEL;
                }
                else
                {
                    //如果是最后阶段，那么上限为当前阶段的等级上限
                    gds = dragonGDSList.FindLast(d =>
                    {
                        return d.DRAGON_STAGE == stage;
                    });//在等级配表里面 当前stage的等级上限
                    
                    if (gds != null)
                    {
                        _nextLimitLevel = gds.DRAGON_LEVEL;
                    }
                }
            }
            return _nextLimitLevel;
        }
    }
    public int limitLevel
    {
        get
        {
            // The top level of the current stage. A stage with no rows falls back to the top of
            // stage-1, and the result is 0 when neither has rows.
            if (_limitLevel == -1)
            {
                
                _limitLevel = 0;

                DragonGDS gds = dragonGDSList.FindLast(d =>
                {
                    return d.DRAGON_STAGE == stage;
                });

                if (gds != null)
                {
                    _limitLevel = gds.DRAGON_LEVEL;
                }
                else
                { //取上一阶段的上限
                    gds = dragonGDSList.FindLast(d =>
                    {
                        return d.DRAGON_STAGE == (stage - 1);
                    });
                    if (gds != null)
                    {
                        _limitLevel = gds.DRAGON_LEVEL;
                    }
                }
            }
            return _limitLevel;
        }
    }

    public int preLimitLevel
    {
        get
        {
            // The top level of the previous stage, or 0 at the first stage or when that stage has
            // no rows.
            if (_preLimitLevel == -1)
            {
                _preLimitLevel = 0;
                DragonGDS gds = dragonGDSList.FindLast(d =>
                {
                    return d.DRAGON_STAGE == (stage - 1);
                });

                if (gds != null)
                {
                    _preLimitLevel = gds.DRAGON_LEVEL;
                }
            }
            return _preLimitLevel;
        }
    }

    public List<DragonGDS> dragonGDSList
    {
        get
        {
            // All level rows for this type, filtered once and cached; Seed drops the cache when
            // the type changes.
            if (_dragonGDSList == null)
            {
                _dragonGDSList = GDSManager.Instance.dragonGDS.FindAll(d =>
                {
                    return d.DRAGON_TYPE == DragonType;
                });

            }
            return _dragonGDSList;
        }
    }

    public int DragonGDSCount
    {
        get
        {
            return dragonGDSList.Count;
        }
    }

    public bool hasMaxLevel
    {
        get
        {
            // Treats the row count as the highest level, which holds when levels run from 1
            // without gaps.
            return level >= DragonGDSCount;
        }
    }

    public bool HasMaxLimitLevel
    {
        get
        {
            return level >= limitLevel;
        }
    }

    /// <summary>
    /// Compares the dragon with the player's current level; true once the dragon has reached it.
    /// </summary>
    public bool HasPlayerLevel
    {
        get
        {
            PlayerVO vo = PlayerProxy.Instance.playerVO;
            return level >= vo.level;
        }
    }

    public int travalTime
    {
        get
        {
            // Uses the same end time as bornTime and goes negative once it has passed.
            return endTime - Settings.ServerTime;
        }
    }

    public List<int[]> travelItemIds
    {
        get
        {
            List<int[]> items = new List<int[]>();
            int[][] items_gds = null;
            // An idle dragon with a pending reward shows the server's actual rewards. Otherwise
            // the possible rewards come from a per-type config string, converted from CSV to JSON
            // and parsed as int[][]. Types outside 0-4 leave the string empty.
            if (IsIdle && TravalRewardStatus == DragonTravalRewardStatus.PENDING)
            {
                items_gds = travelRewards;
            }
            else
            {
                string content = string.Empty;
                if (dragon_type == 0)
                {
                    content = GameConfigGDS.dragon_traval_item_1;
                }
                else if (dragon_type == 1)
                {
                    content = GameConfigGDS.dragon_traval_item_2;
                }
                else if (dragon_type == 2)
                {
                    content = GameConfigGDS.dragon_traval_item_3;
                }
                else if (dragon_type == 3)
                {
                    content = GameConfigGDS.dragon_traval_item_4;
                }
                else if (dragon_type == 4)
                {
                    content = GameConfigGDS.dragon_traval_item_5;
                }
                string json = Utils.ParseCSVArray(content);
                items_gds = JsonUtil.ToObject<int[][]>(json);
            }
            if (items_gds != null && items_gds.Length > 0)
            {
                foreach (var arr in items_gds)
                {
                    // Each row keeps its second and third values and drops the first, so every row
                    // needs at least three entries.
                    items.Add(new int[] { arr[1], arr[2] });
                }
            }

            return items;
        }
    }

    public int loveValue
    {
        get
        {
            // Friendship is derived from the seconds left until loveEndTime, never below 0, times
            // a rate that depends on whether the dragon is traveling. For example, 120 s left at a
            // rate of 0.5 gives 60.
            float percent = IsTravaling ? GameConfigGDS.dragon_traval_love_time : GameConfigGDS.dragon_love_time;
            int time = Mathf.Max(loveEndTime - Settings.ServerTime, 0);
            return (Mathf.RoundToInt(time * percent));
        }
    }

    public int touchTime
    {
        get
        {
            // Both cooldowns go negative once they have ended.
            return touchEndTime - Settings.ServerTime;
        }
    }

    public int talkTime
    {
        get
        {
            return talkEndTime - Settings.ServerTime;
        }
    }

    public bool LoveFull
    {
        get
        {
            return loveValue >= maxLoveValue;
        }
    }

    public int maxLoveValue
    {
        get
        {
            return _maxLoveValue;
        }
    }

    public int power
    {
        get
        {
            return _power;
        }
    }

    public long id
    {
        get
        {
            return dragon_id;
        }
    }

    public bool IsTransforming
    {
        get
        {
            return false;
        }
    }

    public bool IsStagingNeedConfirm
    {
        get {
            return stage_status == (int)DragonStageStatus.WAIT;
        }
    }

    public void transform()
    {
        _isEgg = false;
    }

    public List<DragonStepGDS> nextStepList
    {
        get
        {
            if (_nextStepList == null)
            {
                // Step-0 rows of this type, one per stage advance, cached on first read; Seed does
                // not clear this cache.
                _nextStepList = GDSManager.Instance.dragonStepGDS.FindAll(d =>
                {
                    return d.DRAGON_TYPE == dragon_type && d.STEP == 0;
                });
            }
            return _nextStepList;
        }
    }

    public List<DragonTalentVO> TalentList
    {
        get
        {
            // Builds new talent VOs on every read: for each stage row in order, it adds every
            // talent whose ID equals the talent that row unlocks.
            List<DragonTalentVO> talents = new List<DragonTalentVO>();
            List<DragonStepGDS> _dragonStepList = nextStepList;
            List<DragonTalentGDS> _dragonTalentList = GDSManager.Instance.dragonTalentGDS;//所有的天赋配表
            foreach (var step in _dragonStepList)
            {
                foreach (var talent in _dragonTalentList)
                {
                    if(talent.DRAGON_TALENT_ID == step.UNLOCK_TALENT){
                        talents.Add(new DragonTalentVO(this, talent));
                    }
                }
            }
            return talents;
        }
    }

    public List<DragonSkillVO> SkillList
    {
        get
        {
            List<DragonSkillVO> dragonSkills = new List<DragonSkillVO>();
            List<DragonSkillGDS> list = GDSManager.Instance.dragonSkillGDS;
            // Keeps one VO per skill ID of this type, built from the first row seen for that ID,
            // then sorts them by LockLevel ascending. List.Sort is not stable, so skills with
            // equal lock levels may come back in any order. New VOs are created on every read.
            foreach (var skill in list)
            {
                if (skill.DRAGON_TYPE != DragonType)
                {
                    continue;
                }
                if (dragonSkills.Find(s =>
                {
                    return s.gds.DRAGON_SKILL_ID == skill.DRAGON_SKILL_ID;
                }) == null) {
                    dragonSkills.Add(new DragonSkillVO(this, skill));
                }
            }
            dragonSkills.Sort(delegate(DragonSkillVO s1, DragonSkillVO s2) {
                if (s1.LockLevel < s2.LockLevel) {
                    return -1;
                } else if (s1.LockLevel > s2.LockLevel) {
                    return 1;
                }
                return 0;
            });
            return dragonSkills;
        }
    }

    /// <summary>
    /// Rebuilds TalentList and returns the first talent with this ID, or null.
    /// </summary>
    public DragonTalentVO GetTalentVO(int talentID)
    {
        return TalentList.Find(t =>
        {
            return t.talent_id == talentID;
        });
    }

    /// <summary>
    /// Since SkillList is sorted by lock level, this gives the locked skill with the lowest unlock
    /// level, or null when every skill is unlocked.
    /// </summary>
    public DragonSkillVO GetLockSkillVO()
    {
        return SkillList.Find(s =>
        {
            return s.IsLock;
        });
    }
}
