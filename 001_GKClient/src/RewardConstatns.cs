/// <summary>
/// Rewards of finishing a building level or training a troop: experience and power.
/// </summary>
public enum RewardConstatns
{
    REWARD_XP = 1,
    REWARD_POWER = 2,
}
