/*
 * An applicant in the ALLIANCE_APPLY_LIST reply: an alliance member record plus player_id.
 */
namespace GKServer
{
    public class AllianceApplyVO : AllianceMemberVO
    {
        public int player_id;
    }
}
