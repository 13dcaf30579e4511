using GKServer;

/// <summary>
/// Server reply to 16003, as the client reads it.
/// </summary>
public class CreateAllianceInfoVO : GKServerVO
{
    public AllianceInfoVO alliance;
    public ApiPlayerConfig player_config;
}
