using System.Collections.Generic;

/// <summary>
/// Server reply to 14001, as the client reads it.
/// </summary>
public class RankListServerVO : GKServerVO
{
    public int type;
    public int my_rank;
    public List<RankServerVO> top_list;
}
