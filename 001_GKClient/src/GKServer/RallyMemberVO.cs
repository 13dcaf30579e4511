/*
 * One march in a rally or reinforcement; WatchTowerVO shows its player_icon and player_name and
 * sums power over troops, which are keyed by troop type id.
 */
using System.Collections.Generic;

namespace GKServer
{
    public class RallyMemberVO : GKServerVO
    {
        public long job_id;
        public long march_id;
        public int march_type;
        public int player_id;
        public string player_name;
        public int player_icon;
        public int start_time;
        public int end_time;
        public Dictionary<string, int> troops;
        public int dragon_type;
        public int dragon_level;
    }
}
