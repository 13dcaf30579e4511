/*
 * The wish tree state: counts, last wish time, experience, level and a list of wish entries.
 */
using System.Collections.Generic;

namespace GKServer
{
    public class WishTreeVO : GKServerVO
    {
        public int item_count;
        public int free_count;
        public int last_wish_time;
        public int wish_exp;
        public int wish_level;
        public List<WishTypeVO> wish_content;
    }
}
