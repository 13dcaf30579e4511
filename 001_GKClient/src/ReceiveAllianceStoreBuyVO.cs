using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to NetAPI.SendAPI.ALLIANCE_SHOP_BUY, as the client reads it.
/// </summary>
public class ReceiveAllianceStoreBuyVO : GKServerVO
{
    public ApiPlayerConfig player_config;
    public Dictionary<string, int> item;
}
