/// <summary>
/// First-time marks kept in the player's states list; PlayerProxy.IsExistFirstAttr looks for the
/// value in it.
/// </summary>
public enum FIRST_ATTR
{
    JOIN_ALLIANCE = 1,
    OPEN_ALLIANCE = 2,
}
