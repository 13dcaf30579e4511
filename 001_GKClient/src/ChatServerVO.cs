/// <summary>
/// A chat message from the server: sender details, text and time.
/// </summary>
public class ChatServerVO : GKServerVO
{
    public int player_id;
    public string player_name;
    public int avatar;
    public int vip_level;
    public string alliance_name;
    public string msg;
    public int time;
}
