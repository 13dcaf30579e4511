/*
 * Lists what something requires, keyed by int id: resources by ResourceConstants kind, plus items,
 * buildings and research.
 */
using System.Collections.Generic;
using RESOURCE_KIND = ResourceConstants;

namespace GKClient
{
    public class RequireVO : GKClientVO
    {
        public RequireVO()
        {
        }

        public Dictionary<int, int> resources = new Dictionary<int, int>();

        /// <summary>
        /// These getters index the dictionary directly, so a kind that was never added throws
        /// KeyNotFoundException; store returns the STONE entry.
        /// </summary>
        public int wood { get { return resources[(int)RESOURCE_KIND.WOOD]; } }

        public int food { get { return resources[(int)RESOURCE_KIND.FOOD]; } }

        public int store { get { return resources[(int)RESOURCE_KIND.STONE]; } }

        public int ore { get { return resources[(int)RESOURCE_KIND.ORE]; } }
      
        public Dictionary<int, int> items = new Dictionary<int, int>();
        public Dictionary<int, int> buildings = new Dictionary<int, int>();
        public Dictionary<int, int> research = new Dictionary<int, int>();
    }
}
