/// <summary>
/// First element of a reward or cost array [type, id, count]: a resource (id is a
/// ResourceConstants value), an item, or an alliance or player reward.
/// </summary>
public enum RewardTypeConstants
{
    RESOURCE = 1,
    ITEM = 2,
    ALLIANCE = 3,
    PLAYER = 4,
}
