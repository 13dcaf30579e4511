/*
 * One entry of Activity_PaymentListLogVO.list: its times, order, counts, world ranks and a
 * leaderboard of Activity_PaymentPlayerServerVO rows.
 */
using System.Collections.Generic;

public class Activity_PaymentLogServerVO : GKServerVO
{
    public long id;
    public int event_date;
    public int start_time;
    public int end_time;
    public int current_order;
    public int total_count;
    public List<int> world_rank;
    public List<Activity_PaymentPlayerServerVO> leaderboard;
}
