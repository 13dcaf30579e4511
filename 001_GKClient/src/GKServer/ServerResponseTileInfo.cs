/*
 * Details of one map object from GETSCENE_INFO, a single record that covers march, resource and
 * troop fields together.
 */
using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.GETSCENE_INFO, as the client reads it.
    /// </summary>
    public class ServerResponseTileInfo : GKServerVO
    {
        public long obj_id;
        public int obj_type;
        public int x;
        public int y;
        public int player_id;
        public string player_name;
        public int start_time;
        public int end_time;
        public int attack_time;
        public int speed;
        public int speed_base;
        public int load;
        public int hp;
        public int total;
        public int res_amount;
        public int res_amount_got;
        public int from_value;
        public int to_value;
        public int streak_level;
        /// <summary>
        /// dragon_type and dragon_level match the pair in RallyMemberVO.
        /// </summary>
        public int dragon_type;
        public int dragon_level;
        /// <summary>
        /// troops is keyed by troop type id as a string, as in the other troop maps.
        /// </summary>
        public Dictionary<string, int> troops;
    }
}
