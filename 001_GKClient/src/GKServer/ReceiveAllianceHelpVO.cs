namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.ALLIANCE_REQUEST_HELP, as the client reads it.
    /// </summary>
    public class ReceiveAllianceHelpVO : GKServerVO
    {
        public ApiJobVO job;
    }
}
