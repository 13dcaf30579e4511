/*
 * Sprite names for menu buttons, grouped by the menu that shows them; every member is a string
 * constant. Many constants here share one sprite name, so a value alone does not identify a single
 * action.
 */
using UnityEngine;

public class MenuItemIcoConstants
{

    //common
    public const string DESTORY = "ico_demolish";
    public const string BUILDING_INFO = "ico_building_info";
    public const string CANCEL = "ico_cancel";
    public const string ICO_GOLD = "ico_gold";
    public const string UPGRADE = "ico_upgrade";

    //villiage
    public const string CITY_RSS = "redcicle";
    public const string WATCH = "ico_watchtower";
    public const string TRAIN = "ico_train";
	public const string TRAIN_ADVANCE = "ico_train_advance";
    public const string CITY_TROOP_INFO = "ico_troop_info";
    public const string RESEARCH = "ico_research";
	/// <summary>
	/// Same sprite name as ToasterIconConstants.HOSPITAL.
	/// </summary>
	public const string HEAL = "ico_hospital_arabic";

    //resource
    public const string FOOD_MENU_COLLECT = "ico_menu_food";
    public const string WOOD_MENU_COLLECT = "ico_menu_wood";
    public const string STONE_MENU_COLLECT = "ico_menu_stone";
    public const string ORE_MENU_COLLECT = "ico_menu_ore";
    public const string FOOD_COLLECT = "ico_food";
    public const string WOOD_COLLECT = "ico_wood";
    public const string STONE_COLLECT = "ico_stone";
    public const string ORE_COLLECT = "ico_ore";

    //Marching Menu
    public const string TROOP_INFO          = "ico_troop_info";
    public const string MARCH_SPEED_UP      = "ico_marchspeed";
    public const string RECALL              = "ico_recall";

    //world map bookmark menu
    public const string BOOKMARK            = "ico_bookmark";
    public const string BOOKMARK_FAV        = "ico_bookmark_fav";
    public const string BOOKMARK_FRI        = "ico_bookmark_fri";
    public const string BOOKMARK_ENE        = "ico_bookmark_ene";

    //Chest menu
    public const string TILE_DETAILS        = "ico_tile_details";
    public const string TROOP_BACK          = "ico_troopback";

    //General items (used in world map)
    public const string USER_INFO           = "ico_lord_info";

    //World map menu
    public const string SPY                 = "ico_scout";
    /// <summary>
    /// SPY uses "ico_scout", the same name as ToasterIconConstants.SCOUT; TRAIN and RESEARCH
    /// likewise equal their toaster counterparts.
    /// </summary>
    public const string ATTACK              = "ico_attack";
    public const string TELEPORT            = "ico_relocatecity";
    public const string OCCUPY              = "ico_occpy";
    public const string ENTER_CITY          = "ico_goto_city2";
    public const string DEFENSE             = "ico_defense";
    public const string TRAP                = "ico_trap_collect";
    public const string DURABILITY          = "ico_durability";
    public const string ONFIRE              = "ico_onfire";

    public const string MAIL_TO 			= "ico_mail";

    //marched menu

    public const string MARKET 				= "ico_resourcehelp";
    public const string HELP 				= "redcicle";
    public const string REINFORCE 			= "ico_reinforce";
    public const string RESOURCE_HELP 		= "ico_resourcehelp";
    public const string VIEW_REINFORCE 		= "ico_reinforce";
    /// <summary>
    /// RALLY and DECLARE_WAR share "ico_declare_war".
    /// </summary>
    public const string RALLY 				= "ico_declare_war";
    public const string DECLARE_WAR 		= "ico_declare_war";

    //marching time speed up

	public const string SPEED_UP 				= "ico_speedup";
	/// <summary>
	/// Per-state march icons; MARCH_MARCHING drops the march_ part and is "ico_marching".
	/// </summary>
	public const string MARCH_GATHERING 		= "ico_march_gathering";
	public const string MARCH_RALLYSIDE 		= "ico_march_rallyside";
	public const string MARCH_REINFORCE		 	= "ico_march_reinforce";
	public const string MARCH_RESIDE 			= "ico_march_reside";
	public const string MARCH_MARCHING 			= "ico_marching";
    public const string MOVE_WORLD  = "redcicle";
    public const string MAP_EXPLORE = "ico_mapexploer";
    public const string MAP_TOWER = "ico_maptower";

    

    //forge
    public const string CRAFT = "ico_forge";

    /// <summary>
    /// SMITH
    /// </summary>
    public const string STORAGE_BOX = "ico_storagebox";

	public const string SCAN_MAPTOWER = "ico_scan_maptower";

    /// <summary>
    /// Throne Setting
    /// </summary>
    public const string THRONE_DETAILS = "ico_throne_info";
    public const string THRONE_TITLES = "ico_throne_tile";
    public const string THRONE_FLAG = "ico_throne_selectflag";

    public const string SEVEN_DAYS = "ico_sevendays";

    public const string MONTH_CARD = "ico_monthcard";

    public const string REQUEST_GIFT = "ico_request_gift";

    //alliance city
    public const string PLACE_ALLIANCE_CITY = "ico_placecity";
    public const string REPAIR_ALLIANCE_CITY = "ico_repaircity";
    public const string RESIDE_ALLIANCE_CITY = "ico_residecity";
    public const string BUILD_ALLIANCE_CITY = "ico_buildcity";
    public const string ALLIANCE_CITY_DEFENSE = "ico_alliancecity_defense";

    //allianceBuilding
    public const string ALLIANCE_BUILDING_INFO = "ico_allianceinfo";

    //castle skin
	public const string CASTLE_REWARDS = "ico_castle_rewards";
	//rune
	public const string RUNE_BOX = "ico_rune_box";
	public const string RUNE_SPELL = "ico_rune_spell";

	/// <summary>
	/// Points at the "ico_buff" sprite rather than a castle-specific name.
	/// </summary>
	public const string CASTLE_SKIN = "ico_buff";



}
