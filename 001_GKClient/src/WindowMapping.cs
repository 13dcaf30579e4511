/*
 * Builds a static lookup from the window ID strings defined in WindowID to an ordered list of the
 * content names that belong to each window. The static constructor fills the dictionary with one
 * long run of Dictionary.Add calls, and nothing else in the class writes to it. Many names appear
 * under more than one window. For example, "buildinginfodetails" is listed under BUILDING_INFO,
 * several research windows and TRAP_DIALOG, and "market_content" is listed under several alliance
 * windows. The settings entry is built from the alliance entry's list, which is the one place
 * where the order of the Add calls matters.
 */
using System.Collections.Generic;

/// <summary>
/// Every member is static, so nothing here depends on creating an instance. The mapping exists as
/// soon as the type is first touched.
/// </summary>
public class WindowMapping{
	/// <summary>
	/// The field is public, static and writable, and each value is the live List stored in the
	/// dictionary, not a copy. A caller that adds to or removes from a returned list changes that
	/// window's mapping for every later reader, and a caller that reassigns the field replaces the
	/// whole table. Several WindowID constants, such as CIRCLE_MENU, QUICK_WINDOW, TOP_WINDOW and
	/// RANK_DIALOG, get no entry here. The indexer throws KeyNotFoundException for them, while
	/// ContainsKey or TryGetValue returns false.
	/// </summary>
	public static Dictionary<string,List<string>> windows;
	/// <summary>
	/// A static constructor runs at most once, before the first access to windows, so the table is
	/// complete before anyone can read it. If any Add below throws, for example because a key is
	/// added twice, type initialization fails. From then on, every access to WindowMapping throws
	/// TypeInitializationException, not just the access to the duplicated window.
	/// </summary>
	static WindowMapping(){
		// With no comparer passed, keys are matched by ordinal, case-sensitive string comparison.
		// A lookup must therefore use the exact constant value: WindowID.PAYMENT_DIALOG is
		// "paymentDialog", and "paymentdialog" would not match it. Two different constants that
		// happen to hold the same string would collide on Add and abort initialization.
		windows = new Dictionary<string,List<string>>();
		//createbuildingDialog
		windows.Add(WindowID.CREATE_BUILDING, new List<string>(){"buildinglist", "buildingdetail", "buildinginfo"});
		//BuildingInfo
		windows.Add(WindowID.BUILDING_INFO, new List<string>(){"buildinginfo" , "buildinginfodetails" });
		//upgradeBuildingDialog
		windows.Add(WindowID.UPGRADE_BUILDING, new List<string>(){"buildingdetail"});
		//building info details
		windows.Add(WindowID.BUILDING_INFO_DETAILS, new List<string>(){"buildinginfodetails"});
		//trainBuildingDialog
		windows.Add(WindowID.TRAIN_TROOPS, new List<string>(){"trooplist", "troopdetail", "troopinfo"});
		//mapDialog
		windows.Add(WindowID.MAP_DIALOG,new List<string>(){"map_dialog"    });
		//selectTroops
		windows.Add(WindowID.SELECT_TROOPS,new List<string>(){"selecttrooplist"   });
		//search map
		windows.Add(WindowID.SEARCH_MAP_DIALOG,new List<string>(){"search_map"    });
		//map gather info
		windows.Add(WindowID.MAP_GAHTER_INFO, new List<string>(){"map_gather_info"});
		//map resize info
		windows.Add(WindowID.MAP_RESIZE_INFO, new List<string>() { "map_resize_info" });
		//store dialog
		windows.Add(WindowID.STORE_DIALOG,new List<string>(){"store"   });
		//playerItem dialog
		windows.Add(WindowID.PLAYER_ITEM_DIALOG,new List<string>(){"player_item"   });
		//scoutview dialog
		windows.Add(WindowID.SCOUT_VIEW_DIALOG, new List<string>() { "scout_view" });
		// The WATER_TOWER_DIALOG key maps to two names, and List keeps them in the order written
		// here: "watch_tower_list" at index 0, then "watch_tower_details" at index 1. Code that
		// reads the first element as the main view relies on this order. The collection
		// initializer without parentheses builds the same kind of List as the other entries.
		windows.Add(WindowID.WATER_TOWER_DIALOG, new List<string> { "watch_tower_list", "watch_tower_details" });
		//store navigation
		windows.Add(WindowID.STORE_NAVIGATION_DIALOG, new List<string>(){"store_navigation" });
		//playerItem navigation
		windows.Add(WindowID.PLAYERITEM_NAVIGATION_DIALOG, new List<string>() { "playeritem_navigation" });
		//item navigation
		windows.Add(WindowID.ITEM_NAVIGATION_DIALOG,new List<string>(){"item_navigation"});
		//player buff
		windows.Add(WindowID.PLAYER_BUFF_DIALOG, new List<string>(){"player_buff","player_buff_sub" });
		//add book mark
		windows.Add(WindowID.ADD_BOOK_MARK_DIALOG,new List<string>(){"add_bookmark"});
		//player buff sub
		windows.Add(WindowID.PLAYER_BUFF_SUB_DIALOG, new List<string>(){ "player_buff_sub" });
		//troopinfoview
		windows.Add(WindowID.CITY_TROOP_INFO_VIEW_DIALOG, new List<string>(){"city_troop_info_view"});
		//trapinfoview
		windows.Add(WindowID.CITY_TRAP_INFO_VIEW_DIALOG, new List<string>() { "city_trap_info_view" });
		//city rss info list
		windows.Add(WindowID.CITYRSS_INFO_DIALOG,new List<string>{"cityrss_info_list"});
		//city rss navigation
		windows.Add(WindowID.CITYRSS_NAVIGATION_DIALOG, new List<string>(){"cityrss_navigation" });
		//alert
		windows.Add(WindowID.ALERT, new List<string>() { "alert" });
		//hospitalist
		windows.Add(WindowID.HOSPITALLISTVIEW_DIALOG, new List<string>() { "hospitallistview_content" });        
        //map_resource
        windows.Add(WindowID.MAP_RESOURCE_INFO, new List<string>() { "map_resource_info" });
        //fte map alert
        windows.Add(WindowID.FTE_MAP_ALERT_DIALOG, new List<string>() { "fte_map_alert" });
        //fte_monster_help
        windows.Add(WindowID.FTE_MONSTER_RES_DIALOG, new List<string>() { "fte_monster_res_alert" });
        //player_info_view
        windows.Add(WindowID.PLAYER_INFO_VIEW_DIALOG, new List<string>() { "player_info_view", "skill_navigation_content", "equip_type_list_content", "equip_crafting_content", "equip_activity_board_content", "player_equip_list_content", "equip_set_detail_content", "equip_inlay_detail_content" });
        //quick shop 
        windows.Add(WindowID.QUICK_SHOP_DIALOG, new List<string>() { "quick_shop" });
        //attack monster view
        windows.Add(WindowID.ATTACKMONSTERVIEW_DIALOG, new List<string>() { "attackmonsterview_content" });
        //buyitem window
        windows.Add(WindowID.BUYITEM_WINDOW_DIALOG, new List<string>() { "buyitem_window_content" });
		//city troop navigation
		windows.Add(WindowID.CITY_TROOP_NAVIGATION_DIALOG, new List<string>(){"city_troop_navigation"});
        //player_changename_view
        windows.Add(WindowID.PLAYER_CHANGENAME_DIALOG, new List<string>() { "player_changename_content" });
        //player_changeavatar_view
        windows.Add(WindowID.PLAYER_CHANGEAVATAR_DIALOG, new List<string>() { "player_changeavatar_content" });
        //getanduseitem_view
        windows.Add(WindowID.GETANDUSE_ITEM_DIALOG, new List<string>() { "getanduse_item_content" });
        //speedupitem_view
        windows.Add(WindowID.SPEEDUP_ITEM_DIALOG, new List<string>() { "speedup_item_content" });
        //skilltree_develop_view
        windows.Add(WindowID.SKILLTREEVIEWDEVELOP_DIALOG, new List<string>() { "skilltreeviewdevelop_content" });
        //skilltree_monster_view
        windows.Add(WindowID.SKILLTREEVIEWMONSTER_DIALOG, new List<string>() { "skilltreeviewmonster_content" });
        //skill_navigation
        windows.Add(WindowID.SKILL_NAVIGATION_DIALOG, new List<string>() { "skill_navigation_content" });
        //skill info
        windows.Add(WindowID.SKILLINFO_WINDOW_DIALOG, new List<string>() { "skillinfo_window_content" });
        //skill reset skill point
        windows.Add(WindowID.SKILL_RESET_SKILLPOINT_DIALOG, new List<string>() { "skill_reset_skillpoint_content" });

        //message_view
        windows.Add(WindowID.MESSAGE_DIALOG, new List<string>() { "messagelist" });
        //report_view
        windows.Add(WindowID.REPORT_DIALOG,new List<string>() { "reportcontent" });
        //scout_view
        windows.Add(WindowID.SCOUT_DIALOG, new List<string>() { "scoutcontent" });
        
        //researchboard view
        windows.Add(WindowID.RESEARCHBOARDVIEW_DIALOG, new List<string>() { "researchboardview_content" ,"researchresview_content", "researchcitydevview_content",
             "researchmilitaryview_content" , "researchabilitiesview_content","researchcitydefview_content", "researchinfoview_content",
             "researchfogview_content","researchcraftview_content", "buildinginfodetails" });
        //research res view
        windows.Add(WindowID.RESEARCHRESVIEW_DIALOG, new List<string>() { "researchresview_content" });
        //research citydev view
        windows.Add(WindowID.RESEARCHCITYDEVVIEW_DIALOG, new List<string>() { "researchcitydevview_content" });
        //research military view
        windows.Add(WindowID.RESEARCHMILITARYVIEW_DIALOG, new List<string>() { "researchmilitaryview_content" });
        // research ability view
        windows.Add(WindowID.RESEARCHABILITIESVIEW_DIALOG, new List<string>() { "researchabilitiesview_content", "researchinfoview_content", "buildinginfodetails" });
        // research mapfog view
        windows.Add(WindowID.RESEARCHMAPFOGVIEW_DIALOG, new List<string>() { "researchfogview_content", "researchinfoview_content", "buildinginfodetails" });
        //research craft view
        windows.Add(WindowID.RESEARCHCRAFTVIEW_DIALOG, new List<string>() { "researchcraftview_content", "researchinfoview_content", "buildinginfodetails" });
        //research info view
        windows.Add(WindowID.RESEARCHINFOVIEW_DIALOG, new List<string>() { "researchinfoview_content" });

        //player levelup view
        windows.Add(WindowID.PLAYERLEVELUPVIEW_DIALOG, new List<string>() { "playerlevelupview_content" });
        //dismisstroop view
        windows.Add(WindowID.DISMISSTROOP_DIALOG, new List<string>() { "dismisstroop_content" });
        //trap dialog
        windows.Add(WindowID.TRAP_DIALOG, new List<string>() { "defense_trap_content","trap_info_content" ,"researchboardview_content", "researchresview_content", "researchcitydevview_content",
             "researchmilitaryview_content" ,
             "researchabilitiesview_content","researchcitydefview_content", "researchinfoview_content",
            "researchfogview_content","researchcraftview_content","buildinginfodetails"});
        //durability view dialog
        windows.Add(WindowID.DURABILITYVIEW_DIALOG, new List<string>() { "durabilityview_content" });

        //create a new alliance view
        windows.Add(WindowID.CREATE_ALLIANCE_DIALOG, new List<string>() { "create_alliance" });
        //alliance_tutorial view
        windows.Add(WindowID.ALLIANCE_TUTORIAL_DIALOG, new List<string>() { "alliance_tutorial_content" });
        //alliance_territory_tutorial view
        windows.Add(WindowID.ALLIANCE_TERRITORY_TUTORIAL_DIALOG, new List<string>() { "alliance_territory_tutorial_content" });
        //a alliance view
        windows.Add(WindowID.ALLIANCE_DIALOG, new List<string>(){"alliance_dialog","alliance_settings" , "alliance_invites", "alliance_block_list", "alliance_rank_preview",
            "alliance_donate_rank_content","alliancemembersview_content","alliance_comment_content","market_content","alliance_war_navigation_content","alliancewarview_content",
            "alliancewarrally_confirm","alliancewarrallyview_content","alliance_help_content", "alliance_store_content", "alliance_store_list_content", "alliance_store_history_content", "alliance_gift_content", "alliance_territory_content","alliance_territory_building_content","alliance_territory_flag_content","alliance_research_board_view","alliance_research_listview","alliance_research_detail","alliance_territory_resource_content"});
        //join a alliance
        windows.Add(WindowID.JOINALLIANCEVIEW_DIALOG, new List<string>() { "joinallianceview_content", "alliance_dialog", "alliancemembersview_content", "alliance_comment_content" , "market_content" });
        //world alliance members view
        windows.Add(WindowID.ALLIANCEMEMBERSVIEW_DIALOG, new List<string>() { "alliancemembersview_content" , "market_content" });
        // chat navigation
        windows.Add(WindowID.CHAT_NAVIGATION_DIALOG, new List<string>() { "chat_navigation" });
        // embassy dialog
        windows.Add(WindowID.EMBASSY_DIALOG, new List<string>() { "embassy_content" });
        //alliance market content
	    windows.Add(WindowID.MARKET_DIALOG, new List<string>() { "market_content" });
        //alliance war navigation content
        windows.Add(WindowID.ALLIANCE_WAR_NAVIGATION_DIALOG, new List<string>() { "alliance_war_navigation_content", "alliancewarview_content", "alliancewarrally_confirm", "alliancewarrallyview_content" });
        //alliance war rally view
        windows.Add(WindowID.ALLIANCEWARRALLYVIEW_DIALOG, new List<string>() { "alliancewarrallyview_content" });
        //reinforce confirm
        windows.Add(WindowID.REINFORCE_CONFIRM, new List<string>() { "reinforce_confirm" });
        //rally confirm
        windows.Add(WindowID.ALLIANCEWARRALLY_CONFIRM, new List<string>() { "alliancewarrally_confirm" });



        // settings dialog
        
        List<string> setting_res = new List<string>() { "settings_content" , "settings_options_content" , "settings_search_content" , "settings_rank", "settings_blockedPlayers" , "settings_notifications" , "settings_account", "settings_account_switch", "settings_account_bind", "settings_language" };
        // This line reads windows[WindowID.ALLIANCE_DIALOG] through the indexer, so the alliance
        // entry must already have been added above. If that Add were moved below this line, or
        // removed, the indexer would throw KeyNotFoundException and the whole type would fail to
        // initialize. AddRange copies the alliance list's 25 string references into setting_res at
        // this moment. Items added to or removed from the alliance list after this line do not
        // show up under the settings key, and the reverse is also true.
        setting_res.AddRange(windows[WindowID.ALLIANCE_DIALOG]);
        // The settings key ends up with 35 names. The 10 settings names sit at indices 0 to 9, and
        // the 25 alliance names follow at indices 10 to 34, starting with "alliance_dialog" at
        // index 10 and ending with "alliance_territory_resource_content" at index 34. Any name
        // that appears in both source lists would appear twice here, because AddRange does not
        // remove duplicates.
        windows.Add(WindowID.SETTTINGS_DIALOG, setting_res);
        
        // wishingTree dialog
        windows.Add(WindowID.WISHING_TREE_DIALOG, new List<string>() { "wishing_tree_content", "wishing_tree_detail_content"});

        //task dialog
        windows.Add(WindowID.TASKVIEW_DIALOG, new List<string>() { "taskview_content" });
        //alliance help list
        windows.Add(WindowID.ALLIANCE_HELP_LIST, new List<string>() { "alliance_help_content" });
        //vip view
        windows.Add(WindowID.VIPVIEW_DIALOG, new List<string>() { "vipview_content" });
        //activity view
        windows.Add(WindowID.ACTIVITY_DIALOG,new List<string>() { "activity_content", "activity_payment_content", "activity_payment_reward_content", "activity_payment_alliance_content",
             "activity_pre_detail_content" ,"activity_topup_content" });
        //activity kvk view
        windows.Add(WindowID.ACTIVITY_KVK_DIALOG, new List<string>() { "activity_payment_content", "activity_payment_reward_content", "activity_payment_alliance_content" });
        //activity topup view
        windows.Add(WindowID.ACTIVITY_TOPUP_DIALOG, new List<string>() { "activity_topup_content" });
        
        //iap view
        windows.Add(WindowID.PAYMENT_DIALOG, new List<string>() { "iapview" });
        //iapReward view
        windows.Add(WindowID.IAPREWARDVIEW_DIALOG,new List<string>() { "iaprewardview_content" });
        //build fog tower view
        windows.Add(WindowID.BUILD_FOG_TOWER_DIALOG,new List<string>(){"build_fog_tower_content"});
        //build fog tower list view
        windows.Add(WindowID.BUILD_FOG_TOWER_LIST_DIALOG,new List<string>(){"build_fog_tower_list"});
        //explore view
        windows.Add(WindowID.EXPLORE_VIEW_DIALOG,new List<string>() { "explore_view" });
       //fte map alert
        windows.Add(WindowID.FTE_MAP_INFO_DIALOG, new List<string>() { "ftemapinfo" });
        //login activity view
        windows.Add(WindowID.ACTIVITY_LOGIN_DIALOG, new List<string>() { "activity_login_content" });
        //throne info view
        windows.Add(WindowID.THRONE_INFO_DIALOG, new List<string>() { "throne_info_content" });
        //throne tittle info view
        windows.Add(WindowID.THRONE_TITLE_INFO_DIALOG, new List<string>() { "throne_title_info_content", "throne_king_info_content" });
        //throne king chest view
        windows.Add(WindowID.THRONE_KING_CHEST_DIALOG, new List<string>() { "throne_king_chest_content" });
        //throne king prize view
        windows.Add(WindowID.THRONE_KING_PRIZE_DIALOG, new List<string>() { "throne_king_prize_content" });
        //obtain item view
        windows.Add(WindowID.OBTAIN_DIALOG, new List<string>() { "obtain_content" });
        //choose_item view
        windows.Add(WindowID.CHOOSE_ITEM_DIALOG, new List<string>() { "choose_item_content" });

        //equip_materials view
        windows.Add(WindowID.EQUIP_MATERIALS_DIALOG, new List<string>() { "equip_materials_content","equip_materials_combine_content" , "equip_meterials_tab_content" , "equip_materials_decompose_content" , "equip_set_detail_content","equip_inlay_detail_content"});
        //equip_type_board view
        windows.Add(WindowID.EQUIP_TYPE_BOARD_DIALOG, new List<string>() { "equip_type_board_content", "equip_type_list_content" , "equip_crafting_content" , "equip_activity_board_content" , "equip_set_list_content" ,"equip_set_detail_content" });
        //equip_activity_board_view
        windows.Add(WindowID.EQUIP_ACTIVITY_BOARD_DIALOG, new List<string>() { "equip_activity_board_content", "equip_type_list_content" ,"equip_crafting_content" });
        //equip_detail view
        windows.Add(WindowID.EQUIP_DETAIL_DIALOG, new List<string>() { "equip_detail_content" ,"equip_set_detail_content" });

        //equip_type_list view
        windows.Add(WindowID.EQUIP_TYPE_LIST_DIALOG, new List<string>() { "equip_type_list_content", "equip_crafting_content", "equip_activity_board_content", "equip_set_list_content", "equip_set_detail_content","player_equip_list_content","equip_inlay_detail_content" });

        //help view
        windows.Add(WindowID.HELPER_DIALOG, new List<string>() { "help_content" });
        //seven days
        windows.Add(WindowID.SEVENDAYS_LOGIN_DIALOG, new List<string>() { "sevendays_login_content" });
        // The week and month card key maps to a single name. Like every entry after the settings
        // entry, it depends on no other entry, so its position in the constructor does not matter.
        // Only its key must stay unique.
        windows.Add(WindowID.WEEKMONTHCARDVIEW_DIALOG, new List<string>() { "weekmonthcardview_content" });
        // The key DAILY_IAP_DIALOG holds the value "daily_iap_dialog" but maps to the single name
        // "daily_iap_view". A window's content names need not resemble its key string, so matching
        // must go through this table, not through string patterns.
        windows.Add(WindowID.DAILY_IAP_DIALOG, new List<string>() { "daily_iap_view" });
        //map_market view
        windows.Add(WindowID.MAP_MARKET_DIALOG, new List<string>() { "map_market_content" });
        //map_market_details view
        windows.Add(WindowID.MAP_MARKET_DETAILS_DIALOG, new List<string>() { "map_market_content_details" });
        //smallgame
        windows.Add(WindowID.SMALL_GAME_BOARD_DIALOG, new List<string>(){"small_game_board_content" , "small_game_content"});
        // The SMALL_GAME_DIALOG list repeats "small_game_content", which is also the second name
        // under SMALL_GAME_BOARD_DIALOG. The two keys hold separate List instances, so changing
        // one list at run time leaves the other unchanged. The board key maps to 2 names and this
        // key maps to 1.
        windows.Add(WindowID.SMALL_GAME_DIALOG, new List<string>(){"small_game_content"});
        // The key value "iapRandomDialog" uses mixed case, unlike most keys here, and the ordinal
        // comparer makes that case significant for every lookup. It maps to the single name
        // "iaprandomview".
        windows.Add(WindowID.IAP_RANDOM_DIALOG, new List<string>() { "iaprandomview" });
        //select troop throne
        windows.Add(WindowID.THRONE_SELECT_FLAG_DIAlOG, new List<string>() { "throne_select_flag" });
        //evagift view
        windows.Add(WindowID.EVAGIFT_DIALOG, new List<string>() { "evagift_content" });
        //evamaterial view
        windows.Add(WindowID.EQUIPMATERIALGETVIEW_DIALOG, new List<string>() { "equipmaterialgetview_content" });
        //alliance territory info
        windows.Add(WindowID.ALLIANCE_TERRITORY_INFO_DIALOG, new List<string>() { "alliance_territory_info_content" });
        //alliance territory
        windows.Add(WindowID.ALLIANCE_TERRITORY_DIALOG, new List<string>() { "alliance_territory_content" });

        // GPS map view
        windows.Add(WindowID.GPS_BOARD_VIEW_DIALOG, new List<string>() { "gps_board_view_content", "bookmark_navigation", "maptower_navigation_content", "map_tower_list" , "find_gps_list_content" });

        // the search window's bookmark list
        windows.Add(WindowID.BOOKMARK_DIALOG, new List<string>() { "bookmark_navigation" });
        // GPS find FOG cell
        windows.Add(WindowID.GPS_FIND_LIST_DIALOG, new List<string>() { "find_gps_list_content" });
        // maptower navigation
        windows.Add(WindowID.MAPTOWER_NAVIGATION_DIALOG, new List<string>() { "maptower_navigation_content", "map_tower_list", "find_gps_list_content" });
        //map_merchant_station_income
        windows.Add(WindowID.MAP_MERCHANT_STATION_INCOME_DIALOG,new List<string>(){ "map_merchant_station_income_content" });
        // castle level achievement view
        windows.Add(WindowID.CASTLELEVELACHIEVEMENTVIEW_DIALOG, new List<string>() { "castlelevelachievementview_content" });
        //wheel game
        windows.Add(WindowID.WHEEL_GAME_DIALOG,new List<string>(){"wheel_game_content"});
        //market view
        windows.Add(WindowID.CITY_MARKET_DIALOG,new List<string>(){"city_market_content", "city_white_market_content", "city_black_market_content" });
        //dragon login view
        windows.Add(WindowID.DRAGON_SEVENDAYS_LOGIN_DIALOG, new List<string>() { "dragon_sevendays_login_content" });

        //dragon view
        windows.Add(WindowID.DRAGON_DIALOG, new List<string>() { "dragon_content", "dragon_prop_content" });
        //dragon travel view
        windows.Add(WindowID.DRAGON_TRVAL_DIALOG, new List<string>() { "dragon_traval_confirm" });
        //dragon stage view
        windows.Add(WindowID.DRAGON_STAGE_DIALOG, new List<string>() { "dragon_stage_view" });
        //dragon stage success
        windows.Add(WindowID.DRAGON_STAGE_SUCCESS_DIALOG, new List<string>() { "dragon_stage_success" });
        //dragon upgrade skill
        windows.Add(WindowID.DRAGON_UPGRADE_SKILL_DIALOG, new List<string>() { "dragon_upgrade_skill" });
        //dragon upgrade skill success
        windows.Add(WindowID.DRAGON_UPGRADE_SUCCESS_DIALOG, new List<string>() { "dragon_upgrade_success" });
        //dragon step success
        windows.Add(WindowID.DRAGON_STEP_SUCCESS_DIALOG, new List<string>() { "dragon_step_success" });
        //dragon march select
        windows.Add(WindowID.DRAGON_MARCH_SELECT_DIALOG, new List<string>() { "dragon_march_select" });
       

        //equip set detail view confirm kind view
        windows.Add(WindowID.EQUIP_SET_DETAIL_DIALOG, new List<string>() { "equip_set_detail_content" });
        //equip_equipment view confirm kind view
        windows.Add(WindowID.PLAYER_EQUIP_LIST_DIALOG, new List<string>() { "player_equip_list_content" , "equip_set_detail_content", "equip_inlay_detail_content"});
        //chest obtain view
        windows.Add(WindowID.OBTAIN_CHEST_DIALOG, new List<string>() { "obtain_chest_content" });
        //gem select diaolg
        windows.Add(WindowID.GEM_SELECT_DIALOG, new List<string>() { "gem_select_content" });

        //gem list diaolg
        windows.Add(WindowID.GEM_LIST_DIALOG, new List<string>() { "gem_list_content" });

        // rune 
        windows.Add(WindowID.RUNE_DIALOG, new List<string>() { "rune_dialog_content", "rune_dialog_details" });
        // rune box
        windows.Add(WindowID.RUNE_BOX_DIALOG, new List<string>() { "rune_dialog_use" });

        // The wall defense key maps to the single name "wall_defense". Adding another entry with
        // WindowID.WALL_DEFENSE_DIALOG, or with any other key already used above, would make Add
        // throw ArgumentException during type initialization. An existing window's names must
        // therefore be changed by editing its list, not by adding a second entry.
        windows.Add(WindowID.WALL_DEFENSE_DIALOG, new List<string>() { "wall_defense" });

        //dragon prop dialog
        windows.Add(WindowID.DRAGON_PROP_DIALOG, new List<string>() { "dragon_prop_content" });
        //dragon condition dialog
        windows.Add(WindowID.DRAGON_CONDITION_DIALOG, new List<string>() { "dragon_condition" });
        //dragon ability dialog
        windows.Add(WindowID.DRAGON_ABILITY_DIALOG, new List<string>() { "dragon_ability" });
        //dragon step help
        windows.Add(WindowID.DRAGON_STEP_HELP_DIALOG, new List<string>() { "dragon_step_help" });
        //equip_disassemble_view
        windows.Add(WindowID.EQUIP_DISASSEMBLE_DIALOG, new List<string>() { "equip_disassemble_content" });
        //barbarian camp info view
        windows.Add(WindowID.MAP_BARBARIAN_CAMP_DIALOG, new List<string>() { "map_barbarian_camp_content" });

    }
}
