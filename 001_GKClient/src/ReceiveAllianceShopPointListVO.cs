using System.Collections.Generic;

/// <summary>
/// Server reply to NetAPI.SendAPI.ALLIANCE_SHOP_POINT_LIST, as the client reads it.
/// </summary>
public class ReceiveAllianceShopPointListVO : GKServerVO
{
    public List<ApiAllianceShopVO> list;
}
