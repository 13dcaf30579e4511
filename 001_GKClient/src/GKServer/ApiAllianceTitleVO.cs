/*
 * Pairs an alliance title id with a player's id, name and avatar.
 */
namespace GKServer
{
    public class ApiAllianceTitleVO : GKServerVO
    {
        public int tid;
        public long pid;
        public string name;
        public int avatar;
    }
}
