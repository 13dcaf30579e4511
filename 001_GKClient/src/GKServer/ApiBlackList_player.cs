/*
 * One blocked player entry: its block id and the player's name, icon and power.
 */
namespace GKServer
{
    public class ApiBlackList_player : GKServerVO
    {
        public long blockid;
        public string player_name;
        public int player_icon;
        public long player_power;
    }
}
