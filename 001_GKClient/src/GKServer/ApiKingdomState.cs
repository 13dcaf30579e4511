namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.GET_SCENE_WORLD_STATE, as the client reads it.
    /// </summary>
    public class ApiKingdomState : GKServerVO
    {
        public int state;
    }
}
