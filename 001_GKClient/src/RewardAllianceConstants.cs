/// <summary>
/// Alliance rewards of alliance quests (second element of an ALLIANCE reward).
/// </summary>
public enum RewardAllianceConstants
{
    GIFT = 1,
    FUND = 2,
}
