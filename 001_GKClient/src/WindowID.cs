/// <summary>
/// Holds the string key of every dialog. These values are the keys of WindowMapping.windows, so two
/// constants must never share a value: the second Add of that value in the static constructor would
/// throw. Because these are const, their values are copied into any code that uses them when it is
/// compiled, so changing a value only reaches code that is rebuilt. Some identifiers here, such as
/// CIRCLE_MENU, MAP_TOWER_LIST_DIALOG, QUICK_WINDOW or TOP_WINDOW, have no entry in WindowMapping.
/// Looking those up with the indexer throws KeyNotFoundException, so use TryGetValue for them.
/// Matching is case-sensitive: "paymentDialog" and "iapRandomDialog" keep their capitals and only
/// match exactly that spelling.
/// </summary>
public class WindowID{
    //create building dialog
    public const string CREATE_BUILDING = "createBuilding";
    //upgrade building dialog
    public const string UPGRADE_BUILDING = "upgradeBuilding";
    //city main UI circle menu
    public const string CIRCLE_MENU = "circle_menu";
    //building info
    public const string BUILDING_INFO = "buildingInfo";
    //building info details
    public const string BUILDING_INFO_DETAILS = "buildinginfodetails";
    //train troop dialog
    public const string TRAIN_TROOPS = "trainTroops";
    //map main dialog
    public const string MAP_DIALOG = "map_dialog";
    //map select a trooplist
    public const string SELECT_TROOPS = "selecttroops";
    //search map dialog
    public const string SEARCH_MAP_DIALOG = "searchmapdialog";
    //map gather info
    public const string MAP_GAHTER_INFO = "mapgatherinfo";
    //map resize info
    public const string MAP_RESIZE_INFO = "mapresizeinfo";
    //store dialog
    public const string STORE_DIALOG = "storedialog";
    //player item dialog
    public const string PLAYER_ITEM_DIALOG = "playeritemdialog";
    //player buff dialog
    public const string PLAYER_BUFF_DIALOG = "playerbuffdialog";
    //player buff sub dialog
    public const string PLAYER_BUFF_SUB_DIALOG = "playerbuffsubdialog";
    //scout view dialog
    public const string SCOUT_VIEW_DIALOG = "scoutviewdialog";
    //water tower details/list
    public const string WATER_TOWER_DIALOG = "water_tower_dialog";
    
    //store navigation dialog
    public const string STORE_NAVIGATION_DIALOG = "storenavigationdialog";
    //player item navigation dialog
    public const string PLAYERITEM_NAVIGATION_DIALOG = "playeritemnavigationdialog";
    //item navigation dialog
    public const string ITEM_NAVIGATION_DIALOG = "itemnavigationdialog";
    //add book mark dialog
    public const string ADD_BOOK_MARK_DIALOG = "add_book_mark_dialog";
    //city troop info view dialog
    public const string CITY_TROOP_INFO_VIEW_DIALOG = "city_troopinfoview_dialog";
    //city trap info view dialog
    public const string CITY_TRAP_INFO_VIEW_DIALOG = "city_trapinfoview_dialog"; 
    //city navigation dialog
    public const string CITY_TROOP_NAVIGATION_DIALOG = "city_troopnavigationdialog";
    //city rss info dialog
    public const string CITYRSS_INFO_DIALOG = "cityrssinfodialog";
    //city rss navigation dialog
    public const string CITYRSS_NAVIGATION_DIALOG = "cityrssnavigationdialog";
    //city alert dialog
    public const string ALERT = "alert";
    //city hospital list view dialog
    public const string HOSPITALLISTVIEW_DIALOG = "hospitallistview_dialog";
    //map resource dialog
    public const string MAP_RESOURCE_INFO = "map_resource_info";
    //map first fte alert dialog
    public const string FTE_MAP_ALERT_DIALOG = "fte_map_alert_dialog";
    //monster fte resource help dialog
    public const string FTE_MONSTER_RES_DIALOG = "fte_monster_res_dialog";
    //playerinfoview dialog
    public const string PLAYER_INFO_VIEW_DIALOG = "playerinfoview_dialog";
    //quickshop dialog
    public const string QUICK_SHOP_DIALOG = "quick_shop_dialog";
    //attack monster dialog
    public const string ATTACKMONSTERVIEW_DIALOG = "attackmonsterview_dialog";
    //buyitem window dialog
    public const string BUYITEM_WINDOW_DIALOG = "buyitem_window_dialog";
    //player changename dialog
    public const string PLAYER_CHANGENAME_DIALOG = "player_changename_dialog";
    //player changeavatar dialog
    public const string PLAYER_CHANGEAVATAR_DIALOG = "player_changeavatar_dialog";
    //getanduse item dialog
    public const string GETANDUSE_ITEM_DIALOG = "getanduse_item_dialog";
    //speedup item dialog
    public const string SPEEDUP_ITEM_DIALOG = "speedup_item_dialog";
    //skilltree development view
    public const string SKILLTREEVIEWDEVELOP_DIALOG = "skilltreeviewdevelop_dialog";
    //skilltree monster view
    public const string SKILLTREEVIEWMONSTER_DIALOG = "skilltreeviewmonster_dialog";
    //skill navigation dialog
    public const string SKILL_NAVIGATION_DIALOG = "skill_navigation_dialog";
    //skill info
    public const string SKILLINFO_WINDOW_DIALOG = "skillinfo_window_dialog";
    //skill reset skill point dialog
    public const string SKILL_RESET_SKILLPOINT_DIALOG = "skill_reset_skillpoint_dialog";
    
