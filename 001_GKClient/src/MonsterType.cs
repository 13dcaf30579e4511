/// <summary>
/// Monster kinds (MonsterGDS.TYPE), as MonsterConstants numbers them.
/// </summary>
public enum MonsterType
{
    FOG_TOWER = 2,
    MERCHANT = 3,
    MERCHANT_STATION = 4,
}
