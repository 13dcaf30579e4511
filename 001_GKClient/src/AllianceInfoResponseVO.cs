/*
 * A reply holding an alliance's info, its title list, and counts of applications and comments.
 */
using System.Collections.Generic;
using GKServer;

public class AllianceInfoResponseVO : GKServerVO
{
    public AllianceInfoVO alliance;
    public List<ApiAllianceTitleVO> title_list;
    public int apply_count;
    public int comment_count;
}
