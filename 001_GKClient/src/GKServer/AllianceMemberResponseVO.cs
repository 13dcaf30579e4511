using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to 16010, as the client reads it.
    /// </summary>
    public class AllianceMemberResponseVO : GKServerVO
    {
        public List<AllianceMemberVO> list;
    }
}
