/// <summary>
/// Reward kinds of quests: the codes of the {type, amount} entries that ChromeMediator builds
/// (1 food, 2 wood, 3 stone, 4 ore, 5 silver, 6 gold, 7 clan, 8 item). EXP is the fallback.
/// </summary>
public enum TaskRewardType
{
    EXP = 0,
    FOOD = 1,
    WOOD = 2,
    STONE = 3,
    ORE = 4,
    SILVER = 5,
    GOLD = 6,
    CLAN = 7,
    ITEM = 8,
    ALLIANCE_GIFT = 9,
    LOYALTY = 10,
    FUND = 11,
}
