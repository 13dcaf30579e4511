/*
 * One alliance's details as the server sends them; the kick, promote, demote, transfer and join
 * replies carry it as alliance, as does ServerResponseVO.
 */
namespace GKServer
{
    public class AllianceInfoVO : GKServerVO
    {
        public long id;
        public string name;
        public string tag;
        public string icon;
        public string desc;
        public string notice;
        public string language;
        public int status;
        public int need_check;
        public int founder_id;
        public int leader_id;
        public string leader_name;
        public int leader_avatar;
        public int member_count;
        public int max_member_count;
        public long alliance_power;
        public int alliance_point;
        public int gift_level;
        public int gift_exp;
        public int create_time;
    }
}
