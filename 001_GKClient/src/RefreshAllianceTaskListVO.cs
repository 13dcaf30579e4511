using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to NetAPI.SendAPI.ALLIANCE_QUEST_REFRESH_LIST, as the client reads it.
/// </summary>
public class RefreshAllianceTaskListVO : GKServerVO
{
    public List<ApiAllianceTaskVO> list;
    public List<GDSAllianceTaskVO> gds_list;
    public ApiResourceVO player_resource;
    public int refresh;
}
