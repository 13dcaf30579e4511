using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 16090, as the client reads it.
/// </summary>
public class GetAllianceTaskListVO : GKServerVO
{
    public List<ApiAllianceTaskVO> list;
    public List<GDSAllianceTaskVO> gds_list;
    public int refresh;
}
