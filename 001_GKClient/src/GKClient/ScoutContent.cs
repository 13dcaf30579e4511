/*
 * Presents a scout report message. ParseContent deserializes the JSON body into ScoutJson, whose
 * info part holds the scouted target's identity, resources, defenses, troop groups, reinforcements
 * and bonuses, and the getters read that data on demand to build display strings and TroopVO
 * lists. The outcome code succ selects the title texts, and the target object type chooses between
 * city, throne and alliance-building wording. Troop dictionaries are keyed by troop type id as a
 * string, and the key "0" is skipped. The reinforcement players and their troops are matched by
 * list position.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using System;
using BUILDING_TYPE = MapTypeConstants;

namespace GKClient
{
    public class ScoutContent : MessageContentVO
    {
        public ScoutContent()
            : base()
        {

        }

        public int oreNotCollect { get { return details.info.ore_nc; } }

        public int stoneNotCollect { get { return details.info.stone_nc; } }

        public int foodNotCollect { get { return details.info.food_nc; } }

        public int woodNotCollect { get { return details.info.wood_nc; } }

        public long oreheld { get { return details.info.ore; } }

        public long stoneheld { get { return details.info.stone; } }

        public long foodheld { get { return details.info.food; } }

        public long woodheld { get { return details.info.wood; } }
        /// <summary>
        /// These compare info.target_objtype with MapTypeConstants values; BuildingType casts
        /// target_objtypeid to AllianceBuildingType without checking isAllianceBuilding.
        /// </summary>
        public bool isCity { get { return details.info.target_objtype == (int)BUILDING_TYPE.CITY; } }
        public bool isThrone { get { return details.info.target_objtype == (int)BUILDING_TYPE.THRONE; } }
        public bool isAllianceBuilding { get { return details.info.target_objtype == (int)BUILDING_TYPE.ALLIANCE_BUILDING; } }
        public AllianceBuildingType BuildingType { get { return (AllianceBuildingType)details.info.target_objtypeid; } }

        /// <summary>
        /// The rough counts carry a "~" prefix; the exact sums from troopCount, trapCount and
        /// getCountByType carry none.
        /// </summary>
        public string roughTroopCount { get { return "~" + details.info.defense_troops_rough_num.FormatWithComma(); } }

        public string roughTrapCount { get { return "~" + details.info.defense_buildings_rough_num.FormatWithComma(); } }

        public string roughReinforceCount { get { return "~" + details.info.reinforce_troops_rough_num.FormatWithComma(); } }

        /// <summary>
        /// Only the wounded count uses a rough number; every other type defers to getCountByType
        /// and so gets an exact sum with no "~".
        /// </summary>
        public string getRoughCountByType(int type)
        {
            if (type == (int)TroopStatus.WOUNDED)
            {
                return "~" + details.info.wounded_troops_rough_num.FormatWithComma();
            }
            else//动态总兵力上限不会有~
                return getCountByType(type);
        }
        public override string msgIco
        {
            get
            {
                return "ico_mail_scout";
            }
        }
        /// <summary>
        /// ATTACK_MONSTER shares the success heading here, while title uses the scoutthronefailed
        /// and scoutalliancebuildingfailed keys for it.
        /// </summary>
        public override string SummaryTitle
        {
            get
            {
                if(details.succ==(int)SCOUT_TACTIC.SUCCESS||details.succ==(int)SCOUT_TACTIC.ATTACK_MONSTER)
                    return I18n.T("dialogs.message.scoutsucc.summarytitle");

                return I18n.T("dialogs.message.scoutfailed.summarytitle");
            }
        }

        public override string summary
        {
            get { return title; }
        }

        /// <summary>
        /// SUCCESS uses common.scoutsuccess, and any code not listed uses common.socutfail; both
        /// get the player name. ATTACK_MONSTER picks a throne key with no arguments or an
        /// alliance-building key filled with building name, coordinates and player. For any other
        /// target type it returns the empty string.
        /// </summary>
        public override string title
        {
            get
            {
                string is_success = string.Empty;
                Dictionary<string, object> table = new Dictionary<string, object>();
                table["player"] = playerName;
                if (details.succ == (int)SCOUT_TACTIC.SUCCESS)
                {
                    is_success = I18n.T("common.scoutsuccess", table);                    
                }
                else if(details.succ==(int)SCOUT_TACTIC.ATTACK_MONSTER)
                {
                    if (isThrone)
                        return I18n.T("dialogs.message.scoutthronefailed.summarytitle");
                    else if (isAllianceBuilding)
                    {
                        var buildingTable = new Dictionary<string, object>();
                        //建筑类型的名字
                        buildingTable["typename"] = BuildingName;
                        buildingTable["x"] = details.x;
                        buildingTable["y"] = details.y;
                        buildingTable["player"] = playerName;
                        return I18n.T("dialogs.message.scoutalliancebuildingfailed.summarytitle", buildingTable);
                    }
                }
                else
                {
                    is_success = I18n.T("common.socutfail", table);
                }

                return is_success;
            }
        }

        /// <summary>
        /// Returns msg_0 for every succ value; the setter forwards to the base class.
        /// </summary>
        public override string headbg
        {
            get 
            {
                string ret = string.Empty;
                if (details.succ == 1)
                {
                    ret = "msg_0";
                }
                else
                {
                    ret = "msg_0";
                }
                return ret; 
            }
            set
            {
                base.headbg = value;
            }
        }


        private ScoutJson details;

        /// <summary>
        /// The coordinates come from the top level of the report, not from info.
        /// </summary>
        public int x { get { return details.x; } }
        public int y { get { return details.y; } }

        public string skills { get { return string.Empty; } }
        public string science { get { return string.Empty; } }
        public string reinforcecount { get { return details.info.reinforce_troops_rough_num.FormatWithComma(); } }
        /// <summary>
        /// These are exact totals: Linq sums the values of each dictionary, so
        /// {"101":1200,"102":300} gives 1500 before FormatWithComma.
        /// </summary>
        public string troopCount { get { return details.info.defense_troops.Values.Sum().FormatWithComma(); } }
        public string trapCount { get { return details.info.defense_buildings.Values.Sum().FormatWithComma(); } }
        /// <summary>
        /// WOUNDED and RALLYING map to their own dictionaries; any other type, not only a rallied
        /// status, falls through to rallied_troops.
        /// </summary>
        public string getCountByType(int type)
        {
            if (type == (int)TroopStatus.WOUNDED)
            {
                return details.info.wounded_troops.Values.Sum().FormatWithComma(); ;
            }
            else if (type == (int)TroopStatus.RALLYING)
            {
                return details.info.rallying_troops.Values.Sum().FormatWithComma();
            }
            else
            {
                return details.info.rallied_troops.Values.Sum().FormatWithComma();
            }
        }

        public List<TroopVO> defenseTroops { get { return gen_trooplist(details.info.defense_troops); } }
        public List<TroopVO> woundedTroops { get { return gen_trooplist(details.info.wounded_troops); } }
        public List<TroopVO> rallyingTroops { get { return gen_trooplist(details.info.rallying_troops); } }
        public List<TroopVO> ralliedTroops { get { return gen_trooplist(details.info.rallied_troops); } }
        /// <summary>
        /// Builds new TroopVO objects rather than fetching them from TroopProxy, and sets only
        /// type_id and count. A null dictionary gives an empty list, and the key "0" is dropped, so
        /// {"0":3,"101":5} yields one TroopVO of type 101 with count 5.
        /// </summary>
        private List<TroopVO> gen_trooplist(Dictionary<string, int> troops)
        {
            List<TroopVO> list = new List<TroopVO>();
            if (troops != null)
            {
                foreach (var pair in troops)
                {
                    if (pair.Key != "0")
                    {
                        TroopVO vo = new TroopVO();
                        vo.type_id = Convert.ToInt32(pair.Key);
                        vo.count = pair.Value;
                        list.Add(vo);
                    }
                }
            }
            return list;
        }
        public List<TroopVO> defenseTraps { get { return gen_trooplist(details.info.defense_buildings); } }

        public string totalDefense { get { return details.info.city_defense_total.FormatWithComma(); } }

        public string currentDefense { get { return details.info.city_defense.FormatWithComma(); } }

        public string level { get { return details.info.player_level.ToString(); } }

        /// <summary>
        /// Combines alliance_name and player_name through Utils.AddBrackets;
        /// playerNameNoAllianceTag returns the player name alone.
        /// </summary>
        public string playerName
        {
            get { return Utils.AddBrackets(details.info.alliance_name, details.info.player_name); }
        }
        public string playerNameNoAllianceTag
        {
            get { return details.info.player_name; }
        }

        public string playerico
        {
            get { return PlayerProxy.Instance.getIcoPath(details.info.player_avatar); }
        }

        /// <summary>
        /// True only for succ 1; scoutFail returns the raw succ code rather than a flag.
        /// </summary>
        public bool scoutSuccess
        {
            get { return details.succ == 1; }
        }

        public int scoutFail
        {
            get { return details.succ; }
        }
   
        public int watchTowerLevel
        {
            get { return details.info.self_watch_tower_level; }
        }

        /// <summary>
        /// Each entry of reinforce_players is a dictionary whose reinforce_player entry holds
        /// player_id, player_level and player_name. Ids and levels go through Convert.ToInt32
        /// because the values are typed as object. Every name is bracketed with the scouted
        /// player's alliance_name. index records the list position, which
        /// GetReinforceTroopsByPlayerId takes to find that player's troops.
        /// </summary>
        public List<ReinforcePlayer> GetReinforcePlayers()
        {
            List<ReinforcePlayer> list = new List<ReinforcePlayer>();
            if (details.info.reinforce_players != null && details.info.reinforce_players.Count > 0)
            {
                for (int i = 0; i < details.info.reinforce_players.Count; i++)
                {
                    object o = details.info.reinforce_players[i];
                    Dictionary<string, object> dict = o as Dictionary<string, object>;
                    dict = dict["reinforce_player"] as Dictionary<string, object>;
                    ReinforcePlayer player = new ReinforcePlayer();
                    player.index = i;
                    player.player_id = Convert.ToInt32(dict["player_id"]);
                    player.player_level = Convert.ToInt32(dict["player_level"]);
                    player.player_name = Utils.AddBrackets(details.info.alliance_name, dict["player_name"].ToString());
                    list.Add(player);
                }
            }

            return list;
        }
        /// <summary>
        /// The argument is a list position, matching ReinforcePlayer.index, and the troops are read
        /// from reinforce_troops_list at that same position. An index past the end or a null entry
        /// gives an empty list, and key "0" is skipped as in gen_trooplist.
        /// </summary>
        public List<TroopVO> GetReinforceTroopsByPlayerId(int player_index)
        {
            List<TroopVO> list = new List<TroopVO>();
            if (details.info.reinforce_troops_list != null && details.info.reinforce_troops_list.Count > 0)
            {
                int index = player_index;
                if (index < details.info.reinforce_troops_list.Count)
                {
                    object o = details.info.reinforce_troops_list[index];
                    if (o != null)
                    {
                        var dict = o as Dictionary<string, object>;
                        foreach (var pair in dict)
                        {
                            if (pair.Key != "0")
                            {
                                TroopVO vo = new TroopVO();
                                vo.type_id = Convert.ToInt32(pair.Key);
                                vo.count = Convert.ToInt32(pair.Value);
                                list.Add(vo);
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Each key other than "0" is a property id, and its name comes from Utils.getPropertyName.
        /// isValue is false when the id is a multiple of 10 and true otherwise, so 1020 gives false
        /// and 1021 gives true. displayArrow is false for every entry here.
        /// </summary>
        public List<ReportBonus> GetScoutBonus
        {
            get 
            {
                List<ReportBonus> list = new List<ReportBonus>();
                if (details.info.troops_bonus != null)
                {
                    foreach (var kv in details.info.troops_bonus)
                    {
                        if (kv.Key != "0")
                        {
                            ReportBonus bonus = new ReportBonus();
                            int type = Convert.ToInt32(kv.Key);
                            bonus.BonusName = Utils.getPropertyName(Convert.ToInt32(kv.Key));
                            bonus.bonusValue = kv.Value;
                            bonus.displayArrow = false;
                            bonus.isValue = (type %10 == 0) ? false : true;
                            list.Add(bonus);
                        }                        
                    }
                }
                return list; 
            }
        }

        public string lastonline
        {
            get { return Utils.FormatTime(details.info.last_logout_time); }
        }

        /// <summary>
        /// Uses info.target_objtypeid, the same id that BuildingType casts.
        /// </summary>
        public string BuildingName
        {
            get
            {
                return AllianceBuildingVO.GetBuildingNameByTypeId(details.info.target_objtypeid);
            }
        }

        /// <summary>
        /// Replacing every "[]" with "{}" lets empty collections sent as JSON arrays deserialize
        /// into the Dictionary fields.
        /// </summary>
        protected override void ParseContent(string content)
        {
            content = content.Replace("[]", "{}");
            details = content.ToObject<ScoutJson>();
        }

        /// <summary>
        /// Creates info as well, so getters that dereference details.info find an object; the
        /// dictionaries and lists inside it stay null.
        /// </summary>
        protected override void ParseFail()
        {
            details = new ScoutJson();
            details.info = new ScoutJsonInfo();
        }

        private class ScoutJson
        {
            public int succ;
            public int x;
            public int y;
            public ScoutJsonInfo info;
            public int done_time;
        }

        private class ScoutJsonInfo
        {
            public int self_watch_tower_level;

            public long target_objid;
            public int target_objtype;
            public int target_objtypeid;

            public int player_id;
            public string player_name;
            public int player_avatar;
            public int player_level;
            public long alliance_id;
            public string alliance_name;
            public long food;	//食物
            public long wood;	//木材
            public long stone;	//石料
            public long ore;	//矿石
            public int gold;	// 金币
            public int food_nc;	//可收集的食物
            public int wood_nc;
            public int stone_nc;
            public int ore_nc;
            public int city_defense_total;
            public int city_defense;
            public int defense_troops_rough_num;
            public int defense_buildings_rough_num;
            public int reinforce_troops_rough_num;
            public int wounded_troops_rough_num;
            public Dictionary<string, int> defense_troops;
            public Dictionary<string, int> defense_buildings;

            public Dictionary<string, int> wounded_troops;
            public Dictionary<string, int> rallying_troops;
            public Dictionary<string, int> rallied_troops;
            public List<object> reinforce_players;
            public List<object> reinforce_troops_list;
            public Dictionary<string, float> troops_bonus;
            public Dictionary<string, float> self_troops_bonus;
            public int last_logout_time;
        }

    }

    /// <summary>
    /// One reinforcing player built by GetReinforcePlayers; index is its position in the report's
    /// reinforcement lists.
    /// </summary>
    public class ReinforcePlayer
    {
        public int index = 0;
        public int player_id = 0;
        public string player_name;
        public int player_level = 0;
    }

    /// <summary>
    /// One resource line for scout display; typename and resico are set separately from the
    /// constructor.
    /// </summary>
    public class ScoutRes
    {
        public string resName;
        public long held;
        public int notCollect;

        public string typename { get; set; }

        public string resico { get; set; }

        public ScoutRes(string resName, long held, int notCollect)
        {
            this.resName = resName;
            this.held = held;
            this.notCollect = notCollect;
        }
    }
}
