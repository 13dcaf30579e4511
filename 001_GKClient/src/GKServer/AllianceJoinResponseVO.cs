namespace GKServer
{
    /// <summary>
    /// Server reply to 13109, NetAPI.SendAPI.ALLIANCE_APPLY_JOIN, as the client reads it.
    /// </summary>
    public class AllianceJoinResponseVO : GKServerVO
    {
        public AllianceInfoVO alliance;
        public ApiPlayerConfig player_config;
        public int need_check;
    }
}
