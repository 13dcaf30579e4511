namespace GKServer
{
    public class GDSAllianceTaskVO : GKServerVO
    {
        public int type;
        public int main_type;
        public int limit_help;
        public string reward_list;

        /// <summary>
        /// The reward_list text as [type, id, count] rows, as ApiAllianceTaskVO's rewards are read.
        /// </summary>
        public void ParseReward(out int[][] arr)
        {
            arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(reward_list));
        }
    }
}
