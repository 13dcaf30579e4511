using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to NetAPI.SendAPI.GET_REINFORCE_MARCH_LIST, as the client reads it.
/// </summary>
public class ApiEmbassyReinforceList : GKServerVO
{
    public List<RallyMemberVO> list;
}
