namespace GKServer
{
    /// <summary>
    /// Server reply to 16012, as the client reads it.
    /// </summary>
    public class AlliancePromoteMemberResponseVO : GKServerVO
    {
        public AllianceInfoVO alliance;
    }
}
