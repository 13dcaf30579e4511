/// <summary>
/// Whether a dragon's travel reward waits to be claimed (travel_reward_status).
/// </summary>
public enum DragonTravalRewardStatus
{
    NONE = 0,
    PENDING = 1,
}
