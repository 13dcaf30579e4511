/// <summary>
/// Server reply to 13140, 13142, as the client reads it.
/// </summary>
public class ApiAddOrDeleteBlackResponse : GKServerVO
{
    public long blockid;
    public long uid;
    public int channel;
    public int subchannel;
    public string player_name;
    public int player_icon;
    public long player_power;
}
