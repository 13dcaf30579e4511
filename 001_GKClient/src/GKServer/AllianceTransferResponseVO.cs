namespace GKServer
{
    /// <summary>
    /// Server reply to 16015, as the client reads it.
    /// </summary>
    public class AllianceTransferResponseVO : GKServerVO
    {
        public AllianceInfoVO alliance;
        public ApiPlayerConfig player_config;
    }
}
