/// <summary>
/// First element of a reward or cost array [type, id, count]: an item, a resource (id is a
/// ResourceConstants value), an alliance or player reward, or a piece of equipment.
/// </summary>
public enum RewardTypeConstants
{
    ITEM = 1,
    RESOURCE = 2,
    ALLIANCE = 3,
    PLAYER = 4,
    EQUIP = 6,
}
