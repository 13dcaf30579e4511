using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 13083, as the client reads it.
/// </summary>
public class ReceiveFillUpDurability : GKServerVO
{
    public ReceiveInitCityVO city;
    public Dictionary<string, int> item;
}
