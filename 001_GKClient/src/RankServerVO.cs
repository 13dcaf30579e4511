/// <summary>
/// One entry of a ranking as the server sends it in RankListServerVO.top_list, with its place,
/// score, player and alliance fields.
/// </summary>
public class RankServerVO : GKServerVO
{
    public int rank;
    public int rank_delta;
    public int is_new;
    public long score;
    public int player_id;
    public string player_name;
    public int avatar;
    public long alliance_id;
    public string alliance_name;
    public string alliance_tag;
    public string badge;
    public int leader_id;
    public string leader_name;
}
