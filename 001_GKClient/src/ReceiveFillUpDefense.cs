using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 13084, as the client reads it.
/// </summary>
public class ReceiveFillUpDefense : GKServerVO
{
    public ReceiveInitCityVO city;
    public ApiResourceVO player_resource;
    public Dictionary<string, int> item;
}
