using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.ALLIANCE_APPLY_LIST, as the client reads it.
    /// </summary>
    public class AllianceApplyResponseVO : GKServerVO
    {
        public List<AllianceApplyVO> list;
    }
}
