/*
 * One alliance task slot; reward_list is text of [type, id, count] rows.
 */
namespace GKServer
{
    public class ApiAllianceTaskVO : GKServerVO
    {
        public int pos;
        public int mid;
        public int status;
        public int time;
        public string reward_list;
        public string alliance_reward;
    }
}
