using System.Collections.Generic;

/// <summary>
/// Server reply to NetAPI.SendAPI.ALLIANCE_SHOP_BUY_HISTORY, as the client reads it.
/// </summary>
public class ReceiveAllianceShopBuyListVO : GKServerVO
{
    public List<ApiAllianceShopBuyVO> list;
}
