/// <summary>
/// Alliance research lists, as ALLIANCE_TECH_TYPE numbers them.
/// </summary>
public enum ARESEARCHTYPE
{
    PRODUCTION = 1,
    BATTLE = 2,
    OTHER = 3,
}
