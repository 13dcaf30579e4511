using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.ALLOC_BUILDING_SLOTS, NetAPI.SendAPI.WAR_RALLY_UNLOCK_SLOT, as the client reads it.
    /// </summary>
    public class WarRallUnlockSlotResponseVO : GKServerVO
    {
        public int slots_num;
        public Dictionary<string, string> slots_special;
        public ApiResourceVO player_resource;
        public Dictionary<string, int> item;
    }
}
