/// <summary>
/// Server reply to 16042, as the client reads it.
/// </summary>
public class AllianceCommentVO : GKServerVO
{
    public long id;
    public long allianceid;
    public long from_allianceid;
    public string from_alliance_tag;
    public string badge;
    public string content;
    public int playerid;
    public string playername;
    public int sendtime;
    public int inblacklist;
}
