/*
 * One blocked alliance entry: its block id and the alliance's name, tag, icon and leader.
 */
namespace GKServer
{
    public class ApiBlackList_alliance : GKServerVO
    {
        public long blockid;
        public string alliance_name;
        public string alliance_tag;
        public string alliance_icon;
        public string alliance_leader;
    }
}
