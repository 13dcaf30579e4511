/// <summary>
/// Kinds of player buffs: CITY buffs act on the city.
/// </summary>
public enum BuffTypeConstants
{
    CITY = 1,
}
