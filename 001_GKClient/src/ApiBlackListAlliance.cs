using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 13145, as the client reads it.
/// </summary>
public class ApiBlackListAlliance : GKServerVO
{
    public List<ApiBlackList_player> player;
    public List<ApiBlackList_alliance> alliance;
}
