using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// A march coming at the player, as the watchtower sees it (13060): its sender and where the
    /// sender's city stands, where it set out from and what it targets, when it set out and
    /// arrives, its troops (troop id to count) and their power, the resources that a help march
    /// carries, the sender's troop bonuses (property id to value) and, for a rally, the marches of
    /// the members who joined it.
    /// </summary>
    public class ApiMarchInfo : GKServerVO
    {
        public int march_type;
        public string attacker_name;
        public int attacker_avatar;
        public int attacker_level;
        public int attacker_x;
        public int attacker_y;
        public int start_x;
        public int start_y;
        public int target_objtype;
        public int target_objtypeid;
        public int start_time;
        public int end_time;
        public Dictionary<string, int> troops;
        public long troops_power;
        public long wood;
        public long food;
        public long stone;
        public long ore;
        public Dictionary<string, float> troops_bonus;
        public List<ApiMarchInfo> rally_members;
    }
}
