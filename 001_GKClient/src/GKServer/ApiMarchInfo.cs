using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// One march coming at the player's city, as the watchtower learns of it (the march_infos of
    /// the 13060 reply). Times are server seconds and coordinates local to the kingdom, as in a
    /// scene object; troops are keyed by troop type id and resources by resource type ("1" food to
    /// "4" ore), as a march is created with them.
    /// </summary>
    public class ApiMarchInfo : GKServerVO
    {
        public int march_type;
        public int target_objtype;
        public int target_objtypeid;
        public int start_time;
        public int end_time;
        public int start_x;
        public int start_y;
        public int attacker_x;
        public int attacker_y;
        public string attacker_name;
        public int attacker_avatar;
        public int attacker_level;
        public Dictionary<string, int> troops;
        public List<RallyMemberVO> rally_members;
        public Dictionary<string, long> resources;
        public Dictionary<string, float> troops_bonus;
    }
}
