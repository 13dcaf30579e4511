using UnityEngine;

public enum BuffSubTypeConstants
{
    /// <summary>
    /// Values step by hundreds per group, with related buffs sharing a group, such as 401 and 402.
    /// </summary>
    PEACE_SHIELD = 101,     // 和平盾
    GATHERER = 201,     // 拾取加成
    MARCH_SIZE = 301,     // 行军队列加成
    ATTACK = 401,     // 攻击加成
    DEFENSE = 402,     // 防御加成
    UPKEEP_REDUCTION = 601,     // 部队维护费减免加成
    ANTI_SCOUT = 701,     // 反侦查加成
    FAKE_ARMY = 801,     // 假兵加成
    MONSTER_ATTACK = 901,     // 野怪攻击加成
    HERO_XP = 1001,     // 英雄经验加成
    WOOD = 1101,     // 木头生产加成
    FOOD = 1201,     // 食物生产加成
    STONE = 1301,     // 石头生产加成
    ORE = 1401,     // 铁矿生产加成
    TITLE_INC = 1501,     // 头衔升加成
    TITLE_DEC = 1502,     // 头衔降加成
    SKIN_BUFF = 1601,     // Skin
    DRAGON_BUFF = 1701,     // Dragon
}
