using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.SEARCH_PLAYER, as the client reads it.
    /// </summary>
    public class SearchPlayerVO : GKServerVO
    {
        public List<Player> list;
        public int count;

        public class Player
        {
            public int id;
            public int ic;
            public string na;
            public long po;
        }
    }
}
