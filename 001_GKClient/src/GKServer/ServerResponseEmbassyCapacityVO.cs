namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.GET_REINFORCE_CAPACITY, as the client reads it.
    /// </summary>
    public class ServerResponseEmbassyCapacityVO : GKServerVO
    {
        public int capacity;
        public int used_capacity;
        public int x;
        public int y;
        public long city_id;
    }
}
