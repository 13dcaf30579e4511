namespace GKServer
{
    /// <summary>
    /// Server reply to 16011, as the client reads it.
    /// </summary>
    public class AllianceKickMemberResponseVO : GKServerVO
    {
        public AllianceInfoVO alliance;
    }
}
