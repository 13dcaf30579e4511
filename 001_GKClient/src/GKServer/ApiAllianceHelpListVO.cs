/*
 * One help request in the ALLIANCE_HELP_LIST and ALLIANCE_HELP_MEMBERS replies, with its
 * requester, help counts and an untyped content map.
 */
using System.Collections.Generic;

namespace GKServer
{
    public class ApiAllianceHelpListVO : GKServerVO
    {
        public long id;
        public int player_id;
        public string player_name;
        public int player_avatar;
        public int jw_type;
        public int jw_subtype;
        public Dictionary<string, object> jw_content;
        public int help_count;
        public int max_help_count;
    }
}