    //message dialog
    public const string MESSAGE_DIALOG = "messagedialog";
    //report dialog
    public const string REPORT_DIALOG = "reportdialog";
    //scout dialog
    public const string SCOUT_DIALOG = "scoutdialog";
    
    //research board view dialog
    public const string RESEARCHBOARDVIEW_DIALOG = "researchboardview_dialog";
    //research res view dialog
    public const string RESEARCHRESVIEW_DIALOG = "researchresview_dialog";
    //research citydev view dialog
    public const string RESEARCHCITYDEVVIEW_DIALOG = "researchcitydevview_dialog";
    //research military view dialog
    public const string RESEARCHMILITARYVIEW_DIALOG = "researchmilitaryview_dialog";
    //research ability view dialog
    public const string RESEARCHABILITIESVIEW_DIALOG = "researchabilitiesview_dialog";
    //research mapFog view dialog
    public const string RESEARCHMAPFOGVIEW_DIALOG = "researchmapfogview_dialog";
    //research craft view dialog
    public const string RESEARCHCRAFTVIEW_DIALOG = "researchcraftview_dialog";
    //research info view dialog
    public const string RESEARCHINFOVIEW_DIALOG = "researchinfoview_dialog";
    //research citydef view dialog
    public const string RESEARCHCITYDEFVIEW_DIALOG = "researchcitydefview_dialog";
    
    //result level up view
    public const string PLAYERLEVELUPVIEW_DIALOG = "playerlevelupview_dialog";
    //dismiss troop dialog
    public const string DISMISSTROOP_DIALOG = "dismisstroop_dialog";
    
    //obtain item view
    public const string OBTAIN_DIALOG = "obtain_dialog";
    //chest get item view
    public const string OBTAIN_CHEST_DIALOG = "obtain_chest_dialog";
    //choose item dialog
    public const string CHOOSE_ITEM_DIALOG = "choose_item_dialog";

    //trap dialog
    public const string TRAP_DIALOG = "trap_dialog";
    //wall_defense list dialog
    public const string WALL_DEFENSE_DIALOG = "wall_defense_dialog";
    //durability view dialog
    public const string DURABILITYVIEW_DIALOG = "durabilityview_dialog";

    //alliance tutorial view dialog
    public const string ALLIANCE_TUTORIAL_DIALOG = "alliance_tutorial_dialog";
    //alliance territory_tutorial view dialog
    public const string ALLIANCE_TERRITORY_TUTORIAL_DIALOG = "alliance_territory_tutorial_dialog";
    //create alliance view dialog
    public const string CREATE_ALLIANCE_DIALOG = "create_alliance_dialog";
    //alliance view dialog
    public const string ALLIANCE_DIALOG = "alliance_dialog";
    //join a alliance view
    public const string JOINALLIANCEVIEW_DIALOG = "joinallianceview_dialog";
    //alliance members view
    public const string ALLIANCEMEMBERSVIEW_DIALOG = "alliancemembersview_dialog";
    //alliance help list dialog
    public const string ALLIANCE_HELP_LIST = "alliance_help_list";
    //alliance territory_info
    public const string ALLIANCE_TERRITORY_INFO_DIALOG = "alliance_territory_info_dialog";
    //alliance territory
    public const string ALLIANCE_TERRITORY_DIALOG = "alliance_territory_dialog";
    //alliance war navigation dialog
    public const string ALLIANCE_WAR_NAVIGATION_DIALOG = "alliance_war_navigation_dialog";
    //chat naviagtion dialog
    public const string CHAT_NAVIGATION_DIALOG = "chat_navigation_dialog";
    //embassy dialog
    public const string EMBASSY_DIALOG = "embassy_dialog";
    //reinforce confirm
    public const string REINFORCE_CONFIRM = "reinforce_confirm";
    //market dialog
    public const string MARKET_DIALOG = "market_dialog";
    //alliance war
    public const string ALLIANCEWARVIEW_DIALOG = "alliancewarview_dialog";
    //alliance war rally view
    public const string ALLIANCEWARRALLYVIEW_DIALOG = "alliancewarrallyview_dialog";
    //alliance war rally confirm
    public const string ALLIANCEWARRALLY_CONFIRM = "alliancewarrally_confirm";
    
