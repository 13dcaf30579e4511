/// <summary>
/// Player rewards of alliance quests (second element of a PLAYER reward).
/// </summary>
public enum RewardPlayerConstants
{
    EXP = 1,
    LOYALTY = 2,
}
