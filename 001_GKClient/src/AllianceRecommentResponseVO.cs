using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 16001, as the client reads it.
/// </summary>
public class AllianceRecommentResponseVO : GKServerVO
{
    public List<AllianceInfoVO> list;
    public int count;
}
