/*
 * The reinforcements sent to one city or object, with each member's march.
 */
using System.Collections.Generic;

namespace GKServer
{
    public class RallyReinforceVO : GKServerVO
    {
        public long city_id;
        public int objtype;
        public long obj_id;
        public List<RallyMemberVO> reinforce_members;
    }
}
