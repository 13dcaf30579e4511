using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to 13107, as the client reads it.
    /// </summary>
    public class FTEServerVO : GKServerVO
    {
        public ApiPlayerConfig player_config;
        public Dictionary<string, int> inventory;
    }
}
