using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.CITY_HALLOFWAR_MARCH_LIST, as the client reads it.
    /// </summary>
    public class HallofwarRallyListResponseVO : GKServerVO
    {
        public List<RallyAttackVO> rally_attack;
        public List<RallyDefendVO> rally_defend;
        public List<RallyReinforceVO> reinforce;
        public List<AllianceBuildingResultVO> war_buildings;
    }
}
