using System.Collections.Generic;

/// <summary>
/// Server reply to 16040, 16041, as the client reads it.
/// </summary>
public class ApiAllianceCommentVo : GKServerVO
{
    public List<AllianceCommentVO> comment_list;
    public int commentTotal;
}
