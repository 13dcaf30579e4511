/*
 * Lists the kingdoms in the GET_SERVER_LIST reply, each with its server address, map bounds,
 * status and current king.
 */
using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.GET_SERVER_LIST, as the client reads it.
    /// </summary>
    public class ReceiveKingDomVO : GKServerVO
    {
        public List<Kingdom> servers;

        public class Kingdom
        {
            public int world_id;
            public string world_name;
            public int open_status;
            public int population;
            public int age;
            /// <summary>
            /// ip and port give the kingdom's server address.
            /// </summary>
            public string ip;
            public int port;
            /// <summary>
            /// The four bounds x_min, y_min, x_max and y_max frame the kingdom's coordinates.
            /// </summary>
            public int x_min;
            public int y_min;
            public int x_max;
            public int y_max;
            public int maintaince_time;
            public int kingdom_flag;
            public int has_throne_contest;
            /// <summary>
            /// The king_ fields name the ruling player, their alliance and their city's position.
            /// </summary>
            public int king_player_id;
            public string king_player_name;
            public string king_alliance_name;
            public string king_alliance_tag;
            public int king_city_x;
            public int king_city_y;
        }
    }
}
