/*
 * One rally attack as HallofwarRallyListResponseVO lists it: the a_ fields describe the attacking
 * side, the d_ fields the target, and then come the joining marches and the troop totals.
 */
using System.Collections.Generic;

namespace GKServer
{
    public class RallyAttackVO : GKServerVO
    {
        public long a_alliance_id;
        public string a_alliance_tag;
        public long a_city_id;
        public int a_hallofwar_capacity;
        public int a_march_type;
        public int a_member_count;
        public int a_player_icon;
        public int a_player_id;
        public string a_player_name;
        public int a_rally_start;
        public int a_rally_end;
        public int a_slots_num;
        /// <summary>
        /// a_slots_num and a_slots_special have the same shape as slots_num and slots_special in
        /// the WAR_RALLY_UNLOCK_SLOT reply.
        /// </summary>
        public Dictionary<string, string> a_slots_special;
        public int a_x;
        public int a_y;
        public long d_alliance_id;
        public string d_alliance_name;
        public string d_alliance_tag;
        public long d_building_owner_alliance_id;
        public long d_city_id;
        public int d_city_level;
        public int d_member_count;
        public long d_obj_id;
        public int d_obj_typeid;
        public int d_objtype;
        public int d_player_id;
        public string d_player_name;
        public int d_x;
        public int d_y;
        /// <summary>
        /// Each member's troops map is keyed by troop type id as a string, as WatchTowerVO reads
        /// it.
        /// </summary>
        public List<RallyMemberVO> rally_members;
        public int troops_capacity;
        public int troops_num;
    }
}
