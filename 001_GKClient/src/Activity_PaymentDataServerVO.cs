/*
 * One activity's details as lists of rows and text: demands, alliance rows, world rank rows, a
 * group's points, and reward ranges and contents kept as strings.
 */
using System.Collections.Generic;

/// <summary>
/// Server reply to NetAPI.SendAPI.GET_ACTIVITY_GDS, as the client reads it.
/// </summary>
public class Activity_PaymentDataServerVO : GKServerVO
{
    public long id;
    /// <summary>
    /// Rows of Activity_PaymentDemandeServerVO, each with its own count and points.
    /// </summary>
    public List<Activity_PaymentDemandeServerVO> demande;
    public List<Activity_PaymentAlliancePointServerVO> alliance_list;
    public List<Activity_kvk_info> world_rank_info;
    public List<string> reward_content;
    public List<string> order_reward_range;
    public List<string> order_reward_content;
    public int event_group_point;
    public int event_group_access_point;
    public List<string> event_group_reward_range;
    public List<string> event_group_reward_content;
}
