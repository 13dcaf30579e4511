/// <summary>
/// Steps of the start-up, in the order they are reached; each one set adds an equal share of the
/// loading bar's first 60 percent.
/// </summary>
public enum LoadingStep
{
    INIT_SOUND,
    CONNECT_LINESERVER,
    VERIFY_LINESERVER,
    CONNECT_GAMESERVER,
    VERIFY_GAMESERVER,
    VERIFY_PLAYER,
    START_GAME_SERVER,
    INIT_PLAYER_INFO,
    INIT_ALLIANCE_INFO,
    INIT_CITY_INFO,
    INIT_TROOPS_INFO,
    INIT_BUILDING_INFO,
    LOADING_OK,
}
