/// <summary>
/// One server message: its title and content, rewards, sender and recipient names and icons, and
/// its send, reward and life times.
/// </summary>
public class ApiMessageVO : GKServerVO
{
    public long id;
    public int channel;
    public long type;
    public int status;
    public string title;
    public string content;
    public object reward_list;
    public int from_id;
    public string from_name;
    public int from_icon;
    public int to_id;
    public string to_name;
    public int to_icon;
    public int send_time;
    public int reward_time;
    public int life_time;
}
