using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 13100, 13101, as the client reads it.
/// </summary>
public class ReceiveChangePlayerConfigVO : GKServerVO
{
    public ApiPlayerConfig player_config;
    public ApiResourceVO player_resource;
    public Dictionary<string, int> item;
}
