/*
 * One task of mission_list, with status, count and its current and prize game data.
 */
namespace GKServer
{
    public class ApiTaskVO : GKServerVO
    {
        public int id;
        public int type;
        public int status;
        public long count;
        public int prize_id;
        public TaskGDS current_gds;
        public TaskGDS prize_gds;
    }
}
