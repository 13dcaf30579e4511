using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.ALLIANCE_HELP_LIST, NetAPI.SendAPI.ALLIANCE_HELP_MEMBERS, as the client reads it.
    /// </summary>
    public class ReceiveAllianceHelpListVO : GKServerVO
    {
        public List<ApiAllianceHelpListVO> list;
        public int cur_point;
        public int max_point;
    }
}
