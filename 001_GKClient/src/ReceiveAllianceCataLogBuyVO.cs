using GKServer;

/// <summary>
/// Server reply to NetAPI.SendAPI.ALLIANCE_CATALOG_BUY, as the client reads it.
/// </summary>
public class ReceiveAllianceCataLogBuyVO : GKServerVO
{
    public AllianceInfoVO alliance;
    public ApiShopItemVO shop_item;
}