    // settings dialog
    public const string SETTTINGS_DIALOG = "settings_dialog";
    
    // wishingTree dialog
    public const string WISHING_TREE_DIALOG = "wishing_tree_dialog";
    
    // task dialog
    public const string TASKVIEW_DIALOG = "taskview_dialog";
    //activty_ranklist
    public const string RANK_DIALOG = "rank_dialog";
    //vip view
    public const string VIPVIEW_DIALOG = "vipview_dialog";
    //activty
    public const string ACTIVITY_DIALOG = "activity_dialog";
    //activty_kvk
    public const string ACTIVITY_KVK_DIALOG = "activity_kvk_dialog";
    //iap view
    public const string PAYMENT_DIALOG = "paymentDialog";
    //iapReward view
    public const string IAPREWARDVIEW_DIALOG = "iaprewardview_dialog";
    //iapRandom view
    public const string IAP_RANDOM_DIALOG = "iapRandomDialog";

    // daily iap view
    public const string DAILY_IAP_DIALOG = "daily_iap_dialog";
    //build fogtower view
    public const string BUILD_FOG_TOWER_DIALOG = "build_fog_tower_dialog";
    //build fogtower list view
    public const string BUILD_FOG_TOWER_LIST_DIALOG = "build_fog_tower_list_dialog";
	
    //map towerList view
    public const string MAP_TOWER_LIST_DIALOG = "map_towerList_dialog";
	
    //explore view
    public const string EXPLORE_VIEW_DIALOG = "exploreviewdialog";
	
    //map fte alert info
    public const string FTE_MAP_INFO_DIALOG = "ftemapinfodialog";

    //quick window
    public const string QUICK_WINDOW = "quick_window";

    //top world window
    public const string TOP_WINDOW = "top_window";

    //resource getput window
    public const string RES_QUICKGET_WINDOW = "res_quickget_window";

    //player levelup window
    public const string PLAYER_LEVELUP_WINDOW = "player_levelup_window";

    //login activity
    public const string ACTIVITY_LOGIN_DIALOG = "activity_login_dialog";

    //levelup activity
    public const string ACTIVITY_LEVEL_DIALOG = "activity_level_dialog";

    //topup activity
    public const string ACTIVITY_TOPUP_DIALOG = "activity_topup_dialog";

    //throne info
    public const string THRONE_INFO_DIALOG = "throne_info_dialog";
    //throne title info
    public const string THRONE_TITLE_INFO_DIALOG = "throne_title_info_dialog";
    //throne king chest
    public const string THRONE_KING_CHEST_DIALOG = "throne_king_chest_dialog";
    //throne king prize
    public const string THRONE_KING_PRIZE_DIALOG = "throne_king_prize_dialog";

    //throne select flag
    public const string THRONE_SELECT_FLAG_DIAlOG = "throne_select_flag_dialog";
    //equip meterials view dialog
    public const string EQUIP_MATERIALS_DIALOG = "equip_materials_dialog";
    //equip type board view dialog
    public const string EQUIP_TYPE_BOARD_DIALOG = "equip_type_board_dialog";
    //equip type list view dialog
    public const string EQUIP_TYPE_LIST_DIALOG = "equip_type_list_dialog";
    //equip activity board view dialog
    public const string EQUIP_ACTIVITY_BOARD_DIALOG = "equip_activity_board_dialog";
    //equip crafting view dialog
    public const string EQUIP_CRAFTING_DIALOG = "equip_crafting_dialog";
    //equip detail view dialog
    public const string EQUIP_DETAIL_DIALOG = "equip_detail_dialog";
    //equip set detail view dialog
    public const string EQUIP_SET_DETAIL_DIALOG = "equip_set_detail_dialog";
    //equip_equipment view dialog
    public const string PLAYER_EQUIP_LIST_DIALOG = "player_equip_list_dialog";
    //gem list diaolg
    public const string GEM_LIST_DIALOG = "gem_list_dialog";
    //equip_disassemble view dialog
    public const string EQUIP_DISASSEMBLE_DIALOG = "equip_disassemble_dialog";
    //help dialog
    public const string HELPER_DIALOG = "helper_dialog";
    //seven days login dialog
    public const string SEVENDAYS_LOGIN_DIALOG = "sevendays_login_dialog";
    //week and month card view dialog
    public const string WEEKMONTHCARDVIEW_DIALOG = "weekmonthcardview_dialog";

