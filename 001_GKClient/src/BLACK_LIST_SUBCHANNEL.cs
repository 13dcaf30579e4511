/// <summary>
/// Alliance block-list scopes: NONE at zero, one player 1, all 2.
/// </summary>
public enum BLACK_LIST_SUBCHANNEL
{
    NONE                    = 0,
    ALLIANCE_PLAYER    = 1,
    ALLIANCE_ALL      = 2,

}
