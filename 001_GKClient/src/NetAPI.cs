	/*
	 * Defines the client's network endpoints and the numeric command ids used in server messages.
	 * Host, port and download-server fields start with the production values, and SetPort swaps
	 * them for a named environment. SetPort then rebuilds the three composed websocket URLs, so
	 * those URLs are only correct once that rebuild has run. The scheme in URL_WS decides whether
	 * every websocket port is shifted by 10000. ReceiveAPI holds the ids of messages the server
	 * pushes, and SendAPI holds the ids of requests. LocalData uses the SendAPI constants as
	 * switch labels, which requires them to be compile-time constants.
	 */
	using UnityEngine;
	using System;
	
	public sealed class NetAPI
	{

		/// <summary>
		/// Scheme prefix for every composed websocket URL. Both IS_WSS and the composed URLs read
		/// this value, so changing it only affects LINE_SERVER and GAME_SERVER after SetPort
		/// rebuilds them.
		/// </summary>
		public static string URL_WS = "wss://";

		/// <summary>
		/// True when the scheme prefix contains "wss:". The check is a substring match, so any
		/// prefix containing that text counts as secure.
		/// </summary>
		public static bool IS_WSS {
			get {
				return URL_WS.Contains ("wss:");
			}
		}

		/// <summary>
		/// On a secure scheme the port is parsed and raised by 10000, so "8800" becomes "18800";
		/// otherwise the text is returned unchanged. A port that is not numeric makes int.Parse
		/// throw.
		/// </summary>
		public static string WS_PORT(string port) {
			return IS_WSS ? (int.Parse (port) + 10000).ToString () : port;
		}
		public const string PROD_GAME_SERVER_PREFIX = ".play.example";

		public static string LINE_SERVER_IP = "play.example";
		public static string GAME_SERVER_IP = "play.example";
		/// <summary>
		/// True only when the game host contains one of the two production host substrings and does
		/// not contain "stage". For example, the "stage" case of SetPort sets a host that contains
		/// the first production substring, but the second check rejects it, so the result is false.
		/// </summary>
		public static bool IsProd{
			get{
				if (GAME_SERVER_IP.Contains ("play.example") || GAME_SERVER_IP.Contains ("legacy.example")) {
					if (!GAME_SERVER_IP.Contains ("stage")) {
						return true;
					}
				}
				return false;
			}
		}
		public static string GDS_SERVER = "http://gds-cdn.example/";
		public static string VERSION_SERVER = "http://assets-cdn.example/";
		public static string BUNDLE_SERVER = "http://assets-cdn.example/";
		/// <summary>
		/// Starts empty, and SetPort never assigns it for any environment.
		/// </summary>
		public static string UPGRADE_SERVER = string.Empty;
	
		/// <summary>
		/// Ports are kept as strings because they are concatenated into URLs, and WS_PORT parses
		/// them only to apply the secure offset.
		/// </summary>
		public static string LINE_PORT = "8800";
		public static string GAME_PORT = "8801";

		/// <summary>
		/// Static initializers run in textual order, so these three URLs see the
		/// already-initialized scheme, hosts and ports. If they were moved above those fields,
		/// WS_PORT would receive null, int.Parse would throw, and type initialization would fail.
		/// </summary>
		public static string LINE_TEST_SERVER = URL_WS + LINE_SERVER_IP + ":" + WS_PORT(LINE_PORT) + "/websocket";
		public static string LINE_SERVER = (URL_WS + LINE_SERVER_IP + ":" + WS_PORT(LINE_PORT) + "/websocket");
		public static string GAME_SERVER = (URL_WS + GAME_SERVER_IP + ":" + WS_PORT(GAME_PORT) + "/websocket");

		/// <summary>
		/// Switches hosts, download servers and ports to a named environment, then recomposes the
		/// websocket URLs from the new values.
		/// </summary>
		public static void SetPort (string port)
		{
			// An unrecognized key matches no case and leaves every field as it was, but the URLs
			// below are still rebuilt from the current values.
			switch (port) {
			case "dev":
				LINE_SERVER_IP = "203.0.113.10";
				GAME_SERVER_IP = "203.0.113.10";
				GDS_SERVER = "http://203.0.113.10/Download/";
				VERSION_SERVER = "http://203.0.113.10/Download/";
				BUNDLE_SERVER = "http://203.0.113.10/Download/";
				LINE_PORT = "7800";
				GAME_PORT = "7801";
				break;
			case "beta":
				LINE_SERVER_IP = "203.0.113.10";
				GAME_SERVER_IP = "203.0.113.10";
				GDS_SERVER = "http://203.0.113.10:81/Download/";
				VERSION_SERVER = "http://203.0.113.10/Download/";
				BUNDLE_SERVER = "http://203.0.113.10/Download/";
				// This port already carries the 10000 offset, so under a secure scheme WS_PORT
				// raises it again: "18800" becomes "28800".
				LINE_PORT = "18800";
				GAME_PORT = "18801";
				break;
			// With a secure scheme, the line URL for this environment becomes the scheme, then
			// this host, then ":18800/websocket".
			case "stage":
				LINE_SERVER_IP = "stage-play.example";
				GAME_SERVER_IP = "stage-play.example";
				GDS_SERVER = "http://admin.stage-play.example/Download/";
				VERSION_SERVER = "http://admin.stage-play.example/AssetDownload/";
				BUNDLE_SERVER = "http://admin.stage-play.example/AssetDownload/";
				LINE_PORT = "8800";
				GAME_PORT = "8801";
				break;
			// These values are the same as the field defaults, so selecting "prod" restores the
			// start-up configuration.
			case "prod":
				LINE_SERVER_IP = "play.example";
				GAME_SERVER_IP = "play.example";
				GDS_SERVER = "http://gds-cdn.example/";
				VERSION_SERVER = "http://assets-cdn.example/";
				BUNDLE_SERVER = "http://assets-cdn.example/";
				LINE_PORT = "8800";
				GAME_PORT = "8801";
				break;
			}
		
			// The rebuild is needed because the composed strings were computed once at type
			// initialization and do not follow later changes to the host or port fields.
			// LINE_TEST_SERVER and LINE_SERVER are built the same way and end up equal.
			LINE_TEST_SERVER = URL_WS + LINE_SERVER_IP + ":" + WS_PORT(LINE_PORT) + "/websocket";
			LINE_SERVER = URL_WS + LINE_SERVER_IP + ":" + WS_PORT(LINE_PORT) + "/websocket";
			GAME_SERVER = URL_WS + GAME_SERVER_IP + ":" + WS_PORT(GAME_PORT) + "/websocket";
		}

		
		/// <summary>
		/// Command ids of messages the server pushes, as opposed to replies to requests.
		/// </summary>
		public struct ReceiveAPI
		{
			public const int COMMON_BROADCAST = 0;
			public const int ADD_MAP_OBJ_BROADCAST = 15002;
			public const int DELETE_MAP_OBJ_BROADCAST = 15003;
			public const int UPDATE_MAP_OBJ_BROADCAST = 15004;
			/// <summary>
			/// Shares the value 13060 with SendAPI.WATER_TOWER_GET_MARCH_INFO, so one id serves
			/// both directions.
			/// </summary>
			public const int WATER_TOWER_BROADCAST = 13060;
			public const int OTHER_LOGIN_IN = 11004; //login in other device
			/// <summary>
			/// The chat ids have the same values as the chat entries in SendAPI. CHAT_ALLIANCE_DYN
			/// exists only here.
			/// </summary>
			public const int CHAT_SYSTEM = 12000;
			public const int CHAT_KINGDOM = 12001;
			public const int CHAT_ALLIANCE = 12002;
			public const int CHAT_ALLIANCE_DYN = 12003;
			public const int CHAT_CROSS = 12004;
		}
		
		/// <summary>
		/// Request command ids, passed as the cmd argument when sending. Because they are const,
		/// they can serve as case labels in LocalData.GetLocalData. Entries are grouped by feature,
		/// not sorted by value.
		/// </summary>
		public struct SendAPI
		{
			/// <summary>
			/// Handled offline by LocalData, which returns a canned success reply with user id 1.
			/// </summary>
			public const int VERIFY_LINE_SERVER = 10000;
			
			public const int VERIFY_GAME_SERVER = 11000;
			public const int CHECK_PLAYER = 11001;
			public const int START_GAME = 11002;
			public const int GET_SERVER_LIST = 11006;
			public const int GET_OTHER_MAP_DATA = 11007;
			
			public const int CHAT_SYSTEM = 12000;
			public const int CHAT_KINGDOM = 12001;
			public const int CHAT_ALLIANCE = 12002;
			public const int CHAT_CROSS = 12004;
			public const int CHAT_HISTORY = 12010;

			public const int REQUEST_TRANSLATION = 12100;

			public const int REQUEST_VERSION = 13000;
			public const int INIT_PLAYER_INFO = 13001;
			public const int INIT_CITY_INFO = 13002;
			public const int INIT_BUILDING_INFO = 13003;
			public const int INIT_TROOPS_INFO = 13004;
			public const int INIT_JOB_INFO = 13006;
			public const int INIT_PLAYER_ITEM = 13008;
			/// <summary>
			/// Listed out of numeric order. Lookups use the value, so the position in this list has
			/// no effect.
			/// </summary>
			public const int UNLOCK_SLOT = 13085;
			public const int BUILDING_CONSTRUCT = 13011;
			public const int BUILDING_LEVELUP = 13012;
			public const int BUILDING_DESTRUCT = 13013;
			public const int BUILDING_CANCEL_JOB = 13014;
			public const int BUILDING_COLLECT_RESOURCE = 13015;
			public const int BUILDING_INSTANT_CONSTRUCT = 13016;
			public const int TROOP_TRAIN = 13021;
			public const int TROOP_INSTANT_TRAIN = 13022;
			public const int TROOP_CANCEL_JOB = 13023;
			public const int TROOP_TRAIN_COLLECT = 13024;
			public const int DISMISS_TROOP_INCITY = 13025;
			public const int GET_TROOP_SETTING_LIST = 13026;
			public const int SET_TROOP_SETTING_LIST = 13027;
			public const int CREATE_MARCH = 13031;
			public const int MARCH_CALL_BACK = 13032;
			public const int GET_REINFORCE_MARCH_LIST = 13033;
			public const int CITY_HALLOFWAR_MARCH_LIST = 13035;
			public const int WAR_RALLY_UNLOCK_SLOT = 13036;
			public const int RALLY_TROOP_INFO = 13037;
			public const int IGNORE_WATCH_TOWER_STATE = 13038;
			public const int ITEM_BUY = 13040;
			public const int ITEM_USE = 13041;
			public const int ITEM_BUY_AND_USE = 13042;
			public const int GET_PEDDLER_ITEMS = 13043;
			public const int BUY_PEDDLER_ITEM = 13044;
			public const int REFRESH_PEDDLER_ITEMS = 13045;
			public const int JOB_SPEEDUP_BY_ITEM = 13050;
			public const int JOB_SPEEDUP_BY_GEMS = 13051;
			public const int HOSPITAL_INIT = 13070;
			public const int HOSPITAL_START_CURE = 13071;
			public const int HOSPITAL_DISMISS_TROOPS = 13072;
			public const int HOSPITAL_COLLECT = 13073;
			public const int HOSPITAL_INSTANT_CURE = 13074;
			public const int RELOCATE_CITY = 13080;
			public const int RELOCATE_CITY_RANDOM = 13081;
			public const int FILL_UP_DURABILITY = 13083;
			public const int FILL_UP_DEFENSE = 13084;
			public const int WATER_TOWER_GET_MARCH_INFO = 13060;
			/// <summary>
			/// Has the same value 13072 as HOSPITAL_DISMISS_TROOPS, so both names send an identical
			/// request, and a switch cannot list both as separate cases.
			/// </summary>
			public const int DISMISS_TROOP_WOUNDED = 13072;
			public const int ZPROTO_CITY_RECOVER_DEFENCE = 13082;
			public const int ZPROTO_CITY_OUTFIRE = 13086;
			public const int INIT_PLAYER_BUFF = 13090;
			public const int PLAYER_CHANGE_NAME = 13100;
			public const int PLAYER_CHANGE_AVATAR = 13101;
			public const int OTHER_PLAYER_INFO = 13102;
			public const int OTHER_PLAYER_EQUIP_INFO = 13099;
			public const int REQUEST_WISH = 13105;
			public const int GET_WISH_INFO = 13106;
			public const int UPDATE_ALLIANCE_OPEN_FIRST_STATE = 13109;
			public const int INIT_PLAYER_SKILL = 13110;
			public const int LEVELUP_PLAYER_SKILL = 13111;
			public const int RESET_PLAYER_SKILL = 13112;
			public const int RESEARCH_INIT = 13120;
			public const int RESEARCH_STUDY = 13121;
			public const int RESEARCH_INSTANT_STUDY = 13122;
			public const int RESEARCH_CANCEL = 13123;
			public const int REQUEST_MESSAGE_MAX_ID = 13130;
			public const int REQUEST_MESSAGE = 13131;
			public const int SEND_MESSAGE = 13132;
			public const int MESSAGE_COLLECT_REWARD = 13134;
			public const int MESSAGE_READ = 13136;
			public const int SEND_GIFT = 13139;
			public const int ADD_BLACK_LIST = 13140;
			public const int GET_BLACK_LIST = 13141;
			public const int DELETE_BLACK_LIST = 13142;
			public const int GET_ALLIANCE_BLACK_LIST = 13145;
			public const int GET_TASK_LIST = 13151;
			public const int ACCEPT_TASK = 13152;
			public const int REQUEST_CHECK_MARKET = 13160;
			public const int GET_ACTIVITY_LIST = 13300;
			public const int GET_ACTIVITY_GDS = 13301;
			public const int GET_ACTIVITY_LOG 		= 13302;
			public const int GET_ACTIVITY_LORD_LOG 	= 13303;
			public const int GET_CASTLE_ACHIEVEMENT_LIST = 13601;
			public const int CLAIM_CASTLE_ACHIEVEMENT = 13602;
			public const int GET_RANK_LIST = 14001;
			public const int GETMAP = 15001;
			public const int GETSCENE_INFO = 15005;
			public const int GET_SCENE_WORLD_STATE = 15006;
			public const int GET_CROSS_SERVER_LIST = 15007;
		
			/// <summary>
			/// The alliance comment ids come before the other 16000-range alliance entries in the
			/// list, even though their values are higher.
			/// </summary>
			public const int ALLIANCE_COMMENT_GET_LIST			= 16040;
			public const int ALLIANCE_ADD_COMMENT				= 16041;
			public const int ALLIANCE_CHANGE_COMMENT			= 16042;

			public const int ALLIANCE_RECOMMENT_LIST = 16001;
			public const int ALLIANCE_GET_INFO = 16002;
			public const int ALLIANCE_CREATE = 16003;
			public const int ALLIANCE_CHANGE_NAME = 16004;
			public const int ALLIANCE_CHANGE_TAG = 16005;
			public const int ALLIANCE_CHANGE_ICON = 16006;
			public const int ALLIANCE_CHANGE_STATUS = 16007;
			public const int ALLIANCE_CHANGE_DESC = 16008;
			public const int ALLIANCE_CHANGE_LAN = 16009;

			public const int ALLIANCE_MEMBER_LIST = 16010;
			public const int ALLIANCE_MEMBER_KICK = 16011;
			public const int ALLIANCE_MEMBER_PROMOTE = 16012;
			public const int ALLIANCE_MEMBER_DEMOTE = 16013;
			public const int ALLIANCE_EXIT = 16014;
			public const int ALLIANCE_TRANSFER_LEADERSHIP = 16015;
			public const int ALLIANCE_MEMBER_LIST_MAP_POS = 16016;
			public const int ALLIANCE_IMPEACH = 16017;
			public const int ALLIANCE_APPOINT_TITLE = 16018;
			public const int ALLIANCE_CANCEL_TITLE = 16019;

			public const int ALLIANCE_INVITE = 16030;
			public const int ALLIANCE_INVITE_REPLY = 16031;
			public const int ALLIANCE_CHANGE_NOTICE = 16050;
			public const int ALLIANCE_APPLY_JOIN = 16021;
			public const int ALLIANCE_APPLY_LIST = 16020;
			public const int ALLIANCE_APPLY_REPLY = 16022;
			public const int ALLIANCE_PLAYER_APPLIED_LIST = 16023;
			public const int ALLIANCE_PLAYER_CANCEL_APPLY = 16024;
			/// <summary>
			/// Has the same value 13103 as SEARCH_PLAYER, and it sits in the 13000 range although
			/// the name marks it as an alliance call. The same applies to the next two alliance
			/// entries.
			/// </summary>
			public const int ALLIANCE_SEARCH_PLAYER = 13103;
			public const int ALLIANCE_RALLY_CLEAR_UI_NOTIFY = 13104;
			public const int ALLIANCE_SEND_MESSAGE = 13133;
			public const int GET_ALLIANCE_TIP_LIST = 16071;
			public const int GET_ALLIANCE_TIP_TYPE = 16072;

			public const int GET_REINFORCE_CAPACITY = 13034;

			public const int SAVE_FTE_COMPLETE = 13107;
			public const int SAVE_FTE_STEP = 13108;
			public const int RETRIEVE_NEAREST_OUTPOST_POSITION = 13010;
		
			public const int ALLIANCE_HELP_MEMBERS = 16062;
			public const int ALLIANCE_REQUEST_HELP = 16063;
			public const int ALLIANCE_HELP_ALL = 16065;
			public const int ALLIANCE_HELP_LIST = 16064;
		
			public const int ALLIANCE_SHOP_LIST = 16080;
			public const int ALLIANCE_SHOP_BUY = 16081;
			public const int ALLIANCE_CATALOG_BUY = 16082;
			public const int ALLIANCE_SHOP_POINT_LIST = 16083;
			public const int ALLIANCE_SHOP_BUY_HISTORY = 16084;
		
			public const int ALLIANCE_QUEST_GET_LIST = 16090;
			public const int ALLIANCE_QUEST_BEGIN_QUEST = 16091;
			public const int ALLIANCE_QUEST_ACCEPT_QUEST = 16092;
			public const int ALLIANCE_QUEST_REFRESH_LIST = 16093;
		
			public const int OPENALL_ALLIANCE_GIFT = 16099;
			public const int GET_ALLIANCE_GIFT_LIST = 16100;
			public const int OPEN_ALLIANCE_GIFT = 16101;
			public const int CLEAR_ALLIANCE_GIFT = 16102;
			public const int CLEAR_ALL_ALLIANCE_GIFT = 16103;

			public const int PLACE_ALLIANCE_BUILDING = 16200;
			public const int GET_ALLIANCE_BUILDING_INFO = 16201;
			public const int GET_ALLIANCE_BUILDING_DETAILS = 16202;
			public const int ALLIANCE_BUILDING_RETRACT = 16203;
			public const int ALLIANCE_BUILDING_ADD_VALUE = 16204;
			public const int ALLIANCE_BUILDING_MOVE = 16205;
			/// <summary>
			/// Uses a 13000-range value while the neighbouring alliance building ids are in the
			/// 16200 range.
			/// </summary>
			public const int ALLOC_BUILDING_SLOTS = 13039;
		
			public const int ALLIANCE_RESEARCH_LIST 			= 16106;
			public const int ALLIANCE_RESEARCH_DONATE 			= 16107;
			public const int ALLIANCE_RESEARCH_RESET_DONATE 	= 16108;
			public const int ALLIANCE_RESEARCH_RESEARCHING 		= 16109;
			public const int ALLIANCE_RESEARCH_SET_RECOMMEND 	= 16110;
			public const int ALLIANCE_RESEARCH_GET_DONATE 		= 16111;
			public const int ALLIANCE_DONATE_RANK 				= 16112;

			public const int ALLIANCE_WAR_HISTORY = 16130;
		
			public const int SEARCH_PLAYER = 13103;
			public const int VIP_GET_STATUS = 13170;
			public const int VIP_START = 13171;
			public const int VIP_POINT_BUY = 13172;

			public const int VALIDATE_PAYMENT_RECEIPT 	= 13200;
			public const int IAP_LIST             		= 13201;
			public const int DRAW_GOLD_BY_CARD          = 13202;
			public const int IAP_RANDOM_LIST		   	= 13203;
			public const int IAPPPAY_TRANSDATA			= 13204;
			public const int DAILY_IAP_LIST				= 13205;

			public const int SNS_ARNS = 13180;
		
			public const int GET_PLAYER_MAP_VIEWS = 13402;
			public const int EXPLORE_MAP_FOG = 13401;
			public const int GET_CITY_LIST_RANGE_MAPTOWER = 13407;

			// start new game apis 
			public const int BIND_GAME_CENTER       = 13501;
			/// <summary>
			/// Account binding comes in pairs: a bind id and a matching lookup id for the same
			/// platform. START_NEW_GAME and UNBIND_ACCOUNT take 13508 and 13509, which fall between
			/// those pairs.
			/// </summary>
			public const int GET_GC_OTHER_USER      = 13502;
			public const int GET_ACCOUNT_USER       = 13503;
			public const int BIND_FACEBOOK          = 13504;
			public const int GET_FB_OTHER_USER      = 13505;
			public const int BIND_GOOGLE            = 13506;
			public const int GET_GP_OTHER_USER      = 13507;
			public const int BIND_AMAZON            = 13510;
			public const int GET_AMAZON_OTHER_USER  = 13511;
			public const int BIND_WX 				= 13512;
			public const int GET_WX_OTHER_USER		= 13513;
			public const int START_NEW_GAME         = 13508;
			public const int UNBIND_ACCOUNT         = 13509;

		
			// lucky chest
			public const int GET_LOGIN_CHEST_LIST           = 13310;
			public const int OPEN_LOGIN_CHEST               = 13311;
			public const int UNLOCK_LOGIN_CHEST             = 13312;
		    public const int GET_CHEST_REWARDS				= 13313;
		
			// equipment
			public const int EQUIPMENT_ON_LIST				 = 13620;
			public const int EQUIPMENT_LIST                 = 13621;
			public const int EQUIPMENT_COMBINE              = 13622;
			public const int EQUIPMENT_COMBINE_IMMEDIATELY  = 13623;
			public const int CANCEL_EQUIPMENT_COMBINE_JOB   = 13624;
			public const int EQUIPMENT_DECOMPOSE            = 13625;
			public const int EQUIP_ITEM                     = 13626;
			public const int UNEQUIP_ITEM                   = 13627;
			public const int MATERIAL_COMBINE				= 13628;
			public const int MATERIAL_DECOMPOSE             = 13640;
			public const int UNLOCK_EQUIPMENT_SLOT          = 13629;
			public const int EQUIPMENT_COLLECT              = 13630;
			public const int PLAYER_EQUIP_GEM_INLAY 		= 13631;
			public const int PLAYER_EQUIP_GEM_UN_INLAY 		= 13632;
			public const int PLAYER_EQUIP_GEM_COMPOSE 		= 13633;
			public const int PLAYER_EQUIP_OPEN_HOLE 		= 13634;
		
			// king tower
			public const int GET_THRONE_DETAIL				= 17000;
			public const int GET_THRONE_TOWER               = 17001;
			public const int GET_THRONE_KING_LIST           = 17002;
			public const int GET_THRONE_TITLES              = 17003;
			public const int GET_THRONE_GIFTS               = 17004;
			public const int THRONE_GRANT_TITLE             = 17005;
			public const int THRONE_GRANT_GIFT              = 17006;
			public const int GET_THRONE_PLAYER_TITLE_INFO	= 17007;
			public const int GET_THRONE_TROOP_INFO 			= 17008;
			public const int THRONE_CHOOSE_KING_FLAG		= 17009;			
			/// <summary>
			/// Uses 11008, next to the game-server session ids, unlike the other throne ids in the
			/// 17000 range.
			/// </summary>
			public const int GET_GUEST_THRONE_DETAIL		= 11008;
			
			public const int GET_SEVENDAYS_LIST				= 13800;
			public const int CLAIM_SEVENDAYS_ITEM			= 13801;

			public const int ZPROTO_MESSAGE_GET_MESSAGE_BY_ID = 13135;

			public const int MERCHANT_SALE_LIST = 13700;
			public const int MERCHANT_EXCHANGE_ITEM = 13701;
		
			public const int GET_ALLIANCE_LEADER_POS = 16105;
			public const int GET_BOOKMARK_LIST = 13403;
			public const int SAVE_BOOKMARK_INFO = 13404;
			public const int UPDATE_BOOKMARK_INFO = 13405;
			public const int DELETE_BOOKMARK_INFO = 13406;
		
			// cave
			public const int GET_CAVE_MONSTER_INFO			= 13190;
			public const int ATTACK_CAVE_MONSTER			= 13191;
			public const int SWITCH_ATTACK_CAVE_MODE		= 13192;
			public const int OPEN_CAVE_MONSTER_CHEST		= 13193;
			public const int CLAIM_CAVE_MONSTER_REWARD		= 13194;

			//evaluation
			public const int GET_EVA_GIFT              		= 13137;
			public const int CLAIM_EVA_GIFT                 = 13138;

			public const int GET_WHEEL_GAME_INFO			= 13195;
			public const int PLAY_WHEEL_GAME				= 13196;
			public const int ACTIVE_WHEEL_GAME_2ND_JACKPOT	= 13197;
			public const int CROSS_TO_KINGDOM				= 13521;
			public const int CROSS_BACK_KINGDOM				= 13522;
			public const int GET_DRAGON_INFO				= 13408;
			public const int SET_DRAGON_INFO				= 13409;
			public const int GET_DRAGON_SEVENDAYS_REWARDS	= 13410;
			public const int GET_DRAGON_REWARD				= 13411;
			/// <summary>
			/// Placed after the dragon entries, though its value continues the wheel-game ids
			/// above.
			/// </summary>
			public const int REFRESH_WHEEL_GAME_INFO = 13198;
		
			public const int ACTIVE_PLAYER_RUNE             = 13802;
			public const int RUSE_PLAYER_RUNE             	= 13803;
			public const int BREAK_PLAYER_RUNE             	= 13804;
		}		
	}
