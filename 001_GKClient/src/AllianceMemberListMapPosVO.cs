using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 16016, as the client reads it.
/// </summary>
public class AllianceMemberListMapPosVO : GKServerVO
{
    public List<AllianceMemberMapPosVO> member_pos_list;
    public List<ApiMapViewPoint> merchant_xys;
}
