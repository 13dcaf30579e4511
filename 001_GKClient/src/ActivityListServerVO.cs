using System.Collections.Generic;

/// <summary>
/// Server reply to NetAPI.SendAPI.GET_ACTIVITY_LIST, as the client reads it.
/// </summary>
public class ActivityListServerVO : GKServerVO
{
    public List<ActivityServerVO> list;
}
