/*
 * Another player's profile from OTHER_PLAYER_INFO: identity, level and power, alliance, battle
 * counts, and the equipment they wear.
 */
using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.OTHER_PLAYER_INFO, as the client reads it.
    /// </summary>
    public class ServerResponseOtherPlayerInfo : GKServerVO
    {
        public int player_id;
        public string player_name;
        public int avatar;
        public int title;
        public int level;
        public long exp;
        public long power;
        public int vip_level;
        public long stamina;
        public long alliance_id;
        public int clan_point;
        /// <summary>
        /// Tallies of attacks and defenses won and lost, then scouts, kills, losses and heals.
        /// </summary>
        public int attacks_won;
        public int attacks_lost;
        public int defenses_won;
        public int defenses_lost;
        public int scout_count;
        public int monsters_killed;
        public int troops_killed;
        public int troops_lost;
        public int troops_healed;
        public int traps_lost;
        public int traps_detroyed;
        /// <summary>
        /// Same element type as OtherPlayerEquipInfo.equip_list and ServerResponseVO.equip_list.
        /// </summary>
        public List<PlayerEqupment> equip_player_list;
    }
}
