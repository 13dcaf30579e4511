/*
 * Keys for effect lookups: two struct comparers compare PropertyConstants and
 * PropertySourceConstants values with == and hash each value to its underlying integer, and either
 * can be passed as the IEqualityComparer of a dictionary or set keyed by those enums. The
 * PropertyConstants enum numbers effect types in blocks of one hundred per category.
 */
using System.Collections.Generic;

/// <summary>
/// Property constants.
/// </summary>
internal struct PropertyConstantsComparer : IEqualityComparer <PropertyConstants>
{
	public bool Equals(PropertyConstants x, PropertyConstants y) {
		return x == y;
	}

	public int GetHashCode(PropertyConstants obj) {
		return (int) obj;
	}
}

/// <summary>
/// Mirrors the comparer above for PropertySourceConstants, with the same value-as-hash rule.
/// </summary>
internal struct PropertySourceConstantsComparer : IEqualityComparer <PropertySourceConstants>
{
	public bool Equals(PropertySourceConstants x, PropertySourceConstants y) {
		return x == y;
	}

	public int GetHashCode(PropertySourceConstants obj) {
		return (int) obj;
	}
}

/// <summary>
/// Effect types of buildings, research, skills, buffs, equipment, titles, runes and dragons. A raw
/// effect code in the game data is the type followed by one digit (even: a percentage, odd: a flat
/// value), so every type is above 99999; PropertyProxy.getEffectID divides the code by ten.
/// </summary>
public enum PropertyConstants
{
    /// <summary>
    /// NONE is 0, the value of any PropertyConstants field or array slot left unset.
    /// </summary>
    NONE = 0,
    // troops
    TROOP_ATTACK = 100101,
    TROOP_DEFENSE = 100102,
    /// <summary>
    /// By the divide-by-ten rule, raw codes 1001030 and 1001031 both become 100103, TROOP_HP; only
    /// the dropped last digit tells percentage from flat value.
    /// </summary>
    TROOP_HP = 100103,
    TROOP_LOAD = 100104,
    TROOP_MARCH_SPEED = 100105,
    TROOP_UPKEEP = 100106,
    MARCH_CAPACITY = 100107,
    MARCH_SLOTS = 100108,
    REINFORCE_TOTAL = 100109,
    CITY_DEFENSE = 100110,
    HOSPITAL_VOLUME = 100111,
    TRAP_CAPACITY = 100112,
    TRAP_BUILD_NUMBER = 100113,
    TRAP_BUILD_SPEED = 100114,
    // training
    TRAINING_SPEED = 100201,
    INFANTRY_TRAINING_SPEED = 100202,
    ARCHER_TRAINING_SPEED = 100203,
    CAVALRY_TRAINING_SPEED = 100204,
    VEHICLE_TRAINING_SPEED = 100205,
    TRAINING_VOLUME = 100206,
    INFANTRY_TRAINING_VOLUME = 100207,
    ARCHER_TRAINING_VOLUME = 100208,
    CAVALRY_TRAINING_VOLUME = 100209,
    VEHICLE_TRAINING_VOLUME = 100210,
    // speeds
    BUILDING_SPEED = 100301,
    BUILDING_FREESPEED = 100302,
    RESEARCH_SPEED = 100303,
    FORGING_SPEED = 100304,
    HEALING_SPEED = 100305,
    // resources
    RESOURCE_INCOME = 100401,
    FOOD_INCOME = 100402,
    WOOD_INCOME = 100403,
    STONE_INCOME = 100404,
    ORE_INCOME = 100405,
    RESOURCE_CAPACITY = 100406,
    FOOD_CAPACITY = 100407,
    WOOD_CAPACITY = 100408,
    STONE_CAPACITY = 100409,
    ORE_CAPACITY = 100410,
    RESOURCE_PROTECTION = 100411,
    FOOD_PROTECTION = 100412,
    WOOD_PROTECTION = 100413,
    STONE_PROTECTION = 100414,
    ORE_PROTECTION = 100415,
    RESOURCE_GETHERING_SPEED = 100416,
    FOOD_GETHERING_SPEED = 100417,
    WOOD_GETHERING_SPEED = 100418,
    STONE_GETHERING_SPEED = 100419,
    ORE_GETHERING_SPEED = 100420,
    GOLD_GETHERING_SPEED = 100421,
    SILVER_WISH_INCOME = 100422,
    TRADE_TAX_RATE = 100423,
    TRADE_TOTAL = 100424,
    // hero
    HERO_MARCH_SPEED = 100501,
    HERO_MAX_STAMINA = 100502,
    HERO_STAMINA_COST = 100503,
    HERO_STAMINA_RECOVERY = 100504,
    HERO_ACTION_RECOVERY = 100505,
    HERO_ATTACK_STREAK = 100506,
    EXPLORE_DURATION = 100507,
    // alliance
    ALLIANCE_HELP_COUNT = 100601,
    ALLIANCE_HELP_TIME = 100602,
    ALLIANCE_MEMBER_COUNT = 100603,
    ALLIANCE_RALLY_COUNT = 100604,
    ALLIANCE_RALLY_SPEED = 100605,
    ALLIANCE_REINFORCE_SPEED = 100606,
    ALLIANCE_RESOURCE_HELP_SPEED = 100607,
    ALLIANCE_GIFT_OPENALL = 100608,
    // map
    FULL_MAP_VIEW = 100701,
    FOG_CITY_VIEWRANGE = 100702,
    FOG_TOWER_NUMBER = 100703,
    FOG_TOWER_HP = 100704,
    FOG_TOWER_LIFE = 100705,
    FOG_TOWER_VIEWRANGE = 100706,
    // equipment
    EQUIP_PROPERTY = 100801,
    WEAPONS_PROPERTY = 100802,
    HELMETS_PROPERTY = 100803,
    ARMOR_PROPERTY = 100804,
    LEGARMOR_PROPERTY = 100805,
    FOOTARMOR_PROPERTY = 100806,
    ACCESSORIES_PROPERTY = 100807,
    FORGE_HIGH_QUALITY = 100808,
    MATERIALS_PROCESS_ALL = 100809,
    GEM_FUSE_SUCCESS = 100810,
    TITLE_BONUS = 100811,
    // dragons
    RED_DRAGON_FREE_FEED = 100901,
    BLUE_DRAGON_FREE_FEED = 100902,
    GREEN_DRAGON_FREE_FEED = 100903,
    PURPLE_DRAGON_FREE_FEED = 100904,
    BLACK_DRAGON_FREE_FEED = 100905,
}