    // map_market dialog
    public const string MAP_MARKET_DIALOG = "map_market_dialog";

    // map_market_details dialog
    public const string MAP_MARKET_DETAILS_DIALOG = "map_market_details_dialog";

    // map_bookmark dialog
    public const string BOOKMARK_DIALOG = "bookmark_dialog";
    //small game board view
    public const string SMALL_GAME_BOARD_DIALOG = "small_game_board_dialog";
    //small game view
    public const string SMALL_GAME_DIALOG = "small_game_dialog";

    //evagift dialog
    public const string EVAGIFT_DIALOG = "evagift_dialog";
    //equipmaterialgetview dialog
    public const string EQUIPMATERIALGETVIEW_DIALOG = "equipmaterialgetview_dialog";

    // maptower_navigation dialog
    public const string MAPTOWER_NAVIGATION_DIALOG = "maptower_navigation_dialog";
    
    // GPS board view dialog
    public const string GPS_BOARD_VIEW_DIALOG = "gps_board_view_dialog";

    // GPS find list dialog
    public const string GPS_FIND_LIST_DIALOG = "gps_find_list_dialog";
    //map merchant station income
    public const string MAP_MERCHANT_STATION_INCOME_DIALOG = "map_merchant_station_income_dialog";

    // CASTLE LEVEL ACHIEVMENT
    public const string CASTLELEVELACHIEVEMENTVIEW_DIALOG = "castlelevelachievementview_dialog";
    //wheel game
    public const string WHEEL_GAME_DIALOG = "wheel_game_dialog";
    //market view dialog
    public const string CITY_MARKET_DIALOG = "city_market_dialog";
    //blackmarket view dialog
    public const string CITY_BLACK_MARKET_DIALOG = "city_balck_market_dialog";
    //whitemarket view dialog
    public const string CITY_WHITE_MARKET_DIALOG = "city_white_market_dialog";

    // DRAGON LOGIN
    public const string DRAGON_SEVENDAYS_LOGIN_DIALOG = "dragon_sevendays_login_dialog";
    //dragon view dialog
    public const string DRAGON_DIALOG = "dragon_dialog";
    //dragon travel view dialog
    public const string DRAGON_TRVAL_DIALOG = "dragon_traval_dialog";
    //dragon stage view dialog
    public const string DRAGON_STAGE_DIALOG = "dragon_stage_dialog";
    //dragon stage success view dialog
    public const string DRAGON_STAGE_SUCCESS_DIALOG = "dragon_stage_success_dialog";
    //dragon upgrade skill view dialog
    public const string DRAGON_UPGRADE_SKILL_DIALOG = "dragon_upgrade_skill_dialog";
    //dragon upgrade success view dialog
    public const string DRAGON_UPGRADE_SUCCESS_DIALOG = "dragon_upgrade_success_dialog";
    //dragon step success view dialog
    public const string DRAGON_STEP_SUCCESS_DIALOG = "dragon_step_success_dialog";

    //dragon prop dialog
    public const string DRAGON_PROP_DIALOG = "dragon_prop_dialog";
    //dragon condition dialog
    public const string DRAGON_CONDITION_DIALOG = "dragon_condition_dialog";
    //dragon ability dialog
    public const string DRAGON_ABILITY_DIALOG = "dragon_ability_dialog";
    //dragon march select dialog
    public const string DRAGON_MARCH_SELECT_DIALOG = "dragon_march_select_dialog";
    //dragon step help dialog
    public const string DRAGON_STEP_HELP_DIALOG = "dragon_step_help_dialog";
    
    //gems select dialog
    public const string GEM_SELECT_DIALOG = "gem_select_dialog";

    // RUNE SELECT 
    public const string RUNE_DIALOG = "rune_dialog";
    // RUNE BOX 
    public const string RUNE_BOX_DIALOG = "rune_box_dialog";

    /// <summary>
    /// This dialog is registered last in the WindowMapping static constructor. Any new identifier
    /// needs its own windows.Add there before the table can resolve it.
    /// </summary>
    public const string MAP_BARBARIAN_CAMP_DIALOG = "map_barbarian_camp_dialog";
}
