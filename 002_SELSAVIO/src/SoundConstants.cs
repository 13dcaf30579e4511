/// <summary>
/// String identifiers for background music and sound effects, grouped by the section comments, with
/// SoundChannel holding channel identifiers. The classes contain constants only, so nothing here
/// loads or plays audio.
/// </summary>
public class SoundConstants
{
    // BGM
    public const string LOADING = "mx_loading";
    public const string CITY = "mx_city";
    public const string MAP = "mx_map";

    // 砖块部分
    public const string WOOD = "sfx_wood";
    public const string FOOD = "sfx_food";
    public const string STONE = "sfx_stone";
    public const string ORE = "sfx_ore";
    // 城市建筑物
    public const string CASTLE = "sfx_castle";
    public const string WALLS = "sfx_walls";
    public const string BLACKSMITH = "sfx_blacksmith";
    public const string DRILLGROUNDS = "sfx_drillgrounds";
    public const string WATCHTOWER = "sfx_watchtower";
    public const string HALLOFWAR = "sfx_hallofwar";
    public const string EMBASSY = "sfx_embassy";
    public const string COLLEGE = "sfx_college";
    // 士兵建筑物
    public const string RANGE = "sfx_range";
    public const string BARRACKS = "sfx_barracks";
    public const string STABLES = "sfx_stables";
    public const string CHARIOT = "sfx_chariot";
    public const string MARKET = "sfx_market";
    public const string HOSPITAL = "sfx_hospital";
    public const string DEPOT = "sfx_depot";
    //采集建筑物
    public const string FARM = "sfx_farm";
    public const string LOGGINGCAMP = "sfx_loggingcamp";
    public const string QUARRY = "sfx_quarry";
    public const string MINE = "sfx_mine";

    //map
    public const string MARCH = "sfx_march";
    public const string FIGHTING = "sfx_fighting";

    //点击tile
    public const string SELECT_TILE = "sfx_tile";
    public const string SELECT_MONSTER = "sfx_monster";
    public const string TAP = "sfx_tap";
    public const string SWITCH = "sfx_switch";
    public const string SELECT_TROOP = "sfx_selecttroop";
    /// <summary>
    /// These three values carry no "sfx_" prefix, unlike the effect constants around them.
    /// </summary>
    public const string BUILDING_LEVELUP = "building_levelup";
    public const string TELEPORT = "teleport";
    public const string TOASTER = "toaster";
    public const string WHEELGAME_SPIN = "sfx_spin";
    public const string WHEELGAME_JACKPOT = "sfx_jackpot";

}


/// <summary>
/// Its SWITCH is "switch", a different string from SoundConstants.SWITCH, which is "sfx_switch".
/// </summary>
public class SoundChannel
{
    // BGM
    public const string BGM = "bgm";
    public const string SWITCH = "switch";
}
