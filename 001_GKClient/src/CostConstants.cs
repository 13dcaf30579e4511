/// <summary>
/// Cost keys of buildings, research and troops. The four resources and gold carry their
/// ResourceConstants value, since cost arrays name them by resource id; the others are the
/// client's own keys.
/// </summary>
public enum CostConstants
{
    COST_FOOD = (int)ResourceConstants.FOOD,
    COST_WOOD = (int)ResourceConstants.WOOD,
    COST_STONE = (int)ResourceConstants.STONE,
    COST_ORE = (int)ResourceConstants.ORE,
    COST_GOLD = (int)ResourceConstants.GOLD,
    COST_TIME = 10,
    COST_ITEM = 11,
    COST_ITEM_2 = 12,
    COST_TIME_HEAL = 20,
    COST_FOOD_HEAL = 21,
    COST_WOOD_HEAL = 22,
    COST_STONE_HEAL = 23,
    COST_ORE_HEAL = 24,
    COST_ITEM_HEAL = 25,
}
