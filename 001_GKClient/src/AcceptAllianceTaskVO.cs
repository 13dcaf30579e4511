using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 16092, as the client reads it.
/// </summary>
public class AcceptAllianceTaskVO : GKServerVO
{
    public ApiJobVO job;
    public List<ApiAllianceTaskVO> list;
    public int refresh;
    public AllianceInfoVO alliance;
    public ApiReceiveRewardsVO rewards;
}
