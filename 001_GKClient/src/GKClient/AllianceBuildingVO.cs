/*
 * Holds the client-side state of one alliance map building, filled from a server result by Seed
 * and then read by UI code through derived properties. Seed copies the server fields and builds
 * member entries, and lets only the first member that brings a dragon keep it. Resource sites
 * (type -1) take a short path that sets only the type ids, the site count and the player's
 * alliance. Most display properties go through CurrentStatus, which combines occupation,
 * completion, durability and resident troops into one status and then picks a translated text or
 * an icon for it. Durability maximums and buff lists come from a config row found by typeid and
 * cached on first use, while AllianceBuildingBuffVO formats one effect line and
 * AllianceBuildingMember holds one joined march with its summed troop count.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GKClient
{
    public class AllianceBuildingVO : GKClientVO
    {
        /// <summary>
        /// -9999 marks an unset id; the resource-site path of Seed returns before assigning it, so
        /// such entries keep this value.
        /// </summary>
        public long id = -9999;
        public long alliance_id;
        public int type = -9999;             //-1 资源点  0 要塞 1城市
        public int typeid = -9999;
        public long occupier_alliance_id;//占领联盟ID
        public int occupier_player_id;
        public string occupier_player_name;
        public string name;
        /// <summary>
        /// -1 marks an unplaced building: HavePlace needs both coordinates to be 0 or more, and the
        /// resource-site path of Seed leaves them at -1.
        /// </summary>
        public int x = -1;
        public int y = -1;
        public int level = 1;
        public int buildingValue;       //当前建筑值
        public List<int> states;       //建筑
        public int place_time;
        public int create_done_time; //完成保存时间

        public bool IsInfoStatus = false;//详情标签 false:详情 true:UI
        public int slotsCount;//可放置驻军数
        public Dictionary<string, string> slotsSpecial;//特殊的驻军槽

        public int troops_num;//当前兵力
        public int troops_capacity;//兵力上限

        public List<string> slotsSpecialList;
        /// <summary>
        /// Stays null until a full Seed; HaveTroops and cantRally check for null before reading it,
        /// while TotalTroops and rallyJobID expect it to be set.
        /// </summary>
        public List<AllianceBuildingMember> joinMembers;
        //建造时间
        public int job_left_seconds;
        public int job_start_time;
        public int job_end_time;
        /// <summary>
        /// Target value of the running job; leftBuildValue moves from buildingValue towards it
        /// between job_start_time and job_end_time.
        /// </summary>
        public int to_value;

        public AllianceVO owner_alliance;
        public AllianceVO occupier_alliance;

        //资源点增加屏幕上资源区数量
        public int resource_site_count;
        public int apply_resource_site_count;

        public AllianceBuildingVO()
        {
        }

        /// <summary>
        /// Copies a server result into this object; call it before reading the derived properties,
        /// which rely on joinMembers, typeid and the times set here.
        /// </summary>
        public void Seed(GKServer.AllianceBuildingResultVO building)
        {
            type = building.building_type;
            typeid = building.building_typeid;
            // Resource sites take no id, position, members or alliances from the server: only the
            // site count is copied and alliance_id comes from the local player, so the other
            // fields keep their defaults or values from an earlier Seed.
            if (building.building_type == -1)
            {
                resource_site_count = building.resource_site_count;
                alliance_id = PlayerProxy.Instance.allianceID;
                return;
            }
            id = building.building_id;
            alliance_id = building.alliance_id;
            occupier_alliance_id = building.occupier_alliance_id;
            occupier_player_id = building.occupier_player_id;
            occupier_player_name = building.occupier_player_name;

            name = building.building_name;
            x = building.x;
            y = building.y;
            level = building.level;
            buildingValue = building.building_value;
            states = building.states;
            place_time = building.place_time;
            create_done_time = building.create_done_time;
            slotsCount = building.slots_num;
            slotsSpecial = building.slots_special;

            troops_num = building.troops_num;
            troops_capacity = building.troops_capacity;
            // Keeps only the slot values, in the dictionary's enumeration order, as a flat list.
            slotsSpecialList = new List<string>();
            foreach (var v in slotsSpecial)
            {
                slotsSpecialList.Add(v.Value);
            }
            joinMembers = new List<AllianceBuildingMember>();
            // At most one member keeps a dragon: the first with dragon_type above -1 sets this
            // flag, and each later member has its dragon_type forced to -1, so members with
            // dragons -1, 2, 3 end up as -1, 2, -1.
            var troopsContainDragon = false;
            foreach (var j in building.join_members)
            {
                var member = new AllianceBuildingMember();
                member.Seed(j);
                if (troopsContainDragon) {
                  // 暂时只允许添加一只部队带龙过来
                  member.dragon_type = -1;
                }
                else if (member.dragon_type > -1) {
                  troopsContainDragon = true;
                }
                joinMembers.Add(member);
            }

            job_left_seconds = building.job_left_seconds;
            job_start_time = building.job_start_time;
            job_end_time = building.job_end_time;
            to_value = building.to_value;

            // Alliance summaries are rebuilt as new AllianceVO objects on each Seed, or set to
            // null when the server sends none, so nothing from an earlier Seed is kept.
            if (building.owner_alliance != null)
            {
                owner_alliance = new AllianceVO();
                owner_alliance.Id = building.owner_alliance.alliance_id;
                owner_alliance.Name = building.owner_alliance.alliance_name;
                owner_alliance.tag = building.owner_alliance.alliance_tag;
                owner_alliance.badge = new AllianceBadgeVO(building.owner_alliance.alliance_icon);
            }
            else
            {
                owner_alliance = null;
            }
            if (building.occupier_alliance != null)
            {
                occupier_alliance = new AllianceVO();
                occupier_alliance.Id = building.occupier_alliance.alliance_id;
                occupier_alliance.Name = building.occupier_alliance.alliance_name;
                occupier_alliance.tag = building.occupier_alliance.alliance_tag;
                occupier_alliance.badge = new AllianceBadgeVO(building.occupier_alliance.alliance_icon);
            }
            else
            {
                occupier_alliance = null;
            }
        }

        /// <summary>
        /// Maps typeid 1, 2 and 3 to the city, flag and resource tower names; any other value,
        /// including the -9999 default and resource-site ids, falls back to the city name.
        /// </summary>
        public static string GetBuildingNameByTypeId(int typeid)
        {
            string result = SELSAVIO.I18N.I18n.T("common.alliancecity.name");
            switch (typeid)
            {
                case 1:
                    {
                        result = SELSAVIO.I18N.I18n.T("common.alliancecity.name");
                        break;
                    }
                case 2:
                    {
                        result = SELSAVIO.I18N.I18n.T("common.allianceflag.name");
                        break;
                    }
                case 3:
                    {
                        result = SELSAVIO.I18N.I18n.T("common.allianceresourcetower.name");
                        break;
                    }
            }
            return result;
        }

        public string buildingName
        {
            get
            {
                return GetBuildingNameByTypeId(typeid);
            }
        }
        //是否放置地点
        public bool HavePlace
        {
            get
            {
                return place_time > 0 && x >= 0 && y >= 0;
            }
        }

        //是否建造完成
        public bool HaveDone
        {
            get
            {
                return create_done_time > place_time && x > 0 && y > 0;
            }
        }

        //主要建筑
        public bool IsCity
        {
            get
            {
                return typeid == 1;
            }
        }

        public bool IsTower
        {
            get
            {
                return typeid == 3;
            }
        }

        public bool IsFlag
        {
            get
            {
                return typeid == 2;
            }
        }

        public bool isResourceSite
        {
            get
            {
                // Resource sites are recognised by type -1 together with typeid 4 to 7, the same
                // typeids that need_loyalty and site_upper turn into indices 0 to 3.
                return type == -1 && (typeid == 4 || typeid == 5 || typeid == 6 || typeid == 7);
            }
        }

        //是否有驻军
        public bool HaveTroops
        {
            get
            {
                // Only residing reinforcements with at least one troop entry count; marching
                // members and empty troop lists are ignored.
                var ret = false;
                if (joinMembers != null && joinMembers.Count > 0)
                {
                    foreach (var v in joinMembers)
                    {
                        if (v.troops.Count > 0&&v.march_type == (int)MarchSubType.REINFORCE_RESIDE)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
                // Because of this comparison, an occupation by the building's own alliance counts
                // as garrisoned even with no members.
                return ret || (occupier_alliance_id == alliance_id);
            }
        }

        //耐久度

        public string FormatValue()
        {
            // Shows current durability over the config maximum, each number passed through
            // ExtraMethods.FormatWithComma and joined with a slash.
            return FormatValue(CurrentDefenseValue);
        }

        public string FormatValue(int v)
        {
            return ExtraMethods.FormatWithComma(v) + "/" + ExtraMethods.FormatWithComma(TotalDefenseValue);
        }

        /// <summary>
        /// While time is left, estimates the value linearly from buildingValue at job_start_time to
        /// to_value at job_end_time. With buildingValue 100, to_value 500, start 1000, end 1400 and
        /// server time 1100, the rate is 400/400 = 1 per second and the result is 100 + 100 = 200.
        /// Once leftTime is 0 or less, the stored buildingValue is returned unchanged.
        /// </summary>
        public int leftBuildValue
        {
            get
            {
                if (leftTime > 0)
                {
                    var totalTime = job_end_time - job_start_time;
                    var incValue = (to_value - buildingValue) * 1.0f / totalTime;
                    return (int)(buildingValue + incValue * (Settings.ServerTime - job_start_time));
                }
                return buildingValue;
            }
        }

        //驻扎在这里部队(参数不是自己部队)守城时可造成的防御值,自己部队守城时，为0
        public int leftValue
        {
            // With troops present the result is the config maximum less the constant 10 from
            // haveBuilding, so a maximum of 3000 gives 2990.
            get
            {
                var ret = TotalDefenseValue; //如果无部队，值没变
                if (HaveTroops)
                {
                    ret = TotalDefenseValue - haveBuilding;//如果有部队，计算部队的影响
                }
                return ret;
            }
        }

        //部队造成的储存值
        private int haveBuilding
        {
            get
            {
                // A fixed amount; leftValue is its only reader in this class.
                return 10;
            }
        }

        //当前建筑物的耐久

        public int CurrentDefenseValue
        {
            get
            {
                // Returns the value as last seeded, without the interpolation that leftBuildValue
                // applies during a job.
                return buildingValue;
            }
        }

        //满血总耐久
        public int TotalDefenseValue
        {
            get
            {
                // Read from the config row that gds finds for typeid.
                return gds.BUILDING_VALUE;
            }
        }

        /// <summary>
        /// _buffs is built on the first read of Buffs and then reused; nothing here clears it, so a
        /// later Seed with a different typeid keeps the old list.
        /// </summary>
        private List<AllianceBuildingBuffVO> _buffs;
        private Dictionary<int, int> effects;
        private Dictionary<int, int> debuffs;
        public List<AllianceBuildingBuffVO> Buffs
        {
            get
            {
                if (_buffs == null)
                {
                    if (IsTower)
                    {
                        // Towers get four fixed entries with effect ids 4 to 7 and empty texts;
                        // the empty value string means no percent sign is added.
                        _buffs = new List<AllianceBuildingBuffVO>(4);
                        _buffs.Add(new AllianceBuildingBuffVO(4, string.Empty, string.Empty, string.Empty, false));
                        _buffs.Add(new AllianceBuildingBuffVO(5, string.Empty, string.Empty, string.Empty, false));
                        _buffs.Add(new AllianceBuildingBuffVO(6, string.Empty, string.Empty, string.Empty, false));
                        _buffs.Add(new AllianceBuildingBuffVO(7, string.Empty, string.Empty, string.Empty, false));
                    }
                    else
                    {
                        // Other buildings list config effects first and debuffs after them, each
                        // with a translated name and description and the value turned into a
                        // percent string, such as 15 into 15%.
                        _buffs = new List<AllianceBuildingBuffVO>();
                        Dictionary<int, int> effects;
                        gds.ParseEffects(out effects);
                        foreach (var kv in effects)
                        {
                            var effectId = kv.Key;
                            var value = kv.Value;
                            var title = Utils.getPropertyName(effectId);
                            var desc = Utils.getPropertyDesc(effectId);
                            _buffs.Add(new AllianceBuildingBuffVO(effectId, title, desc, value.ToString(), false));
                        }
                        Dictionary<int, int> debuffs;
                        gds.ParseDebuffs(out debuffs);
                        foreach (var kv in debuffs)
                        {
                            var effectId = kv.Key;
                            var value = kv.Value;
                            var title = Utils.getPropertyName(effectId);
                            var desc = Utils.getPropertyDesc(effectId);
                            _buffs.Add(new AllianceBuildingBuffVO(effectId, title, desc, value.ToString(), true));
                        }
                    }
                }
                return _buffs;
            }
        }

        public int r
        {
            get
            {
                // r is 3 for cities and towers and 1 for every other typeid.
                if (IsCity || IsTower)
                {
                    return 3;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// _gds holds the config row matched by typeid on first access and is not looked up again
        /// once found; if no row matches, the field stays null and the search repeats on the next
        /// access.
        /// </summary>
        AllianceBuildingGDS _gds;
        private AllianceBuildingGDS gds
        {
            get
            {
                if (_gds == null)
                {
                    _gds = GDSManager.Instance.allianceBuildingGDS.Find(t => t.ID == typeid);
                }
                return _gds;
            }
        }

        //是否为未完成状态
        public bool IsNotFinish
        {
            get
            {
                return CurrentStatus == AllianceBuildingStatus.NOT_FINISH;
            }
        }

        //是否被毁
        public bool IsDamaged
        {
            get
            {
                // Only completed buildings (create_done_time above 0) can count as damaged: a
                // value of 2500 against a maximum of 3000 is damaged after completion but not
                // before it.
                return CurrentDefenseValue < TotalDefenseValue && create_done_time > 0;
            }
        }

        //当前状态
        public AllianceBuildingStatus CurrentStatus
        {
            get
            {
                // Checks in a fixed order. Occupation by another alliance or by any player wins
                // first as BE_ATTACK. Otherwise completed buildings split on damage and then on
                // troops into REPAIRING, DAMAGED, TROOP_RESIDE or NO_TROOP_RESIDE, and unfinished
                // ones become BUILDING with troops or NOT_FINISH without. For example,
                // create_done_time 0, no occupier and one residing member with troops gives
                // BUILDING.
                var status = AllianceBuildingStatus.NOT_FINISH;
                // The occupier is compared here with the building's own alliance_id, whereas
                // IsOccupyByOther compares it with the local player's alliance.
                if ((occupier_alliance_id > 0 && occupier_alliance_id != alliance_id) || occupier_player_id > 0)
                {
                    status = AllianceBuildingStatus.BE_ATTACK;
                }
                else if (create_done_time > 0)
                {
                    if (IsDamaged)
                    {
                        if (HaveTroops)
                        {
                            status = AllianceBuildingStatus.REPAIRING;
                        }
                        else
                        {
                            status = AllianceBuildingStatus.DAMAGED;
                        }
                    }
                    else
                    {
                        if (HaveTroops)
                        {
                            status = AllianceBuildingStatus.TROOP_RESIDE;
                        }
                        else
                        {
                            status = AllianceBuildingStatus.NO_TROOP_RESIDE;
                        }
                    }
                }
                else
                {
                    if (HaveTroops)
                    {
                        status = AllianceBuildingStatus.BUILDING;
                    }
                    else
                    {
                        status = AllianceBuildingStatus.NOT_FINISH;
                    }
                }
                return status;
            }
        }

        //总兵力
        public int TotalTroops
        {
            get
            {
                // Adds every troop count of every member, marching ones included, unlike
                // HaveTroops, which looks only at residing reinforcements; members holding 50 and
                // 30, and 20, give 100.
                var value = 0;
                foreach (var v in joinMembers)
                {
                    foreach (var vv in v.troops)
                    {
                        value += vv.Value;
                    }
                }
                return value;
            }
        }

        //Tap切换告示说明，没有为空
        public string TapJoinDesc
        {
            get
            {
                // Statuses share texts in pairs: building and not finished, damaged and repairing,
                // with and without troops; BE_ATTACK matches no case and returns an empty string.
                var ret = string.Empty;
                switch (CurrentStatus)
                {
                    case AllianceBuildingStatus.BUILDING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.building.tapdesc");
                            break;
                        }
                    case AllianceBuildingStatus.NOT_FINISH:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.building.tapdesc");
                            break;
                        }
                    case AllianceBuildingStatus.DAMAGED:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.repairing.tapdesc");
                            break;
                        }
                    case AllianceBuildingStatus.REPAIRING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.repairing.tapdesc");
                            break;
                        }
                    case AllianceBuildingStatus.TROOP_RESIDE:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.reside.tapdesc");
                            break;
                        }
                    case AllianceBuildingStatus.NO_TROOP_RESIDE:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.reside.tapdesc");
                            break;
                        }
                }
                return ret;
            }
        }

        //第一次看到告示牌说明
        public string bannerDesc
        {
            get
            {
                var ret = string.Empty;
                var param = new Dictionary<string, object>();
                // The building name goes in as the typename parameter; only a city in TROOP_RESIDE
                // uses a text without parameters.
                param["typename"] = GetBuildingNameByTypeId(typeid);
                switch (CurrentStatus)
                {
                    case AllianceBuildingStatus.BUILDING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.building.banner",param);
                            break;
                        }
                    case AllianceBuildingStatus.NOT_FINISH:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.notfinish.banner",param);
                            break;
                        }
                    case AllianceBuildingStatus.TROOP_RESIDE:
                        {
                            if (IsCity)
                            {
                                ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.troopreside.banner");
                                
                            }
                            else
                            {
                                ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.troopresideflag.banner", param);
                            }
                            break;
                        }
                    case AllianceBuildingStatus.NO_TROOP_RESIDE:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.noreside.banner",param);
                            break;
                        }
                    case AllianceBuildingStatus.DAMAGED:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.damaged.banner",param);
                            break;
                        }
                    case AllianceBuildingStatus.REPAIRING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.repairing.banner", param);
                            break;
                        }
                    case AllianceBuildingStatus.BE_ATTACK:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.beattack.banner", param);
                            break;
                        }
                }
                return ret;
            }
        }

        //状态显示描述
        public string statusDesc
        {
            get
            {
                var ret = string.Empty;
                switch (CurrentStatus)
                {
                    case AllianceBuildingStatus.BUILDING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.building");
                           
                            break;
                        }
                    case AllianceBuildingStatus.NOT_FINISH:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.notfinish");
                            break;
                        }
                    case AllianceBuildingStatus.TROOP_RESIDE:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.troopreside");
                            break;
                        }
                    case AllianceBuildingStatus.NO_TROOP_RESIDE:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.notroopreside");
                            break;
                        }
                    case AllianceBuildingStatus.DAMAGED:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.damaged");
                            break;
                        }
                    case AllianceBuildingStatus.REPAIRING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.repairing");
                            break;
                        }
                    case AllianceBuildingStatus.BE_ATTACK:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.beattack");
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                return ret;
            }
        }

        //建筑物状态图片路径名
        public string statusico
        {
            get
            {
                // Only the building, repairing and under-attack statuses have an icon name; all
                // others return an empty string.
                var ret = string.Empty;
                switch (CurrentStatus)
                {
                    case AllianceBuildingStatus.BUILDING:
                        {
                            ret = "alliance_building";

                            break;
                        }
                    case AllianceBuildingStatus.REPAIRING:
                        {
                            ret = "alliance_repair";
                            break;
                        }
                    case AllianceBuildingStatus.BE_ATTACK:
                        {
                            ret = "alliance_destory";
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                return ret;
            }
        }

        //部署部队说明
        public string troopDesc
        {
            get
            {
                // Every status has a text here; damaged and repairing share one, and both reside
                // statuses share another.
                var ret = string.Empty;
                switch (CurrentStatus)
                {
                    case AllianceBuildingStatus.BUILDING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.building.troopdesc");
                            break;
                        }
                    case AllianceBuildingStatus.NOT_FINISH:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.building.troopdesc");
                            break;
                        }
                    case AllianceBuildingStatus.DAMAGED:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.repairing.troopdesc");
                            break;
                        }
                    case AllianceBuildingStatus.REPAIRING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.repairing.troopdesc");
                            break;
                        }
                    case AllianceBuildingStatus.BE_ATTACK:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.beattack.troopdesc");
                            break;
                        }
                    case AllianceBuildingStatus.TROOP_RESIDE:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.reside.troopdesc");
                            break;
                        }
                    case AllianceBuildingStatus.NO_TROOP_RESIDE:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.alliancebuilding.reside.troopdesc");
                            break;
                        }
                }
                return ret;
            }
        }

        //提升速度说明
        public string buildSpeedDesc
        {
            get
            {
                // Reuses the status labels for the three statuses that show a job timer; the rest
                // get an empty string.
                var ret = string.Empty;
                switch (CurrentStatus)
                {
                    case AllianceBuildingStatus.BUILDING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.building");
                           
                            break;
                        }
                    case AllianceBuildingStatus.REPAIRING:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.repairing");
                            break;
                        }
                    case AllianceBuildingStatus.BE_ATTACK:
                        {
                            ret = SELSAVIO.I18N.I18n.T("common.status.beattack");
                            break;
                        }
                }
                return ret;
            }
        }

        public string FormatStatusTime
        {
            get
            {
                // The same three statuses show the remaining job time from leftTime; other
                // statuses give an empty string.
                var ret = string.Empty;
                switch (CurrentStatus)
                {
                    case AllianceBuildingStatus.BUILDING:
                    case AllianceBuildingStatus.REPAIRING:
                    case AllianceBuildingStatus.BE_ATTACK:
                        {
                            ret = Formatter.FormatTime(leftTime, false);
                            break;
                        }
                }
                return ret;
            }
        }

        public int leftTime
        {
            get
            {
                // Seconds until job_end_time by server time; it goes negative after the end, so
                // end 1400 at server time 1500 gives -100.
                return job_end_time - Settings.ServerTime;
            }
        }

        /// <summary>
        /// 是否为己方联盟城市
        /// </summary>
        public bool IsSameAlliance
        {
            get
            {
                // A player outside any alliance (id 0 or less) never matches, even when
                // alliance_id is also 0.
                return PlayerProxy.Instance.allianceID > 0 && PlayerProxy.Instance.allianceID == alliance_id;
            }
        }

        /// <summary>
        /// 城市是否被己方联盟占领
        /// </summary>
        public bool IsOccupyBySameAlliance
        {
            get
            {
                // As in IsSameAlliance, a player with no alliance never matches.
                return PlayerProxy.Instance.allianceID > 0 && PlayerProxy.Instance.allianceID == occupier_alliance_id;
            }
        }

        /// <summary>
        /// 城市是否被敌方联盟占领
        /// </summary>
        public bool IsOccupyByOther
        {
            get
            {
                // An occupation by any player counts as foreign here, whatever alliance that
                // player belongs to.
                return (occupier_alliance_id > 0 && occupier_alliance_id != PlayerProxy.Instance.allianceID) || occupier_player_id > 0;
            }
        }

        public bool IsOccupyBySelf
        {
            get
            {
                return PlayerProxy.Instance.playerId == occupier_player_id;
            }
        }

        //当前位置是否禁用集合，目前只用于资源区
        public bool cantRally()
        {
            // A missing member list means no own troops, so rallying stays allowed; the first
            // member owned by the local player makes the result true.
            if (joinMembers == null) return false;
            foreach (var v in joinMembers)
            {
                if (v.player_id == PlayerProxy.Instance.playerId)
                {
                    return true;
                }
            }
            return false;
        }

        //如果已有自己的部队，就返回它，用于撤军
        public long rallyJobID
        {
            // Returns the job id of the player's own member in the list; 0 when there is none.
            get
            {
                var ret = 0L;
                foreach (var v in joinMembers)
                {
                    if (v.player_id == PlayerProxy.Instance.playerId)
                    {
                        ret = v.job_id;
                        break;
                    }
                }
                return ret;
            }
        }

        public int need_loyalty
        {
            get
            {
                // The config arrays are indexed by typeid minus 4, so resource-site typeids 4 to 7
                // read entries 0 to 3, and typeid 6 reads index 2.
                var loyaltys = AllianceTerritoryProxy.Instance.alliance_resource_loyalty();
                return loyaltys[typeid - 4];
            }
        }

        public int site_upper
        {
            get
            {
                var uppers = AllianceTerritoryProxy.Instance.alliance_resource_upper_limit();
                // Uses the same typeid minus 4 indexing as need_loyalty.
                return uppers[typeid - 4];
            }
        }

        /// <summary>
        /// 国战箭塔是否解锁
        /// </summary>
        public bool isUnlockExtra
        {
            get
            {
                if (IsTower)
                {
                    // A tower that is already placed is always unlocked. Otherwise it needs the
                    // alliance gift level to reach the tower limit level and the alliance's summed
                    // research levels to reach the configured tech requirement. Every non-tower
                    // building counts as unlocked.
                    return HavePlace || (AllianceProxy.Instance.alliance.gift_level >= AllianceTerritoryProxy.Instance.alliance_tower_limit_level
                        && AllianceResearchProxy.Instance.getTotalLevels() >= GameConfigGDS.req_alliance_tower_tech_level);
                }
                return true;
            }
        }
    }

    /// <summary>
    /// One display line for a building effect; effectId is fixed at construction and selects the
    /// icon.
    /// </summary>
    public class AllianceBuildingBuffVO
    {
        public readonly int effectId;
        public string title;
        public string desc;
        public string value;
        public bool isDeBuff;

        public AllianceBuildingBuffVO(int effectId, string title, string desc, string value, bool isDeBuff)
        {
            this.title = title;
            this.desc = desc;
            // A percent sign is appended to any non-empty value, so "15" is stored as "15%" while
            // null or empty becomes an empty string.
            this.value = string.IsNullOrEmpty(value) ? string.Empty : value + "%";
            this.isDeBuff = isDeBuff;
            this.effectId = effectId;
        }

        public string ico
        {
            get
            {
                // The icon is looked up by effect id with the alliance city property source.
                return PropertyProxy.Instance.GetIcoPath(this.effectId, PropertySourceConstants.ALLIANCE_CITY);
            }
        }
    }
}


/// <summary>
/// One march joined to a building, as read from the server; TroopCount is the sum of its troops at
/// Seed time.
/// </summary>
public class AllianceBuildingMember
{
    public int march_id;
    public long job_id;
    public int player_id;
    public string player_name;
    public int player_icon;
    public int march_type;
    public Dictionary<string, int> troops;
    public int start_time; //加入时间
    public int end_time;     //离开时间
    public int TroopCount;  //兵力总数
    public bool isExtended; //是否已展开
    public int dragon_level;      //龙等级
    public int dragon_type = -1;  //龙的类型（火风冰)

    public AllianceBuildingMember()
    {
    }

    public void Seed(GKServer.AllianceJoinMemberVO member)
    {
        march_id = member.march_id;
        job_id = member.job_id;
        player_id = member.player_id;
        player_name = member.player_name;
        player_icon = member.player_icon;
        march_type = member.march_type;
        // The dictionary reference is stored as received, so changes made through either reference
        // show in both.
        troops = member.troops;
        start_time = member.start_time;
        end_time = member.end_time;
        // Reset before summing so that reseeding does not add to the old total; troops of 100 and
        // 50 give 150.
        TroopCount = 0;

        foreach (var v in troops)
        {
            TroopCount += v.Value;
        }
        dragon_type = member.dragon_type;
        dragon_level = member.dragon_level;
    }

    public int leftTime
    {
        get
        {
            // Goes negative once end_time has passed by server time.
            return end_time - Settings.ServerTime;
        }
    }

    public int duration
    {
        get
        {
            return end_time - start_time;
        }
    }

    public string statusDesc
    {
        get
        {
            return SELSAVIO.I18N.I18n.T("helper.desc.march");
        }
    }

    public bool IsMarching
    {
        get
        {
            // Any march type other than a residing reinforcement counts as still marching.
            return march_type != (int)MarchSubType.REINFORCE_RESIDE;
        }
    }
}
