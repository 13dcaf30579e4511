/*
 * One alliance member as the 16010 reply lists it; AllianceApplyVO extends it for applicants.
 */
namespace GKServer
{
    public class AllianceMemberVO : GKServerVO
    {
        public long id;
        public string name;
        public int avatar;
        public long power;
        public long alliance_id;
        public int alliance_pos;
        public int online_flag;
        public int last_update;
        public int travel_to_world_id;
    }
}
