/// <summary>
/// Flag and throne contest values, with a player, an alliance name and tag, and x, y.
/// </summary>
public class ApiServerKingFlag : GKServerVO
{
    public int flag;
    public int has_throne_contest;
    public int player_id;
    public string player_name;
    public string alliance_name;
    public string alliance_tag;
    public int x;
    public int y;
}
