/*
 * Holds one row of a player or alliance ranking, with small derived flags for alliance membership,
 * rank kind and display name.
 */
using UnityEngine;

namespace GKClient
{
    public class RankVO
    {
        public RankVO()
            : base()
        {
        }

        public int player_id;

        public string player_name;

        public long score;

        public long alliance_id;

        public string alliance_name;

        public string alliance_tag;

        public int rank;

        public int rank_delta;

        public int is_new;

        public int avatar;

        public string badge;

        public int leader_id;
        public string leader_name;

        public bool in_alliance { get { return (alliance_id > 0 ? true : false); } }

        public int rankType;
        /// <summary>
        /// Any rankType at or past ALLIANCE_POWER in Rank.RANK_CLASS counts as an alliance ranking.
        /// </summary>
        public bool is_alliance_rank
        {
            get { return rankType >= (int)Rank.RANK_CLASS.ALLIANCE_POWER; }
        }
        /// <summary>
        /// Tag ABC with name Foo gives (ABC)Foo; a null or empty tag gives the name alone.
        /// </summary>
        public string title_alliance_name
        {
            get { return string.IsNullOrEmpty(alliance_tag) ? alliance_name : ("(" + alliance_tag + ")" + alliance_name); }
        }
    }
}
