/*
 * Tracks the player's learned skills, split into a normal set and a monster set that each map a
 * skill id string to its level, and keeps the summed levels of each set. All seeding goes through
 * SeedPlayerSkill, which adds or removes the matching property effect in PropertyProxy whenever a
 * level changes. The bulk methods then recompute the totals and send player_skill_change. Static
 * skill data from GDSManager is wrapped as one SkillVO per id and level, which serves lookups of
 * description, max level, prerequisites and icons.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.Net;
using GKServer;
using GKView;
using UnityEngine;
using System;
using SELSAVIO.I18N;

public class SkillProxy : SELSAVIO.MVC.Proxy
{
    public const string NAME = "SkillProxy";
    public const Int32 SKILLTYPE_NORMAL = 1;
    public const Int32 SKILLTYPE_MONSTER = 2;

    /// <summary>
    /// Sum of all levels in each set, recomputed after every bulk seed or reset.
    /// </summary>
    public int normalSkillPoints = 0;
    public int monsterSkillPoints = 0;

    /// <summary>
    /// Maps skill id to level to SkillVO. It is created on first access and filled by
    /// SeedGdsSkills.
    /// </summary>
    private Dictionary<string, Dictionary<Int32, SkillVO>> _gdsSkills
    {
        get
        {
            if (__gdsSkills == null)
            {
                __gdsSkills = new Dictionary<String, Dictionary<Int32, SkillVO>>();
            }
            return __gdsSkills;
        }
    }
    private Dictionary<string, Dictionary<Int32, SkillVO>> __gdsSkills;

    private Dictionary<string, Int32> _playerNormalSkills
    {
        get
        {
            if (__playerNormalSkills == null)
            {
                __playerNormalSkills = new Dictionary<String, Int32>();
            }
            return __playerNormalSkills;
        }
    }
    private Dictionary<string, Int32> __playerNormalSkills;

    private Dictionary<string, Int32> _playerMonsterSkills
    {
        get
        {
            if (__playerMonsterSkills == null)
            {
                __playerMonsterSkills = new Dictionary<String, Int32>();
            }
            return __playerMonsterSkills;
        }
    }
    private Dictionary<string, Int32> __playerMonsterSkills;

    public SkillProxy()
        : base(NAME, null)
    {
    }

    public override void OnRegister()
    {

    }

    public override void OnRemove()
    {

    }

    public static SkillProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as SkillProxy;
        }
    }

    /// <summary>
    /// Merges rather than replaces: ids absent from skills keep their level. Only a null or empty
    /// argument clears both sets, and that clear removes no property effects.
    /// </summary>
    public void SeedPlayerSkills(Dictionary<string, Int32> skills)
    {
        if (skills == null || skills.Count == 0)
        {
            _playerNormalSkills.Clear();
            _playerMonsterSkills.Clear();
        }
        else
        {
            foreach (KeyValuePair<string, int> skill in skills)
            {
                SeedPlayerSkill(skill.Key, skill.Value);
            }
        }

        normalSkillPoints = 0;
        monsterSkillPoints = 0;
        foreach (Int32 lv in _playerNormalSkills.Values)
        {
            normalSkillPoints += lv;
        }
        foreach(Int32 lv in _playerMonsterSkills.Values)
        {
            monsterSkillPoints += lv;
        }

        SendNotification(new DefaultNotication("player_skill_change"));
    }

    /// <summary>
    /// The set is chosen by the skill's TYPE, and ids missing from skillGDS count as normal. A
    /// level of 0 means not learned and removes the entry.
    /// </summary>
    public void SeedPlayerSkill(string id, Int32 level)
    {
        Int32 type = getSkillType(id);
        Dictionary<string, Int32> myskills = null;
        if (type == SKILLTYPE_NORMAL)
        {
            myskills = _playerNormalSkills;
        }
        else if (type == SKILLTYPE_MONSTER)
        {
            myskills = _playerMonsterSkills;
        }

        Int32 oldLevel = 0;
        if (myskills.ContainsKey(id))
        {
            oldLevel = myskills[id];
            if (level == 0)
            {
                myskills.Remove(id);
            }
            else
            {
                myskills[id] = level;
            }
        }
        else
        {
            if (level != 0)
            {
                oldLevel = 0;
                myskills.Add(id, level);
            }
        }

        // Effects follow level changes only. Raising a skill from 3 to 5 calls addUpdateEffect
        // with 5. Setting it to 0 calls removeEffect with the old level 3. An unchanged level, or
        // 0 for an unknown id, calls neither. The id must parse as an integer for these calls.
        if (oldLevel != level)
        {
            if (level != 0)
            {
                PropertyProxy.Instance.addUpdateEffect(System.Convert.ToInt32(id), level, PropertySourceConstants.SKILL);
            }
            else
            {
                if (oldLevel != 0)
                {
                    PropertyProxy.Instance.removeEffect(System.Convert.ToInt32(id), oldLevel, PropertySourceConstants.SKILL);
                }
            }
        }
    }

    /// <summary>
    /// Makes both sets match skills exactly, and skills must not be null. With current {a:2, b:1}
    /// and skills {a:3, c:1}, a is updated to 3 and b is collected and removed. The final loop then
    /// adds c and finds a unchanged, so the totals come to 4.
    /// </summary>
    public void ResetPlayerSkills(Dictionary<string, int> skills)
    {
        // Removals are gathered and applied after both loops, because SeedPlayerSkill would remove
        // entries from a dictionary while it is being enumerated. A changed level is written back
        // during the loop, so each loop walks a copy of its dictionary.
        List<string> removelist = new List<string>();

        foreach (KeyValuePair<string, int> myskill in new List<KeyValuePair<string, int>>(_playerNormalSkills))
        {
            if (skills.ContainsKey(myskill.Key))
            {
                Int32 newlevel = skills[myskill.Key];
                if (newlevel != myskill.Value)
                {
                    SeedPlayerSkill(myskill.Key, newlevel);
                }
            }
            else
            {
                removelist.Add(myskill.Key);
            }
        }

        foreach (KeyValuePair<string, int> myskill in new List<KeyValuePair<string, int>>(_playerMonsterSkills))
        {
            if (skills.ContainsKey(myskill.Key))
            {
                Int32 newlevel = skills[myskill.Key];
                if (newlevel != myskill.Value)
                {
                    SeedPlayerSkill(myskill.Key, newlevel);
                }
            }
            else
            {
                removelist.Add(myskill.Key);
            }
        }

        foreach (string removeId in removelist)
        {
            SeedPlayerSkill(removeId, 0);
        }

        // Ids already updated above change nothing here, because their level now equals the new
        // one. In effect this loop only adds ids that are new to both sets.
        foreach (KeyValuePair<string, int> skill in skills)
        {
            SeedPlayerSkill(skill.Key, skill.Value);
        }

        normalSkillPoints = 0;
        monsterSkillPoints = 0;
        foreach (Int32 lv in _playerNormalSkills.Values)
        {
            normalSkillPoints += lv;
        }
        foreach(Int32 lv in _playerMonsterSkills.Values)
        {
            monsterSkillPoints += lv;
        }

        SendNotification(new DefaultNotication("player_skill_change"));
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<string, Int32> getPlayerNormalSkills()
    {
        return _playerNormalSkills;
    }

    public bool isPlayerNormalSkill(string id)
    { 
        return _playerNormalSkills.ContainsKey(id);
    }

    public Int32 getPlayerNormalSkillLevel(string id)
    { 
        if(_playerNormalSkills.ContainsKey(id))
        {
            return _playerNormalSkills[id];
        }

        return 0;
    }

    public Dictionary<string, Int32> getPlayerMonsterSkills()
    {
        return _playerMonsterSkills;
    }

    public bool isPlayerMonsterSkill(string id)
    {
        return _playerMonsterSkills.ContainsKey(id);
    }

    public Int32 getPlayerMonsterSkillLevel(string id)
    {
        if (_playerMonsterSkills.ContainsKey(id))
        {
            return _playerMonsterSkills[id];
        }

        return 0;
    }

    /// <summary>
    /// Returns 0 for a skill the player has not learned.
    /// </summary>
    public Int32 getPlayerSkillLevel(string id)
    {
        Int32 type = getSkillType(id);
        if (type == SKILLTYPE_NORMAL)
        {
            return SkillProxy.Instance.getPlayerNormalSkillLevel(id);
        }
        else if (type == SKILLTYPE_MONSTER)
        {
            return SkillProxy.Instance.getPlayerMonsterSkillLevel(id);
        }

        return 0;
    }

    /// <summary>
    /// Must run only once per instance, because Add throws on a skill id that is already present.
    /// skillsByLevel is built fresh for each id.
    /// </summary>
    public void SeedGdsSkills()
    {
        var skillLevelGds = GDSManager.Instance.skillLevelGDS;
        Dictionary<Int32, SkillVO> skillsByLevel = null;
        foreach (KeyValuePair<string, Dictionary<int, SkillLevelGDS>> skillitem in skillLevelGds)
        {
            skillsByLevel = new Dictionary<int, SkillVO>();
            foreach (KeyValuePair<int, SkillLevelGDS> skilllevelitem in skillitem.Value)
            {
                SkillVO skillvo =  new SkillVO(skillitem.Key, skilllevelitem.Key);
                skillsByLevel.Add(skilllevelitem.Key, skillvo);
            }

			_gdsSkills.Add(skillitem.Key, skillsByLevel);
        }
    }

    public Dictionary<string, Dictionary<Int32, SkillVO>> getAllSkillGds()
    {
        return _gdsSkills;
    }

    /// <summary>
    /// Level 0 is read as level 1, so an unlearned skill shows its first level's data. Returns null
    /// for an unknown id; a level missing for a known id makes the indexer throw.
    /// </summary>
    public SkillVO getSkillVO(string id, Int32 level)
    {
        if (level == 0)
        {
            level = 1;
        }

        if(_gdsSkills.ContainsKey(id))
        {
            return _gdsSkills[id][level];
        }

        return null;
    }

    /// <summary>
    /// Only an unlearned skill (level 0) can be locked; a learned one always returns false. The
    /// skill is locked when either level-1 prerequisite is set, needs a level above 0, and the
    /// player's level in that numeric id is lower.
    /// </summary>
    public bool isSkillLock(string id, Int32 level)
    {
        bool isLock = false;
        if (level == 0)
        {
            SkillVO skillVO = SkillProxy.Instance.getSkillVO(id, level + 1);
            if (skillVO.reqSkill1 != 0)
            {
                int targetlevel = skillVO.reqSkill1Lv;
                if (targetlevel > 0)
                {
                    int mylevel = SkillProxy.Instance.getPlayerSkillLevel(skillVO.reqSkill1.ToString());
                    if (mylevel < targetlevel)
                    {
                        isLock = true;
                    }
                }
            }
                
            if (skillVO.reqSkill2 != 0)
            {
                int targetlevel = skillVO.reqSkill2Lv;
                if (targetlevel > 0)
                {
                    int mylevel = SkillProxy.Instance.getPlayerSkillLevel(skillVO.reqSkill2.ToString());
                    if (mylevel < targetlevel)
                    {
                        isLock = true;
                    }
                }
            }
        }

        return isLock;
    }

    /// <summary>
    /// Unknown ids default to SKILLTYPE_NORMAL.
    /// </summary>
    public Int32 getSkillType(string id)
    {
        if (GDSManager.Instance.skillGDS.ContainsKey(id))
        {
            return GDSManager.Instance.skillGDS[id].TYPE;
        }
        return SKILLTYPE_NORMAL;
    }

    /// <summary>
    /// Description and max level both come from the level 1 entry; unknown ids give "None" and 0.
    /// </summary>
    public string getSkillDesc(string id)
    {
        if (_gdsSkills.ContainsKey(id))
        {
            return _gdsSkills[id][1].desc;
        }
        return "None";
    }

    public Int32 getSkillMaxLevel(string id)
    {
        if (_gdsSkills.ContainsKey(id))
        {
            return _gdsSkills[id][1].maxLevel;
        }
        return 0;
    }

    /// <summary>
    /// Falls back to the default icon when Resources.Load finds no texture at the skill's path. A
    /// null skill gives null.
    /// </summary>
    public Texture2D loadIcoTexture(SkillVO skill)
    {
        if (skill == null)
        {
            return null;
        }
        
        Texture2D tex = loadTexture2D(skill.getIcoPath());
        if (tex == null)
        {
            tex = loadTexture2D(this.getDefaultIcoPath);
        }
        return tex;
    }

    public Texture2D loadIcoTexture(Int32 id)
    {
        Texture2D tex = loadTexture2D(this.getIcoPath(id));
        if (tex == null)
        {
            tex = loadTexture2D(this.getDefaultIcoPath);
        }
        return tex;
    }

    private Texture2D loadTexture2D(string path)
    {
        return Resources.Load<Texture2D>(path);
    }

    public string getIcoName(Int32 id)
    {
        return string.Format("skill_ico_{0}", getIcoID(id));
    }
    public string getIcoPath(Int32 id)
    {
        return string.Format("Textures/skill/ico/skill_ico_{0}", getIcoID(id));
    }
    /// <summary>
    /// An upgraded skill takes the icon of another entry in its family. For a name like a.b.III,
    /// grade 3 leads to the prefix a.b (the text before the last dot), and the ID of the first
    /// skillGDS entry whose NAME starts with a.b is used. Names containing .advance drop that part
    /// instead. Grade 0 or 1, or an id missing from skillGDS, returns id unchanged.
    /// </summary>
    public Int32 getIcoID(Int32 id)
    {
        var idStr = id.ToString();
        var dic = GDSManager.Instance.skillGDS;
        if (dic.ContainsKey(idStr))
        {
            var gds = dic[idStr];
            var name = gds.NAME;
            var grade = getGrade(name);
            if (grade > 1)
            {
                var preName = null == name ? null
                : name.Contains(".advance") ? name.Replace(".advance", string.Empty)
                : name.Substring(0, name.LastIndexOf('.'));

                if (preName != null)
                {
                    // The first match depends on the dictionary's enumeration order, and the
                    // prefix test also accepts longer names that merely begin with it.
                    foreach (var item in dic)
                    {
                        if (item.Value.NAME.StartsWith(preName))
                        {
                            return item.Value.ID;
                        }
                    }
                }
            }
        }
        return id;
    }
    public string getDefaultIcoPath { get { return "Textures/skill/ico/skill_ico_1001"; } }
    /// <summary>
    /// Reads the Roman-numeral suffix case-insensitively: a.b.IV gives 4 and a.b.VI gives 6. A name
    /// containing .ADVANCE gives 2 unless it ends in .III to .VI. No recognised suffix gives 0.
    /// Because each test includes the dot, the suffixes cannot match each other.
    /// </summary>
    public static int getGrade(string name)
    {
        int idx = 0;
        var tname = name.ToUpper();
        if (tname.EndsWith(".VI"))
        {
            idx = 6;
        }
        else if (tname.EndsWith(".V"))
        {
            idx = 5;
        }
        else if (tname.EndsWith(".IV"))
        {
            idx = 4;
        }
        else if (tname.EndsWith(".III"))
        {
            idx = 3;
        }
        else if (tname.EndsWith(".II") || tname.Contains(".ADVANCE"))
        {
            idx = 2;
        }
        else if (tname.EndsWith(".I"))
        {
            idx = 1;
        }

        return idx;
    }
}
