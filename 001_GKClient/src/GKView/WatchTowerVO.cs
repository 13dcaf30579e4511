using System;
using System.Collections.Generic;
using GKClient;
using GKServer;

namespace GKView
{
    /// <summary>
    /// One march that the watchtower shows coming at the player, seeded from the server's march
    /// info. For a rally, rally_playerlist, other_troops and other_troopsPower hold the members who
    /// joined it, in the same order, the first one selected; the totals count the sender's own
    /// troops and every member's.
    /// </summary>
    public class WatchTowerVO : GKViewVO
    {
        public MarchSubType march_type;
        public string lorder_name;
        public int attacker_avatar;
        public int attacker_level;
        public int attacter_x;
        public int attacter_y;
        public int start_x;
        public int start_y;
        public int target_objtype;
        public int target_objtypeid;
        public int start_time;
        public int end_time;
        public long wood;
        public long food;
        public long stone;
        public long ore;
        public Dictionary<string, int> troops = new Dictionary<string, int>();
        public long troopsTotalPower;
        public List<WatchTowerRallyPlayerVO> rally_playerlist = new List<WatchTowerRallyPlayerVO>();
        public List<Dictionary<string, int>> other_troops = new List<Dictionary<string, int>>();
        public List<long> other_troopsPower = new List<long>();
        public List<ReportBonus> Bonus = new List<ReportBonus>();

        public void Seed(ApiMarchInfo info)
        {
            march_type = (MarchSubType)info.march_type;
            lorder_name = info.attacker_name;
            attacker_avatar = info.attacker_avatar;
            attacker_level = info.attacker_level;
            attacter_x = info.attacker_x;
            attacter_y = info.attacker_y;
            start_x = info.start_x;
            start_y = info.start_y;
            target_objtype = info.target_objtype;
            target_objtypeid = info.target_objtypeid;
            start_time = info.start_time;
            end_time = info.end_time;
            wood = info.wood;
            food = info.food;
            stone = info.stone;
            ore = info.ore;
            troops = info.troops ?? new Dictionary<string, int>();
            troopsTotalPower = info.troops_power;
            rally_playerlist.Clear();
            other_troops.Clear();
            other_troopsPower.Clear();
            if (info.rally_members != null)
            {
                foreach (ApiMarchInfo member in info.rally_members)
                {
                    rally_playerlist.Add(new WatchTowerRallyPlayerVO { avatar = member.attacker_avatar, name = member.attacker_name,
                        tag = rally_playerlist.Count, isSelect = rally_playerlist.Count == 0 });
                    other_troops.Add(member.troops ?? new Dictionary<string, int>());
                    other_troopsPower.Add(member.troops_power);
                    troopsTotalPower += member.troops_power;
                }
            }
            // Property ids that are not a multiple of 10 are flat values, as in the battle reports.
            Bonus.Clear();
            if (info.troops_bonus != null)
            {
                foreach (KeyValuePair<string, float> pair in info.troops_bonus)
                {
                    int type = Convert.ToInt32(pair.Key);
                    Bonus.Add(new ReportBonus { BonusName = Utils.getPropertyName(type), bonusValue = pair.Value, displayArrow = false, isValue = type % 10 != 0 });
                }
            }
        }

        public int arrive_lefttime
        {
            get { return Math.Max(0, end_time - Settings.ServerTime); }
        }

        /// <summary> The share of the way behind the march, from 0 at setting out to 1 on arrival. </summary>
        public float arrive_progress
        {
            get
            {
                if (end_time <= start_time)
                {
                    return 1f;
                }
                return Math.Min(1f, Math.Max(0f, (float)(Settings.ServerTime - start_time) / (end_time - start_time)));
            }
        }

        /// <summary> The sender's troops together with every member's, one row a kind of troop. </summary>
        public List<MapTabVO> getAllRallyTroops()
        {
            Dictionary<string, int> all = new Dictionary<string, int>(troops);
            foreach (Dictionary<string, int> memberTroops in other_troops)
            {
                foreach (KeyValuePair<string, int> pair in memberTroops)
                {
                    int count;
                    all.TryGetValue(pair.Key, out count);
                    all[pair.Key] = count + pair.Value;
                }
            }
            return MapTabList(all);
        }

        public List<MapTabVO> getMapTabListByOtherTroops(int index)
        {
            return MapTabList(other_troops[index]);
        }

        private static List<MapTabVO> MapTabList(Dictionary<string, int> troopCounts)
        {
            List<MapTabVO> list = new List<MapTabVO>();
            foreach (KeyValuePair<string, int> pair in troopCounts)
            {
                TroopVO troop = TroopProxy.Instance.GetTroopVOById(Convert.ToInt32(pair.Key));
                list.Add(new MapTabVO(troop.getTroopIcoPath(), troop.name, pair.Value, troop.Level));
            }
            return list;
        }
    }
}
