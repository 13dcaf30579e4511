/*
 * Wraps one alliance research at a given level, pairing its general config row with its per-level
 * row. The rows come either from GDSManager lookups or from rows passed in by the caller, and
 * setGDS skips the reload when the requested id and level equal the current ones. Translated texts
 * and parsed arrays are built lazily from those rows and cached until the next reload clears them
 * through clearArray. The remaining properties read straight through to the two rows.
 */
using UnityEngine;
using System;

namespace GKClient
{
    public class AllianceResearchVO:GKClientVO
    {
        private ResearchGDS _researchGDS;
        private AllianceResearchLevelGDS _researchLevelGDS;

        private string _name;
        private string _desc;
        private float[] _effect;
        private int[][] _rewardResource;
        private int[][] _rewardGold;
        private int[] _donationResource;
        
        /// <summary>
        /// setGDS must run before id and level are assigned, because it compares the incoming pair
        /// with the stored one to decide whether to reload.
        /// </summary>
        public AllianceResearchVO(int id, int level)
        {
            setGDS(id, level);
            this.id = id;
            this.level = level;
        }

        /// <summary>
        /// Uses rows supplied by the caller instead of looking them up, with the same
        /// skip-on-unchanged rule.
        /// </summary>
        public AllianceResearchVO(int id, int level, ResearchGDS r, AllianceResearchLevelGDS rl)
        {
            setGDS(id, level, r, rl);
            this.id = id;
            this.level = level;
        }
        /// <summary>
        /// Reloads rows and clears caches only when the id or level differs from the current one.
        /// </summary>
        public void Seed(int id, int level)
        {
            setGDS(id, level);
            this.id = id;
            this.level = level;

        }

        private void setGDS(int id, int level)
        {
            if (this.id == id && this.level == level) return;
            // The general row is read by indexing with id, while the level row is searched by both
            // ID and LEVEL; if no level row matches, the level-based properties have no row to
            // read.
            _researchGDS = GDSManager.Instance.allianceResearchGDS[id];
            _researchLevelGDS = GDSManager.Instance.allianceResearchLevelGDS.Find(a => a.ID == id && a.LEVEL == level);
            // Drops cached texts and arrays so they are rebuilt from the new rows on the next
            // read.
            clearArray();
        }

        private void setGDS(int id, int level, ResearchGDS r, AllianceResearchLevelGDS rl)
        {
            if (this.id == id && this.level == level) return;
            _researchGDS = r;
            _researchLevelGDS = rl;
            clearArray();
        }

        private void clearArray()
        {
            _name = null;
            _desc = null;
            _effect = null;
            _rewardResource = null;
            _rewardGold = null;
            _donationResource = null;
        }
        public int id
        {
            get;
            set;
        }
        public int level
        {
            get;
            set;
        }

        public bool isRecommend
        {
            //只是本地修改过得小鸟推荐并非服务器返回
            get
            {
                return AllianceResearchProxy.Instance.isRecommend(id, Type);
            }
        }
        
        public int Type
        {
            get
            { 
                return _researchGDS.TYPE;
            }
        }
        public int MaxLevel
        {
            get
            {
                return _researchGDS.MAX_LEVEL;
            }
        }
        
        public int ResearchTime 
        { 
            get
            {
                return _researchLevelGDS.RESEARCH_TIME;
            }
        }
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    // Translated once and then cached until the next reload.
                    _name = SELSAVIO.I18N.I18n.T(_researchGDS.NAME);
                }
                return _name;
            }
        }

        public string Desc
        {
            get
            {
                if (_desc == null)
                {
                    // The description key is the name key with ".desc" appended.
                    _desc = SELSAVIO.I18N.I18n.T(_researchGDS.NAME + ".desc");
                }
                return _desc;
            }
        }

        public float[] Effect
        {
            get
            {
                if (_effect == null)
                {
                    float[][] arr;
                    _researchLevelGDS.ParseEffects(out arr);
                    // Only the first row of the parsed effects is kept.
                    _effect = arr[0];
                }
                return _effect;
            }
        }

        public int[][] RewardResource
        {
            get
            {
                if (_rewardResource == null)
                {
                    // Parsed straight into the cache field on first read.
                    _researchLevelGDS.ParseRewardResource(out _rewardResource);
                }
                return _rewardResource;
            }
        }
        public int[][] RewardGold
        {
            get
            {
                if (_rewardGold == null)
                {
                    _researchLevelGDS.ParseRewardGold(out _rewardGold);
                }
                return _rewardGold;
            }
        }
        public int[] DonationResource
        {
            get
            {
                if (_donationResource == null)
                {
                    int[][] arr;
                    _researchLevelGDS.ParseDonationResource(out arr);
                    // As with Effect, only the first row of the parsed donation data is kept.
                    _donationResource = arr[0];
                }
                return _donationResource;
            }
        }
        public int DonationGold
        {
            get
            {
                return _researchLevelGDS.DONATION_GOLD;
            }
        }
        public int ScheduleUpperLimit
        {
            get
            {
                return _researchLevelGDS.SCHEDULE_UPPER_LIMIT;
            }
        }
        public int ScheduleResource
        {
            get
            {
                return _researchLevelGDS.SCHEDULE_RESOURCE;
            }
        }
        public int ScheduleGold
        {
            get
            {
                return _researchLevelGDS.SCHEDULE_GOLD;
            }
        }

        public ResearchGDS ResearchGDS
        {
            get { return _researchGDS; }
        }
        public AllianceResearchLevelGDS ResearchLevelGDS
        {
            get { return _researchLevelGDS; }
        }

        public string getIcoPath()
        {
            // The icon is looked up by the general row's ID rather than by the id property.
            return AllianceResearchProxy.Instance.getIcoPath(_researchGDS.ID);
        }
    }
}
