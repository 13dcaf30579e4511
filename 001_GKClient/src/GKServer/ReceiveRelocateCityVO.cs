using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.RELOCATE_CITY, NetAPI.SendAPI.RELOCATE_CITY_RANDOM, as the client reads it.
    /// </summary>
    public class ReceiveRelocateCityVO : GKServerVO
    {
        public ReceiveInitCityVO city;
        public ApiResourceVO player_resource;
        public Dictionary<string, int> item;
    }
}
