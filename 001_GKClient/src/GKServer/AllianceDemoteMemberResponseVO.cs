namespace GKServer
{
    /// <summary>
    /// Server reply to 16013, as the client reads it.
    /// </summary>
    public class AllianceDemoteMemberResponseVO : GKServerVO
    {
        public AllianceInfoVO alliance;
    }
}
