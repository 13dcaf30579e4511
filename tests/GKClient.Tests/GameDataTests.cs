using System.Collections.Generic;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// Research costs as the build and research views read them: only positive costs are keyed,
    /// and a resource cost's key names its resource (BuildCost casts the key to ResourceConstants).
    /// </summary>
    public class GameDataTests
    {
        [Fact]
        public void ResearchCostKeepsPositiveCostsKeyedByTheirResource()
        {
            var level = new ResearchLevelGDS { COST_TIME = 60, COST_FOOD = 0, COST_WOOD = 500, COST_ORE = -1 };
            Dictionary<CostConstants, long> cost;
            level.ParseCost(out cost);

            Assert.Equal(new[] { CostConstants.COST_TIME, CostConstants.COST_WOOD }, cost.Keys);
            Assert.Equal(500, cost[CostConstants.COST_WOOD]);
            Assert.Equal(ResourceConstants.WOOD, (ResourceConstants)CostConstants.COST_WOOD);
        }
    }
}
