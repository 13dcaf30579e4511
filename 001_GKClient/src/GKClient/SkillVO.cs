/*
 * Gives read access to one skill's table rows at one level: SkillGDS for type, max level and name
 * key, and SkillLevelGDS for requirements and the first effect. setGDS resolves both rows from the
 * current id and level, which the constructor and Seed set first. Name and desc are translated
 * only on first read and then kept.
 */
using GKServer;

namespace GKClient
{
    /// <summary>
    /// Wraps one skill at one level. It has the same shape as ResearchVO, and Seed also clears the
    /// cached name and desc.
    /// </summary>
    public class SkillVO : GKClientVO
    {
        private SkillGDS _skillGDS;
        private SkillLevelGDS _skillLevelGDS;

        public SkillVO(string id, int level)
        {
            this.id = id;
            this.level = level;

            setGDS();
        }

        public void Seed(string id, int level)
        {
            this.id = id;
            this.level = level;
            _name = null;
            _desc = null;

            setGDS();
        }

        private void setGDS()
        {
            _skillGDS = GDSManager.Instance.skillGDS[id];
            // The level row comes from the same id's table, indexed by level, so id and level must
            // be set before this runs.
            _skillLevelGDS = GDSManager.Instance.skillLevelGDS[id][level];
        }

        public string id { get; set; }

        public int level { get; set; }

        public int skillType
        {
            get { return _skillGDS.TYPE; }
        }

        public int maxLevel
        {
            get { return _skillGDS.MAX_LEVEL; }
        }

        private string _name;
        public string name
        {
            get
            {
                if (_name == null)
                {
                    _name = SELSAVIO.I18N.I18n.T(_skillGDS.NAME);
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
                    // The description key is NAME followed by ".desc".
                    _desc = SELSAVIO.I18N.I18n.T(_skillGDS.NAME + ".desc");
                }
                return _desc;
            }
        }

        public int reqSkill1
        {
            get { return _skillLevelGDS.REQ_SKILL1; }
        }

        /// <summary>
        /// Requirements come as pairs: reqSkill1 with reqSkill1Lv, and reqSkill2 with reqSkill2Lv.
        /// </summary>
        public int reqSkill1Lv
        {
            get { return _skillLevelGDS.REQ_SKILL_LV1; }
        }

        public int reqSkill2
        {
            get { return _skillLevelGDS.REQ_SKILL2; }
        }

        public int reqSkill2Lv
        {
            get { return _skillLevelGDS.REQ_REQ_SKILL2_LV; }
        }

        public int effect1
        {
            get { return _skillLevelGDS.EFFECT_1; }
        }

        public float effect1Value
        {
            get { return _skillLevelGDS.EFFECT_1_VALUE; }
        }

        public SkillGDS SkillGDS
        {
            get { return _skillGDS; }
        }

        public string getIcoPath()
        {
            // The icon path is keyed by the row's ID and looked up through SkillProxy.
            return SkillProxy.Instance.getIcoPath(_skillGDS.ID);
        }

    }
}
