using System.Collections.Generic;

/// <summary>
/// Server reply to NetAPI.SendAPI.GET_ACTIVITY_LOG, NetAPI.SendAPI.GET_ACTIVITY_LORD_LOG, as the client reads it.
/// </summary>
public class Activity_PaymentListLogVO : GKServerVO
{
    public List<Activity_PaymentLogServerVO> list;
}
