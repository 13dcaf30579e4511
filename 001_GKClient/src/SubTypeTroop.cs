/// <summary>
/// Troop kinds of quest targets.
/// </summary>
public enum SubTypeTroop
{
    INFANTRY = 1,
    RANGE = 2,
    CAVALRY = 3,
    CATAPULT = 4,
}
