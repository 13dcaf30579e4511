/*
 * Keeps the client's copy of its alliance's research: per-research server records (level,
 * progress, status, recommend flag) in three dictionaries keyed by research id, one per research
 * type. Server lists arrive through SeedAllianceResearchs, which routes each record by the type
 * found in the research game data. When a level changes it pushes the research's effect to
 * PropertyProxy and raises notifications. It also caches one AllianceResearchVO per research and
 * level built from game data, works out donate counts that refill over time from the contribute
 * record, loads research icons, and counts consecutive donations to one research.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.AssetBundles;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Registered with the facade under NAME and fetched through Instance, so every caller shares one
/// set of research state.
/// </summary>
public class AllianceResearchProxy : Proxy
{
    public new const string NAME = "AllianceResearchProxy";

    public AllianceResearchProxy()
        : base(NAME, null)
    {
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

    public static AllianceResearchProxy Instance
    {
        // Casts with as, so this yields null when what is registered under NAME is not an
        // AllianceResearchProxy.
        get { return Facade.Instance.RetrieveProxy(NAME) as AllianceResearchProxy; }
    }


    /// <summary>
    /// Created lazily by _gdsResearchs and filled by SeedGdsResearchs; getResearchVO,
    /// getResearchDesc and getResearchName search it, so those lookups find nothing until it has
    /// been seeded.
    /// </summary>
    private List<AllianceResearchVO> __gdsResearchs;
    private List<AllianceResearchVO> _gdsResearchs
    {
        get
        {
            if (__gdsResearchs == null)
            {
                __gdsResearchs = new List<AllianceResearchVO>();
            }
            return __gdsResearchs;
        }
    }

    /// <summary>
    /// Cap on stored donations; getResDonateCount and getGoldDonateCount never return more than
    /// this.
    /// </summary>
    public const int MAX_DONATE_COUNT = 15;
    /// <summary>
    /// Time for one donation to refill, in the units of Settings.ServerTime; the refill formulas
    /// divide elapsed time by it.
    /// </summary>
    public const int DONATE_COUNT_RESUME_TIME = 900;
    public const int DONATE_COUNT_MAX = MAX_DONATE_COUNT;

    /// <summary>
    /// A research's status as the server sends it (ApiAllianceResearchVO.status).
    /// </summary>
    public const int STATUS_RESEARCHABLE = 1;
    public const int STATUS_RESEARCHING = 2;
    public const int STATUS_COMPLETED_CLICKING = 3;

    /// <summary>
    /// r_status of a recommend request, as is_recommend reads it back.
    /// </summary>
    public const int RECOMMEND_CANCEL = 0;
    public const int RECOMMEND_YES = 1;

    /// <summary>
    /// Per-type stores of server research records keyed by research id
    /// (ApiAllianceResearchVO.type): type 1, type 2 and type 3, as getResearchsByType maps them.
    /// </summary>
    private Dictionary<int, ApiAllianceResearchVO> __productionResearchs;
    private Dictionary<int, ApiAllianceResearchVO> __battleResearchs;
    private Dictionary<int, ApiAllianceResearchVO> __otherResearchs;

    private Dictionary<int, ApiAllianceResearchVO> _productionResearchs
    {
        get
        {
            if (__productionResearchs == null)
            {
                __productionResearchs = new Dictionary<int, ApiAllianceResearchVO>();
            }
            return __productionResearchs;
        }
    }

    private Dictionary<int, ApiAllianceResearchVO> _battleResearchs
    {
        get
        {
            if (__battleResearchs == null)
            {
                __battleResearchs = new Dictionary<int, ApiAllianceResearchVO>();
            }
            return __battleResearchs;
        }
    }

    private Dictionary<int, ApiAllianceResearchVO> _otherResearchs
    {
        get
        {
            if (__otherResearchs == null)
            {
                __otherResearchs = new Dictionary<int, ApiAllianceResearchVO>();
            }
            return __otherResearchs;
        }
    }

    /// <summary>
    /// A null or empty list means the alliance has no research, so every stored record is dropped.
    /// A non-empty list updates or adds only the records it carries and leaves any others in place.
    /// </summary>
    public void SeedAllianceResearchs(List<ApiAllianceResearchVO> researchs)
    {
        if (researchs == null || researchs.Count == 0)
        {
            // Effects must be removed before the dictionaries are cleared, because
            // ClearAllianceResearchEffects reads the ids and levels it removes from those same
            // dictionaries.
            Instance.ClearAllianceResearchEffects();
            _productionResearchs.Clear();
            _battleResearchs.Clear();
            _otherResearchs.Clear();
        }
        else
        {
            foreach (ApiAllianceResearchVO vo in researchs)
            {
                SeedAllianceResearch(vo);
            }
        }

        // Sent on both paths, so listeners refresh after a full clear as well as after an update.
        SendNotification(new DefaultNotication("alliance_research_change"));
    }

    /// <summary>
    /// Stores one server record in the dictionary for its type and, when its level differs from the
    /// stored one, reapplies its property effect. For a research not yet stored, oldLevel stays 0,
    /// so an incoming level of 2 counts as a change and applies the level-2 effect.
    /// </summary>
    public void SeedAllianceResearch(ApiAllianceResearchVO vo)
    {
        int oldLevel = 0;
        int id = vo.type;
        int type = getResearchType(id);
        // getResearchType falls back to type 1 when the id is not in the game data, so an unknown
        // research is filed with type 1.
        Dictionary<int, ApiAllianceResearchVO> dic = getResearchsByType(type);
        if (dic.ContainsKey(id))
        {
            oldLevel = dic[id].level;
            dic[id] = vo;
        }
        else
        {
            dic.Add(id, vo);
        }

        // Only one research is tracked as recommended at a time. A newly recommended id clears the
        // flag on the one before it, and a record that arrives unrecommended with the tracked id
        // resets the tracking to 0.
        if (vo.is_recommend == 1)
        {
            if (preRecommendID != id)
            {
                // With preRecommendID still 0, setRecommend finds no record with that id and
                // changes nothing.
                setRecommend(preRecommendID, getResearchType(preRecommendID), false);
            }
            preRecommendID = id;
        }
        else if (preRecommendID == id)
        {
            preRecommendID = 0;
        }

        if (oldLevel != vo.level)
        {
            // The record has already replaced the old one here, so the effect is applied for
            // vo.level.
            PropertyProxy.Instance.addUpdateEffect(id, vo.level, PropertySourceConstants.ALLIANCE_RESEARCH);
            AllianceResearchLevelGDS gds = GDSManager.Instance.allianceResearchLevelGDS.Find((a) => a.ID == id && a.LEVEL == vo.level);
            if (gds != null)
            {
                float[][] arr;
                gds.ParseEffects(out arr);
                // Only the first effect entry of this level's row is checked; when it maps to
                // CITY_DEFENSE, listeners are told to refresh the city defense value.
                if (PropertyProxy.Instance.GetProperyEnum(Convert.ToInt32(arr[0][0])) == PropertyConstants.CITY_DEFENSE)
                {
                    SendNotification(new DefaultNotication("update_city_defense"));
                }
            }
        }
    }

    //联盟研究 
    private ApiallianceResearchContVO contribute;

    public void SeedContribute(ApiallianceResearchContVO alliance_research_contribute)
    {
        contribute = alliance_research_contribute;
    }

    /// <summary>
    /// Asks the server for both the research list and the donate record, passing no callbacks; the
    /// results come back through whatever code calls SeedAllianceResearchs and SeedContribute.
    /// </summary>
    public void refreshAllianceResearch()
    {
        NetProxy.Instance.AllianceResearchList(null);
        NetProxy.Instance.AllianceResearchGetDonate(null);
    }

    /// <summary>
    /// Level-0 records are skipped, matching SeedAllianceResearch, which only adds an effect when a
    /// research's level moves away from what is stored.
    /// </summary>
    private void ClearAllianceResearchEffects()
    {
        foreach (var item in _productionResearchs)
        {
            if (item.Value.level > 0)
            {
                PropertyProxy.Instance.removeEffect(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH);
            }
        }
        foreach (var item in _battleResearchs)
        {
            if (item.Value.level > 0)
            {
                PropertyProxy.Instance.removeEffect(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH);
            }
        }
        foreach (var item in _otherResearchs)
        {
            if (item.Value.level > 0)
            {
                PropertyProxy.Instance.removeEffect(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH);
            }
        }
    }

    public float getAllianceTroopMarchSpeedValue(float baseValue)
    {
        return getAllianceResearchEffectValue(PropertyConstants.TROOP_MARCH_SPEED, baseValue);
    }

    public float getAllianceRallyJoinSpeedValue(float baseValue)
    {
        return getAllianceResearchEffectValue(PropertyConstants.ALLIANCE_RALLY_SPEED, baseValue);
    }

    public float getAllianceSourceHelpSpeedValue(float baseValue)
    {
        return getAllianceResearchEffectValue(PropertyConstants.ALLIANCE_RESOURCE_HELP_SPEED, baseValue);
    }

    public float getAllianceReinforceSpeedValue(float baseValue)
    {
        return getAllianceResearchEffectValue(PropertyConstants.ALLIANCE_REINFORCE_SPEED, baseValue);
    }

    /// <summary>
    /// Sums, over all three types, each research's share of the given effect at its current level,
    /// applied to baseValue. Level-0 records add nothing, and with no records the result is 0.
    /// </summary>
    private float getAllianceResearchEffectValue(PropertyConstants effectID, float baseValue)
    {
        float value = 0;
        foreach (var item in _productionResearchs)
        {
            if (item.Value.level > 0)
            {
                value += PropertyProxy.Instance.getSourceAppointBuff(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH, effectID, baseValue);
            }
        }
        foreach (var item in _battleResearchs)
        {
            if (item.Value.level > 0)
            {
                value += PropertyProxy.Instance.getSourceAppointBuff(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH, effectID, baseValue);
            }
        }
        foreach (var item in _otherResearchs)
        {
            if (item.Value.level > 0)
            {
                value += PropertyProxy.Instance.getSourceAppointBuff(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH, effectID, baseValue);
            }
        }
        return value;
    }

    /**
     * 获得矿石捐献次数 
     * @return 不限返回-1，其他返回正常通
     * 
     */
    public int getResDonateCount()
    {
        if (contribute == null)
        {
            return -1;
        }
        if (contribute.r_time <= 0)
        {
            return -1;
        }
        // Donations refill one per DONATE_COUNT_RESUME_TIME since r_time, added to the count
        // stored then and capped. Example: r_count 5 and 1,800 elapsed gives 5 + 1800/900 = 7,
        // while r_count 14 and 2,700 elapsed gives min(17, 15) = 15.
        return Math.Min(contribute.r_count + ((Settings.ServerTime - contribute.r_time) / DONATE_COUNT_RESUME_TIME), MAX_DONATE_COUNT);
    }

    /**
     * 获得金币捐献次数 
     * @return 不限返回-1，其他返回正常
     * 
     */
    public int getGoldDonateCount()
    {
        if (contribute == null)
        {
            return -1;
        }
        if (contribute.g_time <= 0)
        {
            return -1;
        }
        // The same refill rule as getResDonateCount, applied to the g_count and g_time fields.
        return Math.Min(contribute.g_count + ((Settings.ServerTime - contribute.g_time) / DONATE_COUNT_RESUME_TIME), MAX_DONATE_COUNT);
    }

    /**
     * 获得联盟研究解锁时间 
     * @return -1不可解锁，其他返回可解锁时间
     * 
     */
    public int getDonateCountdown()
    {
        if (contribute == null)
        {
            return -1;
        }
        // Returned exactly as the server sent it, with no comparison to the current server time.
        return contribute.unlock_time;
    }

    /**
     * 获得某个研究等级, 如果当前联盟中的研究中没有这个研究则返回0
     * @param id 研究ID
     * @param type 研究类型
     * @return 
     * 
     */
    public int getAllianceResearchLevel(int id, int type)
    {
        Dictionary<int, ApiAllianceResearchVO> dic = getResearchsByType(type);
        if (dic.ContainsKey(id))
        {
            return dic[id].level;
        }
        return 0;
    }

    public int getCurrentSchedule(int id, int type)
    {
        Dictionary<int, ApiAllianceResearchVO> dic = getResearchsByType(type);
        if (dic.ContainsKey(id))
        {
            return dic[id].c_point;
        }
        return 0;
    }

    public int getStatus(int id, int type)
    {
        Dictionary<int, ApiAllianceResearchVO> dic = getResearchsByType(type);
        if (dic.ContainsKey(id))
        {
            return dic[id].status;
        }
        // A research the alliance has no record for reads as 1, the STATUS_RESEARCHABLE value.
        return 1;
    }

    public bool isRecommend(int id, int type)
    {
        Dictionary<int, ApiAllianceResearchVO> dic = getResearchsByType(type);
        if (dic.ContainsKey(id))
        {
            // Only RECOMMEND_YES (1) counts as recommended; any other value reads as false.
            return dic[id].is_recommend == 1;
        }
        return false;
    }

    /// <summary>
    /// Changes only the flag on the locally stored record and does nothing when the id is not
    /// stored; preRecommendID is left as it is.
    /// </summary>
    public void setRecommend(int id, int type, bool isRecommend)
    {
        Dictionary<int, ApiAllianceResearchVO> dic = getResearchsByType(type);
        if (dic.ContainsKey(id))
        {
            dic[id].is_recommend = isRecommend == true ? 1 : 0;
        }
    }

    /// <summary>
    /// Id of the research last seen recommended by SeedAllianceResearch, or 0 when none is tracked.
    /// </summary>
    private int preRecommendID = 0;
    public int getRecommendID()
    {
        return preRecommendID;
    }

    /// <summary>
    /// Type 1, 2 and 3 select the three stores; any other type returns null, so callers that index
    /// the result directly need a valid type.
    /// </summary>
    public Dictionary<int, ApiAllianceResearchVO> getResearchsByType(int type)
    {
        if (type == 1)
        {
            return _productionResearchs;
        }
        else if (type == 2)
        {
            return _battleResearchs;
        }
        else if (type == 3)
        {
            return _otherResearchs;
        }
        return null;
    }

    /// <summary>
    /// Adds the stored levels of every research across all three types, including level 0; with no
    /// records it returns 0.
    /// </summary>
    public int getTotalLevels()
    {
        int level = 0;
        foreach (var item in _productionResearchs)
        {
            level += item.Value.level;
        }
        foreach (var item in _battleResearchs)
        {
            level += item.Value.level;
        }
        foreach (var item in _otherResearchs)
        {
            level += item.Value.level;
        }
        return level;
    }

    /// <summary>
    /// Appends one AllianceResearchVO for each level row of each research in the game data. The
    /// list is not cleared first, so each call adds a full set again.
    /// </summary>
    public void SeedGdsResearchs()
    {
        List<ResearchGDS> researchList = GDSManager.Instance.allianceResearchGDS;
        List<AllianceResearchLevelGDS> researchLevelList = GDSManager.Instance.allianceResearchLevelGDS;
        foreach (ResearchGDS research in researchList)
        {
            List<AllianceResearchLevelGDS> levels = researchLevelList.FindAll((a) => a.ID == research.ID);
            if (levels != null)
            {
                foreach (AllianceResearchLevelGDS lv in levels)
                {
                    _gdsResearchs.Add(new AllianceResearchVO(research.ID, lv.LEVEL, research, lv));
                }
            }
        }
    }

    public List<AllianceResearchVO> getAllResearchGds()
    {
        return _gdsResearchs;
    }

    public AllianceResearchVO getResearchVO(int id, int level)
    {
        // Level 0 means not yet researched; level 1 data is returned instead so an unresearched
        // item can still show its first level.
        if (level == 0)
        {
            level = 1;
        }

        return _gdsResearchs.Find((a) => a.id == id && a.level == level);
    }

    public int getResearchType(int id)
    {
        ResearchGDS gds = GDSManager.Instance.allianceResearchGDS.Find((a) => a.ID == id);
        if (gds != null)
        {
            return gds.TYPE;
        }
        // Ids missing from the game data are treated as type 1.
        return 1;
    }

    public string getResearchDesc(int id)
    {
        // Description and name are read from the level-1 row; getResearchDesc returns "None" when
        // that row is missing, and getResearchName returns an empty string.
        AllianceResearchVO vo = _gdsResearchs.Find((a) => a.id == id && a.level == 1);
        if (vo != null)
        {
            return vo.Desc;
        }
        return "None";
    }

    public int getResearchMaxLevel(int id)
    {
        ResearchGDS gds = GDSManager.Instance.allianceResearchGDS.Find((a) => a.ID == id);
        if (gds != null)
        {
            return gds.MAX_LEVEL;
        }
        return 0;
    }

    public string getResearchName(int id)
    {
        AllianceResearchVO vo = _gdsResearchs.Find((a) => a.id == id && a.level == 1);
        if (vo != null)
        {
            return vo.Name;
        }
        return string.Empty;
    }

    public int getScheduleUpperLimit(int id, int level)
    {
        AllianceResearchLevelGDS gds = GDSManager.Instance.allianceResearchLevelGDS.Find((a) => a.ID == id && a.LEVEL == level);
        if (gds != null)
        {
            return gds.SCHEDULE_UPPER_LIMIT;
        }
        // Returns 1, not 0, when no level row matches the id and level.
        return 1;
    }

    /// <summary>
    /// The callback first gets the default equipment icon right away, then may be called again once
    /// the asset load finishes. Example: for id 105 it tries bundle asset "105" and, failing that,
    /// Resources path "Textures/alliance_research/105".
    /// </summary>
    public void loadIconTexture2D(int id, Action<Texture2D> callback, Object uobj)
    {
        if (null != callback)
        {
            callback(loadTexture(getDefaultIcoPath));
        }

        Singleton<Bundles>.Instance.LoadAsset(
            uobj,
            id.ToString(),
            typeof(Texture2D),
            delegate(Object obj)
            {
                // A missing bundle asset falls back to the Resources texture. If that is missing
                // too, the second callback is skipped and the default icon stays in place.
                if (obj == null)
                {
                    obj = loadTexture(getIcoPath(id));
                }
                else
                {
                    Debug.Log("obj.name:" + obj.name);
                }

                if (null != callback && obj != null)
                {
                    callback(obj as Texture2D);
                }
            },
            string.Empty,
            false);
    }

    private Texture2D loadTexture(string path)
    {
        return Resources.Load<Texture2D>(path);
    }

    public string getIcoPath(int id)
    {
        return "Textures/alliance_research/" + id;
    }

    public string getDefaultIcoPath
    {
        get { return "Textures/Equip/equip_icon_default"; }
    }

    /// <summary>
    /// Three slots: [0] the research id, [1] the donate type, and [2] how many donations in a row
    /// went to that pair.
    /// </summary>
    private int[] _oneResearchContinueCount;

    private int[] oneResearchContinueCount
    {
        get
        {
            if (_oneResearchContinueCount == null)
            {
                _oneResearchContinueCount = new int[3];
            }
            return _oneResearchContinueCount;
        }
    }

    /// <summary>
    /// Repeating the same id and type counts 1, 2, 3, and the fourth donation wraps the count to 0,
    /// so the run starts over. Any other id or type restarts the count at 1 for the new pair.
    /// </summary>
    public void donateContinueCount(int id, int donateType)
    {
        if (id == oneResearchContinueCount[0] && donateType == oneResearchContinueCount[1])
        {
            oneResearchContinueCount[2]++;
            if (oneResearchContinueCount[2] > 3)
            {
                oneResearchContinueCount[2] = 0;
            }
        }
        else
        {
            oneResearchContinueCount[0] = id;
            oneResearchContinueCount[1] = donateType;
            oneResearchContinueCount[2] = 1;
        }
    }

    public bool isShowContinueDonate(int id, int type)
    {
        if (id == oneResearchContinueCount[0] && type == oneResearchContinueCount[1])
        {
            // True only while the current run for this id and type stands at exactly 3.
            return oneResearchContinueCount[2] == 3;
        }
        return false;
    }
}
