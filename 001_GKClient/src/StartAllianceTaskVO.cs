using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 16091, as the client reads it.
/// </summary>
public class StartAllianceTaskVO : GKServerVO
{
    public ApiJobVO job;
    public List<ApiAllianceTaskVO> list;
    public int refresh;
}
