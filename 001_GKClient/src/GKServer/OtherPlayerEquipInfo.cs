using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.OTHER_PLAYER_EQUIP_INFO, as the client reads it.
    /// </summary>
    public class OtherPlayerEquipInfo : GKServerVO
    {
        public List<PlayerEqupment> equip_list;
    }
}
