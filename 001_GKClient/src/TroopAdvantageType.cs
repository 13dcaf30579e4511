/// <summary>
/// The three advantage lists of a troop (UnitsGDS ADVANTAGE_TYPE_1, ADV_SECONDTYPE_2 and
/// ADV_SECONDTYPE_3).
/// </summary>
public enum TroopAdvantageType
{
    FIRST = 1,
    SECOND = 2,
    THIRD = 3,
}
