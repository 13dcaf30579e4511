using GKServer;

/// <summary>
/// Server reply to 13085, NetAPI.SendAPI.REQUEST_CHECK_MARKET, as the client reads it.
/// </summary>
public class ApiResourceHelpCheck : GKServerVO
{
    public ReceiveInitCityVO city;
}
