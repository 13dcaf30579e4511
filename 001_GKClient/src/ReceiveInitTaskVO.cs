using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 13151, as the client reads it.
/// </summary>
public class ReceiveInitTaskVO : GKServerVO
{
    public List<ApiTaskVO> mission_list;
}
