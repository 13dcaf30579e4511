using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 13152, as the client reads it.
/// </summary>
public class AcceptTaskVO : GKServerVO
{
    public List<ApiTaskVO> mission_list;
    public Dictionary<string, int> inventory;
    public ApiPlayerConfig player_config;
    public ApiResourceVO player_resource;
}
