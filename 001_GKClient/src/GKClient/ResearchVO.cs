/*
 * Wraps one research topic at one level for display, pairing a topic row and a level row from
 * GDSManager. The constructor and Seed both set id and level first and then call setGDS, which
 * reads those two values to look up both rows, so one object can be reused for another research or
 * level. Every getter reads the current rows. Only cost, name and desc are cached, and Seed clears
 * those caches so they are rebuilt from the new rows.
 */
using System.Collections.Generic;
using GKServer;

namespace GKClient
{
    public class ResearchVO : GKClientVO
    {
        /// <summary>
        /// Topic row, shared by every level of this research: type, max level, name key and ID.
        /// </summary>
        private ResearchGDS _researchGDS;
        /// <summary>
        /// Row for the current level, found by id and then indexed by level. Costs, rewards,
        /// requirements and the effect come from it.
        /// </summary>
        private ResearchLevelGDS _researchLevelGDS;

        private Dictionary<CostConstants, long> _cost;

        public ResearchVO(string id, int level)
        {
            this.id = id;
            this.level = level;

            // Must come after id and level are set, because setGDS reads both.
            setGDS();
        }

        /// <summary>
        /// Reuses this object for another id or level. The cached cost, name and desc are
        /// reset, so they are rebuilt for the new seed.
        /// </summary>
        public void Seed(string id, int level)
        {
            this.id = id;
            this.level = level;
            _cost = null;
            _name = null;
            _desc = null;

            setGDS();
        }

        private void setGDS()
        {
            _researchGDS = GDSManager.Instance.researchGDS[id];
            // Uses the same id as the topic row, then the level, so changing only the level in
            // Seed switches rows under the same topic.
            _researchLevelGDS = GDSManager.Instance.researchLevelGDS[id][level];
        }

        public Dictionary<CostConstants, long> cost
        {
            get
            {
                if (_cost == null)
                {
                    // Parsed on first access and kept until the next Seed call.
                    _researchLevelGDS.ParseCost(out _cost);
                }
                return _cost;
            }
        }

        public string id { get; set; }

        public int level { get; set; }

        public int researchType
        {
            get { return _researchGDS.TYPE; }
        }

        public int maxLevel
        {
            get { return _researchGDS.MAX_LEVEL; }
        }

        private string _name;

        public string name
        {
            get
            {
                if (_name == null)
                {
                    // Translated from the topic's NAME key on first read, then kept until Seed
                    // clears it.
                    _name = SELSAVIO.I18N.I18n.T(_researchGDS.NAME);
                }
                return _name;
            }
        }

        private string _desc;
        public string desc
        {
            get
            {
                if (_desc == null)
                {
                    // The description key is the NAME key with ".desc" appended.
                    _desc = SELSAVIO.I18N.I18n.T(_researchGDS.NAME + ".desc");
                }
                return _desc;
            }
        }

        public int instantBuild
        {
            get { return _researchLevelGDS.INSTANT_BUILD; }
        }

        /// <summary>
        /// Unlike cost, these single-resource getters are not cached and always read the current
        /// level row.
        /// </summary>
        public int costTime
        {
            get { return _researchLevelGDS.COST_TIME; }
        }

        public int costFood
        {
            get { return _researchLevelGDS.COST_FOOD; }
        }

        public int costWood
        {
            get { return _researchLevelGDS.COST_WOOD; }
        }

        public int costStone
        {
            get { return _researchLevelGDS.COST_STONE; }
        }

        public int costOre
        {
            get { return _researchLevelGDS.COST_ORE; }
        }

        public int rewardXP
        {
            get { return _researchLevelGDS.REWARD_XP; }
        }

        public int rewardPower
        {
            get { return _researchLevelGDS.REWARD_POWER; }
        }

        /// <summary>
        /// Requirements come in pairs: each id getter goes with the LV getter after it, and all are
        /// read from the level row.
        /// </summary>
        public int reqBuilding1
        {
            get { return _researchLevelGDS.REQ_BUILDING1; }
        }

        public int reqBuilding1LV
        {
            get { return _researchLevelGDS.REQ_BUILDING1_LV; }
        }

        public int reqScience1
        {
            get { return _researchLevelGDS.REQ_SCIENCE1; }
        }

        public int reqScience1LV
        {
            get { return _researchLevelGDS.REQ_SCIENCE1_LV; }
        }

        public int reqScience2
        {
            get { return _researchLevelGDS.REQ_SCIENCE2; }
        }

        public int reqScience2LV
        {
            get { return _researchLevelGDS.REQ_SCIENCE2_LV; }
        }

        public int reqScience3
        {
            get { return _researchLevelGDS.REQ_SCIENCE3; }
        }

        public int reqScience3LV
        {
            get { return _researchLevelGDS.REQ_SCIENCE3_LV; }
        }

        public int reqEffect1
        {
            get { return _researchLevelGDS.EFFECT_1; }
        }

        public float reqEffect1Value
        {
            get { return _researchLevelGDS.EFFECT_1_VALUE; }
        }

        public ResearchGDS ResearchGDS
        {
            get { return _researchGDS; }
        }

        /// <summary>
        /// The icon path comes from ResearchProxy and is keyed by the topic row's ID, not by the id
        /// string passed to Seed.
        /// </summary>
        public string getIcoPath()
        {
            return ResearchProxy.Instance.getIcoPath(_researchGDS.ID);
        }

    }
}
