/*
 * Wraps one skill of one dragon for display. The row passed in fixes the skill ID, and the
 * dragon's type selects the skill rows cached in skillGDSList. The dragon's level and skill array
 * give the lock state and the current star. Star is read from the dragon on each access, so it
 * follows a reseed, while LockLevel and NeedSkillStoneID are computed once and cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragonSkillVO
{
    public DragonSkillGDS gds;
    private DragonVO dragon;
    private int dragonType = -1;
    private int _lockLevel = -1;//存储猜龙技能等级限制
    public string unlockDesc;
    private int _needItemID = -1;
    private List<DragonSkillGDS> _skillGDSList;

    public DragonSkillVO(DragonVO dragon, DragonSkillGDS gds)
    {
        _skillGDSList = null;
        _lockLevel = -1;
        _needItemID = -1;

        dragonType = dragon.DragonType;
        this.dragon = dragon;
        this.gds = gds;
    }

    public List<DragonSkillGDS> skillGDSList
    {
        get
        {
            if (_skillGDSList == null)
            {
                _skillGDSList = GDSManager.Instance.dragonSkillGDS.FindAll(s =>
                {
                    return s.DRAGON_TYPE == dragonType;
                });

            }
            return _skillGDSList;
        }
    }

    public int LockLevel
    {
        get
        {
            //得到当前技能的等级限制
            if (_lockLevel == -1) {
                // Finds the dragon level row whose LEVEL_UNLOCK_SKILL equals this row's ID, not
                // its skill ID, and caches that row's level. A matching row must exist for the
                // type.
                _lockLevel = dragon.dragonGDSList.Find(d => {
                    return d.LEVEL_UNLOCK_SKILL == gds.ID;
                }).DRAGON_LEVEL;
            }
            return _lockLevel;
        }
    }


    public bool IsLock
    {
        get
        {
            return LockLevel > dragon.level;
        }
    }

    public bool IsUnLocking
    {
        get
        {
            return LockLevel == dragon.level;
        }
    }


    public string name
    {
        get
        {
            return SELSAVIO.I18N.I18n.T("dragonskill." + gds.DRAGON_SKILL_ID + ".name");
        }
    }

    public string desc
    {
        get
        {
            return SELSAVIO.I18N.I18n.T("dragonskill." + gds.DRAGON_SKILL_ID + ".desc");
        }
    }

    /// <summary>
    /// Each parsed effect row starts with a property ID, which is turned into a display name.
    /// </summary>
    public string[] effectName
    {
        get
        {
            int[][] skillEffect;
            gds.ParseSkillEffect(out skillEffect);
            string []names = new string[skillEffect.Length];
            for (int i = 0; i< skillEffect.Length; i++)
            {
                names[i] = Utils.getPropertyName(skillEffect[i][0]);
            }   
            return names;
        }
    }

    /// <summary>
    /// Looks up the row for this skill at the given star, so only stars that have a config row can
    /// be passed.
    /// </summary>
    public int[][] effects(int star)
    {
        var skillGDS = skillGDSList.Find(s =>
        {
            return s.DRAGON_SKILL_ID == gds.DRAGON_SKILL_ID && s.DRAGON_SKILL_STAR == star;
        });
        int[][] effects;
        skillGDS.ParseSkillEffect(out effects);
        return effects;
    }

    public Dictionary<int, float> buffDic {
        get {
            return DragonProxy.Instance.buffDic(skillGDSList, gds.DRAGON_SKILL_ID, Star);
        }
    }

    public string GetReqDesc()
    {
        return string.Format(SELSAVIO.I18N.I18n.T("common.level.value"), LockLevel);
    }

    //进阶需要技能石的数量
    public int NeedSkillStoneCount
    {
        get
        {
            // Reads the row for the next star and returns the count of its first cost entry. At
            // the top star there is no such row, so this should only be read while HasMaxStar is
            // false.
            DragonSkillGDS skill = skillGDSList.Find(s =>
            {
                return s.DRAGON_SKILL_ID == gds.DRAGON_SKILL_ID && s.DRAGON_SKILL_STAR == Star + 1; //下一等级
            });
            int[][] needItems;
            skill.ParseNeedSkillStone(out needItems);
            return needItems[0][1];
        }
    }

    public int NeedSkillStoneID
    {
        get
        {
            // The stone type is taken from the first row of the skill at any star and cached, so
            // one item ID serves every star.
            if (_needItemID == -1)
            {
                DragonSkillGDS skill = skillGDSList.Find(s =>
                {
                    return s.DRAGON_SKILL_ID == gds.DRAGON_SKILL_ID;
                });
                int[][] needItems;
                skill.ParseNeedSkillStone(out needItems);
                _needItemID = needItems[0][0];
            }
            return _needItemID;
        }
    }

    public int Star
    {
        get
        {
            // dragon.skill holds [skill ID, star] pairs; a skill that is not in it has star 0.
            int[][] dragonSkills = dragon.skill;
            int star = 0;
            foreach (int[] arr in dragonSkills)
            {
                if (arr[0] == gds.DRAGON_SKILL_ID)
                {
                    star = arr[1];
                    break;
                }
            }
            return star;
        }
    }

    public bool HasMaxStar
    {
        get
        {
            // With N rows for this skill, the top star is N-1; for example, 5 rows make star 4 the
            // maximum.
            int max = skillGDSList.FindAll(s =>
            {
                return s.DRAGON_SKILL_ID == gds.DRAGON_SKILL_ID;
            }).Count ;
            return Star >= max-1;
        }
    }
}
