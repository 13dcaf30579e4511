/// <summary>
/// Server reply to NetAPI.SendAPI.IAPPPAY_TRANSDATA, as the client reads it.
/// </summary>
public class IAppPayTransDataReceive : GKServerVO
{
    public string data;
}
