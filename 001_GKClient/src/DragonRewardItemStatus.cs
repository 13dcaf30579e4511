/// <summary>
/// State of one dragon gift reward (reward_status).
/// </summary>
public enum DragonRewardItemStatus
{
    WAIT = 0,
    PENDING = 1,
    CLAIMED = 2,
    EXPIRED = 3,
    CANT = 4,
}
