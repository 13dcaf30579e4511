/*
 * Declares data classes for game-state payloads and the records nested inside them; many derive
 * from GKServerVO, while nested records such as ApiSceneObj, ApiOccupyAlliance and the throne
 * records are plain classes. Larger payloads compose the shared records ApiResourceVO,
 * ApiPlayerConfig, ApiJobVO and ApiBuildingVO, so one object can carry resources, config and a job
 * together. Counts keyed by string id, such as troops, traps, items, skills and techs, are
 * Dictionary<string,int> fields. Apart from ApiBuffVO.clone, the only behavior is field
 * initializers: -1 or Int32.MinValue markers, defaults of 1, and protoId presets from
 * NetAPI.SendAPI.
 */
using System;
using System.Collections.Generic;
using GKServer;

namespace GKServer {
	/// <summary>
	/// Declares no fields of its own; any data it holds comes from members inherited from
	/// GKServerVO.
	/// </summary>
	public class EmptyClassVo : GKServerVO {
	}

	public class TimeSycVO : GKServerVO {

		// 服务器时间
		public int server_time;
	}

	/// <summary>
	/// Resource snapshot reused by many classes below; the four stock amounts are long while silver
	/// and gold are int, and ReceiveInitPlayerVO declares the same six names with the same types,
	/// so values copy across without casts.
	/// </summary>
	public class ApiResourceVO : GKServerVO {
		public int id;
		public long food;
		public long wood;
		public long stone;
		public long ore;
		public int silver;
		public int gold;
	}

	/// <summary>
	/// player config vo.
	/// </summary>
	public class ApiPlayerConfig : GKServerVO {
		public int id;
		public string name;
		public int avatar;
		public int title;
		public long exp;
		public int level;
		public long power;
		public int stamina;
		public int stamina_update;
		public int view_point;
		public int last_view_update_time;
		public int vip_level;
		public int vip_exp;
		public int vip_continu_day;
		public int monster_level;
		public int hero_skill_point;
		public int hero_monster_point;
		public long alliance_id;
		public int alliance_pos;
		public int clan_point;
		public int fte_step;
		public int status;
		/// <summary>
		/// Has no initializer, so it stays null until assigned; check before iterating. The same
		/// holds for the other List and Dictionary fields in this file.
		/// </summary>
		public List<int> states;
		public int equip_max_slot;
		public int active_rune_group_id;
		public int campsite_action;
		public int campsite_atk_level;
		public int campsite_action_time;
		public int create_time;
		public int levelup_time;
		public int alliance_campsite_attack;
	}

	/// <summary>
	/// building vo.
	/// </summary>
	public class ApiBuildingVO : GKServerVO {
		public long building_id;
		public int type_id;
		public int level;
		public int slot;
		public int collect_time;
		public int last_collect_count;
		public int status;
	}

	/// <summary>
	/// job vo.
	/// </summary>
	public class ApiJobVO : GKServerVO {
		public int player_id;
		public long alliance_id;
		public long id;
		public int type;
		public int sub_type;
		public int jw_channel;
		public int start_time;
		public int life_time;
		public int end_time;
		public int for_help;
		public int max_help_count;
		public int help_count;
		public int status;
		/// <summary>
		/// Values are typed object, so each entry needs a cast or conversion before use, and the
		/// class puts no limit on which keys appear.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, object> content;
	}

	public class ApiBuffVO : GKServerVO
	{
		public int type;
		public int sub_type;
		public long buff_id;
		public int start_time;
		public int end_time;
		public int status;

		/// <summary>
		/// Defaults to 1 when not assigned, whereas the other int fields default to 0.
		/// </summary>
		public int is_show = 1;

		/// <summary>
		/// Creates a new instance and copies the six fields above it one at a time; is_show is not
		/// among them, so the copy holds the initializer value 1 whatever the source held.
		/// </summary>
		public ApiBuffVO clone()
		{
			    ApiBuffVO buff = new ApiBuffVO();
			    buff.type = this.type;
			    buff.sub_type = this.sub_type;
			    buff.buff_id = this.buff_id;
			    buff.start_time = this.start_time;
			    buff.end_time = this.end_time;
			    buff.status = this.status;

			return buff;
		}
	}

	public class ApiPlayerTroops : GKServerVO {
		public System.Collections.Generic.Dictionary<string,int> troops;//troops
		public System.Collections.Generic.Dictionary<string, int> traps;//trap
	}

	/// <summary>
	/// Not derived from GKServerVO; one class serves every kind of map object, and the comment
	/// headings below group its fields by kind.
	/// </summary>
	public class ApiSceneObj
	{
		public int obj_type;
		public long obj_id;
		public int obj_typeid;
		public int x;
		public int y;
		public int kind;
		//player
		public int level=-1;
		//kill 1,3,4
		public string name;
		public List<int> states;
		//occupy
		public long job_id=-1;
		//alliance
		public long alliance_id;
		public string alliance_name;
		public string alliance_tag;
		public string alliance_icon;
		//march
		public int last_march_type=-1;
		/// <summary>
		/// Like last_march_type, starts at -1 so a march type that was never set is told apart from
		/// type 0; level, job_id, target_objtype, target_objid, city_level and dragon_type use the
		/// same -1 marker.
		/// </summary>
		public int march_type=-1;
		//target_kind
		public int target_objtype=-1;
		public long target_objid=-1;
		public int target_objtypeid;
		public int target_player_id;
		public string target_player_name;
		public long target_alliance_id;
		public string target_alliance_name;
		public string target_alliance_tag;
		public string target_alliance_icon;
		public int player_id;
		public string player_name;
		public int start_time;
		public int end_time;
		public int start_x;
		public int start_y;
		public int corner_x;
		public int corner_y;
		public int end_x;
		public int end_y;
		public float speed_x;
		public float speed_y;
		public int speed_t;
		public System.Collections.Generic.Dictionary<string,int> troops;
		public int hp;
		public int player_avatar;
		//buff
		public int buff_id;
		//watch_tower
		public int view_radius;
		//city
		public int city_level=-1;
		//throne
		public ApiThroneDetailsVO throne_detail;

		//tower
		public int status;
		public int buy_radius;
		public int coc_id;
		public int gen_id;
		public int building_value;
		public int place_time;
		public int done_time;
		public int occupier_player_id;
		public string occupier_player_name;
		/// <summary>
		/// Nested record with no initializer, so it is null until assigned; guard before reading
		/// its alliance fields.
		/// </summary>
		public ApiOccupyAlliance occupier_alliance;

		//dragon
		public int skin;
		public int from_world_id;
		/// <summary>
		/// Starts at -1 like the other markers in this class; check for -1 before using it as a
		/// dragon type.
		/// </summary>
		public int dragon_type=-1;
		public int dragon_level;


	}

	/// <summary>
	/// Groups the same four alliance fields that ApiSceneObj lists flat under its alliance heading,
	/// and is nested in ApiSceneObj as occupier_alliance.
	/// </summary>
	public class ApiOccupyAlliance
	{
		public long alliance_id;
		public string alliance_name;
		public string alliance_tag;
		public string alliance_icon;
	}

	public class ApiWatchTowerNotify
	{
		public string attack_phase;
		public int attacker_id;
		public string attacker_name;
		public int arrive_time;
		public int attack_type;
	}

	/// <summary>
	/// Carries filtered_states and states with the same types as ReceiveInitCityVO, keyed by a long
	/// city_id.
	/// </summary>
	public class ApiCityState
	{
		public long city_id;
		public List<int> filtered_states;
		public List<int> states;
	}

	/// <summary>
	/// Not derived from GKServerVO, unlike most classes named Receive here; it bundles a job with
	/// troops, resources and player config.
	/// </summary>
	public class ReceiveMarchJob{
		public ApiJobVO job;
		public Dictionary<string,int> troops;
		public ApiResourceVO player_resource;
		public ApiPlayerConfig player_config;
	}

	public class ApiPlayerInfoVO : GKServerVO {
		public int id;
		public string name;
		public int level;
		public long alliance_id;
		public int title;

		/// <summary>
		/// Experience and stamina come as total and current pairs of long values, separate from the
		/// exp and stamina fields of ApiPlayerConfig.
		/// </summary>
		public long totalEXP;
		public long currentEXP;
		public long totalStamina;
		public long currentStamina;

		public int avatar;
		public int weaponID;
		public int weaponLevel;
		public int TOPID;
		public int TOPLevel;
		public int shoesID;
		public int shoesLevel;
		public int helmitID;
		public int helmitLevel;
		public int pantsID;
		public int pantsLevel;
		public int ACCID;//饰品
		public int ACCLevel;

		/// <summary>
		/// These four are strings, separate from the numeric power fields below; this class does
		/// not convert between them.
		/// </summary>
		public string power;
		public string kills;
		public string vip;
		public string loyalty;

		/// <summary>
		/// Only TotalPower, LordPower and DragonPower are long; the other parts are int, so
		/// arithmetic that mixes them is widened to long.
		/// </summary>
		public long TotalPower;
		public long LordPower;
		public int TroopPower;
		public int BuildingPower;
		public int SciencePower;
		public int TrapPower;
		public int EquipmentPower;
		public long DragonPower;

		public int battles_won;
		public int battles_lost;
		public int attacks_won;
		public int attacks_lost;
		public int defenses_won;
		public int defenses_lost;
		public int victory_rate;
		public int scout_count;
		public int troops_killed;
		public int troops_lost;
		public int traps_detroyed;
		public int traps_lost;
		public int troops_healed;
		public int monsters_killed;

		public List<PlayerEqupment> equip_list;//装备

	}

	public class ReceiveVerifyLineServerVO : GKServerVO {
		public int succ;
		public string ip;
		public int port;
		public int userid;
		public string org_mobile_id;
		public int current_world;
		public string token;
		public string gds_url;
		public string bundle_url;
		public string upgrade_url;
		public int maintaince_time;
		public int new_user;
		
	}
	
	public class ReceiveVerifyGameServerVO : GKServerVO {
		public int code;
		public int server_time;
	}
	
	public class ReceiveCheckPlayerVO : GKServerVO {
		public int succ;
	}
	
	public class ReceiveStartGameVO : GKServerVO {
		public int succ;
		public int forbid_endtime;
	}
	
	// 初始化玩家
	public class ReceiveInitPlayerVO : GKServerVO {
		
		/// <summary>
		/// Flattens config, resources and battle statistics into one payload: resource names and
		/// types match ApiResourceVO, the battle counters share names and int types with
		/// ApiPlayerInfoVO, and the config fields match ApiPlayerConfig apart from player_id and
		/// player_name.
		/// </summary>
		public int player_id;
		public string player_name;
		public int avatar;
		public int level;
		public int title;
		public long exp;
		public int stamina;
		public int stamina_update;
		public int vip_level;
		public int vip_exp;
		public int vip_continu_day;
		public int view_point;
		public int last_view_update_time;
		public int gold;
		public int silver;
		public long power;
		
		public long food;
		public long wood;
		public long stone;
		public long ore;
		
		public long alliance_id;
		public int alliance_pos;
		public int clan_point;
		public int hero_skill_point;
		public int hero_monster_point;
		public int player_hero_status;
		public int monster_level;
		public int fte_step;

		public int attacks_won;
		public int attacks_lost;
		public int defenses_won;
		public int defenses_lost;
		public int scout_count;
		public int troops_killed;
		public int troops_lost;
		public int troops_healed;
		public int traps_detroyed;
		public int traps_lost;
		public int monsters_killed;

		public List<int> states;
		public int equip_max_slot;
		public int forbid_chat_endtime;
		public int active_rune_group_id;
		public long dragon_power;
		public int campsite_action;
		public int campsite_atk_level;
		public int campsite_action_time;
		public int create_time;
		public int levelup_time;
		public int alliance_campsite_attack;
		/// <summary>
		/// Defaults to 1 rather than 0 when not assigned.
		/// </summary>
		public int bundle_version_cachebreaker = 1;
	}
	
	// 初始化城市
	public class ReceiveInitCityVO : GKServerVO {
		
		public long city_id;
		public string name;
		/// <summary>
		/// Coordinates are named xCoord and yCoord here, while ApiSceneObj and the bookmark and
		/// tower records use x and y, so mapping code must rename them.
		/// </summary>
		public int xCoord;
		public int yCoord;
		public int level;
		public int defence;
		public int update_time;
		public List<int> filtered_states;
		public List<int> states;
		public int durability;
		public int durability_update;
		public Dictionary<string,int> lock_slot;
		public int from_world_id;
		public int to_world_id;
		public int move_city_reason;
		public int rune_is_lock;
		public int equip_class_is_lock;
	}
	
	// 初始化buildings
	public class ReceiveInitBuildingVO : GKServerVO {
		
		public int succ;
		public List<ApiBuildingVO> list;
	}
	
	// 	初始化工作
	public class ReceiveInitJobVO : GKServerVO {
		public List<ApiJobVO> list;
	}

	public class ReceiveInitJobListVO : GKServerVO {
		public List<ApiJobVO> list;
		/// <summary>
		/// list and alliance_list are separate lists of the same ApiJobVO type; each entry still
		/// carries its own player_id and alliance_id.
		/// </summary>
		public List<ApiJobVO> alliance_list;
	}

	public class ReceiveBuildingConstructVO : GKServerVO {
		public ApiBuildingVO building;
		public ApiResourceVO player_resource;
		public ApiJobVO job;
		public ApiPlayerConfig player_config;
		public Dictionary<string, int> inventory;
	}

	/// <summary>
	/// Same fields as ReceiveBuildingConstructVO except that it has no job and carries a full
	/// ReceiveInitCityVO as city.
	/// </summary>
	public class ReceiveBuildingInstantConstructVO : GKServerVO {
		public ApiBuildingVO building;		
		public ApiResourceVO player_resource;
		public ApiPlayerConfig player_config;
		public ReceiveInitCityVO city;
		public Dictionary<string, int> inventory;
	}

	public class ReceiveBuildingLevelupVO : GKServerVO {
		public int succ;
		/// <summary>
		/// An int named ApiResourceVO: inside this class the simple name ApiResourceVO resolves to
		/// this field rather than the class, so code added here must write GKServer.ApiResourceVO
		/// to reach the type. The next two classes repeat this.
		/// </summary>
		public int ApiResourceVO;
		public int userId;
		/// <summary>
		/// Preset from NetAPI.SendAPI.BUILDING_LEVELUP when the object is constructed, so it holds
		/// that constant unless overwritten; the two classes below preset their own constants the
		/// same way.
		/// </summary>
		public int protoId = NetAPI.SendAPI.BUILDING_LEVELUP;
	}

	public class ReceiveBuildingDestructVO : GKServerVO {
		public int succ;
		public int ApiResourceVO;
		public int userId;
		public int protoId = NetAPI.SendAPI.BUILDING_DESTRUCT;
	}

	public class ReceiveBuildingListVO : GKServerVO {
		public int succ;
		public int ApiResourceVO;
		public int userId;
		public int protoId = NetAPI.SendAPI.INIT_BUILDING_INFO;
	}

	/// <summary>
	/// Not derived from GKServerVO; holds a building and the resources together.
	/// </summary>
	public class ReceiveResourceCollectVO {
		public ApiBuildingVO building;
		public ApiResourceVO player_resource;
	}

	// 	加速工作
	public class ReceiveInstantJobVO {		
		/// <summary>
		/// This class does not derive from GKServerVO; besides building, job, resources and config
		/// it carries a whole city record and a techs dictionary shaped like
		/// ReceiveInitResearchVO's.
		/// </summary>
		public ApiBuildingVO building;
		public ApiJobVO job;		
		public ApiResourceVO player_resource;
		public ApiPlayerConfig player_config;
		public ReceiveInitCityVO city;
		public Dictionary<string, int> techs;
	}
	
	// 	训练士兵
	public class ReceiveTrainVO : GKServerVO {
		/// <summary>
		/// Returns resources and a job together with an item dictionary; ReceiveTrainCancelVO
		/// carries config in place of items.
		/// </summary>
		public ApiResourceVO player_resource;
		public ApiJobVO job;
		public Dictionary<string, int> item;
	}

	//领取士兵
	public class ReceiveTrainCollectVO : GKServerVO {
		/// <summary>
		/// Troops and traps are separate dictionaries of the same shape, sent along with a job and
		/// the player config.
		/// </summary>
		public ApiJobVO job;
		public Dictionary<string, int> troops;
		public Dictionary<string, int> traps;
		public ApiPlayerConfig player_config;
	}

	public class ReceiveTrainCancelVO : GKServerVO {
		public ApiResourceVO player_resource;
		public ApiPlayerConfig player_config;
		public ApiJobVO job;
	}

	//士兵加速
	public class ReceiveInstantTrainVO : GKServerVO {
		/// <summary>
		/// Like ReceiveTrainCollectVO it returns troops and traps, but with resources and items in
		/// place of a job.
		/// </summary>
		public ApiResourceVO player_resource;
		public ApiPlayerConfig player_config;
		public Dictionary<string, int> troops;
		public Dictionary<string, int> traps;
		public Dictionary<string,int> item;
	}
	
	public class ReceiveHospitalTroopVO : GKServerVO {
		/// <summary>
		/// hold_troops and cure_troops are two separate string-keyed count dictionaries; the
		/// hospital classes below repeat them in different combinations.
		/// </summary>
		public Dictionary<string, int> hold_troops;
		public Dictionary<string, int> cure_troops;
	}
	
	public class ReceiveHealTroopVO : GKServerVO {
		/// <summary>
		/// Adds a job, resources and items to the two hospital dictionaries.
		/// </summary>
		public ApiJobVO job;
		public Dictionary<string, int> hold_troops;
		public Dictionary<string, int> cure_troops;
		public ApiResourceVO player_resource;
		public Dictionary<string, int> item;
	}
	
	public class ReceiveInstantHealTroopVO : GKServerVO {
		/// <summary>
		/// Carries troops as well as both hospital dictionaries, plus resources, config and items.
		/// </summary>
		public Dictionary<string, int> hold_troops;
		public Dictionary<string, int> cure_troops;
		public ApiResourceVO player_resource;
		public Dictionary<string, int> troops;
		public ApiPlayerConfig player_config;
		public Dictionary<string, int> item;
	}

	public class ReceiveHospitalCollectVO : GKServerVO {
		/// <summary>
		/// Has cure_troops but no hold_troops, alongside a job, troops and config.
		/// </summary>
		public ApiJobVO job;
		public Dictionary<string, int> troops;
		public Dictionary<string, int> cure_troops;
		public ApiPlayerConfig player_config;
	}

	public class ReceiveDismissTroopInCityVO : GKServerVO {
		public Dictionary<string, int> troops;
		public Dictionary<string, int> traps;
		public ApiResourceVO player_resource;
		public ApiPlayerConfig player_config;
	}

	public class ReceiveDismissTroopWoundedVO : GKServerVO {
		public Dictionary<string, int> hold_troops;
	}

	public class ReceiveMarchSpeedupByItems : GKServerVO {
		/// <summary>
		/// Carries a building as well as the job; ReceiveMarchRecallByItems below has the same
		/// fields minus building.
		/// </summary>
		public ApiJobVO job;
		public ApiBuildingVO building;
		public ApiResourceVO player_resource;
		public Dictionary<string, int> item;
	}

	public class ReceiveMarchRecallByItems : GKServerVO {
		public ApiJobVO job;
		public ApiResourceVO player_resource;
		public Dictionary<string, int> item;
	}

	public class ApiItemVO : GKServerVO {
		/// <summary>
		/// This class and ApiMonsterVO use a string id, unlike the numeric ids of the other records
		/// here.
		/// </summary>
		public string id;
		public int count;
	}

	public class ApiMonsterVO : GKServerVO {
		public string id;
		public int level;
	}

	public class ReceiveInitItemVO : GKServerVO {
		public Dictionary<string, int> inventory;
	}

	public class ReceiveBuyItemVO : GKServerVO {
		public Dictionary<string, int> item;
		public ApiResourceVO player_resource;
	}
	
	public class ReceiveUseItemVO : GKServerVO {
		public ApiResourceVO player_resource;
		public ApiBuffVO player_buff;
		public Dictionary<string, int> item;
		public ApiPlayerConfig player_config;
		public WishTreeVO player_wish;
		public ApiReceiveRewardsVO rewards;
		public Dictionary<string, int> inventory;
		public ApiJobVO job;
		public int chip_balance;
		/// <summary>
		/// Starts at Int32.MinValue rather than 0, so a payload that leaves swords unset can be
		/// told apart from a real count of 0; compare against Int32.MinValue, not 0.
		/// </summary>
		public int swords = Int32.MinValue;
	}

	// 	初始化buff
	public class ReceiveInitBuffVO : GKServerVO {
		/// <summary>
		/// A list of ApiBuffVO; ApiBuffVO.clone gives a copy whose int fields can change without
		/// touching the list entry.
		/// </summary>
		public List<ApiBuffVO> buff_list;
	}

	// 	初始化skill
	public class ReceiveInitSkillVO : GKServerVO {
		/// <summary>
		/// Skills as a string-keyed int dictionary; ReceiveLevelUpSkillVO and ReceiveResetSkillVO
		/// return the same shape.
		/// </summary>
		public Dictionary<string, int> skills;
		
	}

	public class ReceiveLevelUpSkillVO : GKServerVO {
		public Dictionary<string, int> skills;
		public ApiPlayerConfig player_config;
	}

	public class ReceiveResetSkillVO : GKServerVO {
		public ApiPlayerConfig player_config;
		public ApiResourceVO player_resource;
		public Dictionary<string, int> item;
		public Dictionary<string, int> skills;
	}

	public class ReceiveInitResearchVO : GKServerVO {
		public Dictionary<string, int> techs;
	}

	public class ReceiveStudyResearchVO : GKServerVO {
		/// <summary>
		/// Starting returns resources and a job, the instant variant returns techs instead of a
		/// job, and cancel returns a job with config and resources.
		/// </summary>
		public ApiResourceVO player_resource;
		public ApiJobVO job;
	}

	public class ReceiveInstantStudyResearchVO : GKServerVO {
		public ApiPlayerConfig player_config;
		public ApiResourceVO player_resource;
		public Dictionary<string, int> techs;
	}

	public class ReceiveCancelResearchVO : GKServerVO {
		public ApiPlayerConfig player_config;
		public ApiResourceVO player_resource;
		public ApiJobVO job;
	}

	public class ReceiveSendMessageVO : GKServerVO {
		public ApiUpdateMessage update_message;
	}

	public class ReceiveSendGiftVO : GKServerVO {
		public Dictionary<string, int> inventory;
	}

	public class ReceiveVIPWorkerVO : GKServerVO {
		public ApiJobVO job;
	}

	public class ReceiveVIPStartVO : GKServerVO {
		public Dictionary<string, int> item;
		public ApiResourceVO player_resource;
		public ApiJobVO job;
	}

	public class ReceiveVIPPointVO : GKServerVO  {
		public Dictionary<string, int> item;
		public ApiResourceVO player_resource;
		public ApiPlayerConfig player_config;
	}

	public class ApiUpdateMessage {
		public int channel;
		public long type;
		public long max;
		/// <summary>
		/// Explicit empty parameterless constructor; fields stay at their zero defaults until
		/// assigned.
		/// </summary>
		public ApiUpdateMessage(){

		}
	}
	
	public class AllianceTipListVO : GKServerVO {
		public Dictionary<string, int> tip_list;
	}

	public class ReceivePaymentVO : GKServerVO {
		public ApiResourceVO player_resource;
		public ApiPlayerConfig player_config;
		/// <summary>
		/// Each of the four card kinds has its own draw and end time pair; none is derived from
		/// another.
		/// </summary>
		public int weekly_card_draw_time;
		public int weekly_card_end_time;
		public int monthly_card_draw_time;
		public int monthly_card_end_time;
		public int quarterly_card_draw_time;
		public int quarterly_card_end_time;
		public int yearly_card_draw_time;
		public int yearly_card_end_time;
		public List<IapGDS> iap_cfg;
	}
	
	public class ReceiveAllianceGiftVO : GKServerVO {
		public List<ApiAllianceGiftVO> list;
	}
	
	public class ReceiveOpenAllianceGiftVO : GKServerVO {
		/// <summary>
		/// Carries the opened gift together with the alliance, inventory, config, resources and
		/// equipment; ReceiveOpenAllAllianceGiftVO has the same fields without alliance_gift.
		/// </summary>
		public ApiAllianceGiftVO alliance_gift;
		public AllianceInfoVO alliance;
		public Dictionary<string, int> inventory;
		public ApiPlayerConfig player_config;
		public ApiResourceVO player_resource;
		public List<PlayerEqupment> equip_list;
	}

	public class ReceiveOpenAllAllianceGiftVO : GKServerVO {
		public Dictionary<string, int> inventory;
		public ApiPlayerConfig player_config;
		public ApiResourceVO player_resource;
		public AllianceInfoVO alliance;
		public List<PlayerEqupment> equip_list;
	}
	
	public class ReceiveClearAllianceGiftVO : GKServerVO {
		/// <summary>
		/// Typed as object, so readers must test or cast it before use; the class fixes no element
		/// type.
		/// </summary>
		public object del_list;
		
	}
	
	public class ApiAllianceGiftVO {
		public long id;
		public int player_id;
		public int gift_id;
		public object gift_content;//Dictionary<string,int>;There are other types of gifts
		public int create_time;
		public int end_time;
		public int status;
	}

	public class ReceiveLoginChestVO : GKServerVO {
		public List<ApiLoginChestVO> chest_list;
	}
	
	public class ApiLoginChestVO {
		public long id;
		public int player_id;
		public int chest_type;
		public int chest_id;
		public int start_time;
		public int end_time;
		public int continu_count;
		public int max_count;
		public int free_opend_count;
		/// <summary>
		/// Stored as a raw string; this class does not parse it.
		/// </summary>
		public string reward_data;
	}

	public class ReceiveLoginRewardsVO : GKServerVO {
		public int id;
		public int type;
		public int next_id;
		/// <summary>
		/// reward and next_reward are ints kept apart from the string reward_data and
		/// next_reward_data; nothing here links the two forms.
		/// </summary>
		public int reward;
		public int next_reward;
		public string reward_data;
		public string next_reward_data;
	}

	public class ReceiveOpenChestVO : GKServerVO {
		public ApiReceiveRewardsVO rewards;
		public List<ApiLoginChestVO> chest_list;
	}

	public class ReceiveUnLockChestVO : GKServerVO {
		public Dictionary<string, int> inventory;
		public List<ApiLoginChestVO> chest_list;
	}

	/// <summary>
	/// Same five fields as ReceiveOpenAllAllianceGiftVO, but not derived from GKServerVO;
	/// ReceiveUseItemVO, ReceiveOpenChestVO and ReceiveExchangeMerchantItemVO nest it as rewards.
	/// </summary>
	public class ApiReceiveRewardsVO {
		public Dictionary<string, int> inventory;
		public ApiPlayerConfig player_config;
		public ApiResourceVO player_resource;
		public AllianceInfoVO alliance;
		public List<PlayerEqupment> equip_list;
	}

	public class ReceiveMerchantItemListVO : GKServerVO {
		public ApiMerchantInCityVO merchant_status_in_city;
		public List<ApiMerchantItemVO> merchant_saled_list;
	}

	public class ApiMerchantInCityVO
	{
		public int coc_id;
		public int gen_id;
		public int status;
		public int start_time;
		public int end_time;
	}

	public class ApiMerchantItemVO
	{
		public int id;
		public int c;
		public int s;
	}

	public class ReceiveExchangeMerchantItemVO : GKServerVO {
		public ApiReceiveRewardsVO rewards;
		public List<ApiMerchantItemVO> merchant_saled_list;
	}

	public class ReceiveAllianceLeaderPOS : GKServerVO {
		public ApiPlayerConfig player_config;
		/// <summary>
		/// leader_pos and recommend_pos are separate string-keyed int dictionaries; is_leader is an
		/// int, not a bool.
		/// </summary>
		public Dictionary<string, int> leader_pos;
		public Dictionary<string, int> recommend_pos;
		public int is_leader;
	}

	public class ReceiveBookmarkVO : GKServerVO {
		public ApiReceiveBookMarkVO bookmark_info;
	}

	public class ReceiveBookmarkListVO : GKServerVO {
		public List<ApiReceiveBookMarkVO> bookmark_list;
	}

	public class ApiReceiveBookMarkVO{
		/// <summary>
		/// Each bookmark pairs a world_id with x and y, so equal coordinates in different worlds
		/// make different entries.
		/// </summary>
		public long id;
		public int type;
		public string name;
		public int world_id;
		public int x;
		public int y;
	}

	public class ReceiveThroneDetailsVO : GKServerVO {
		/// <summary>
		/// Wraps the same ApiThroneDetailsVO record that ApiSceneObj carries as throne_detail.
		/// </summary>
		public ApiThroneDetailsVO throne_detail;
	}

	public class ApiThroneDetailsVO{
		public int state;
		public long alliance_id;
		public string alliance_name;
		public string alliance_tag;
		public string alliance_icon;
		public int alliance_leader_id;
		public string alliance_leader_name;
		public int alliance_leader_avatar;
		public int start_time;
		public int occupy_end_time;
		public int is_first_one;
	}

	public class ReceiveThroneTowerVO : GKServerVO {
		public List<ApiThroneTowerVO> guard_towers;
	}

	public class ApiThroneTowerVO{
		public int id;
		public int x;
		public int y;
		public int state;
		public long alliance_id;
		public string alliance_name;
		public string alliance_tag;
		public string alliance_icon;
		/// <summary>
		/// Tower entries repeat the alliance fields flat rather than nesting ApiOccupyAlliance.
		/// </summary>
		public int obj_typeid;
	}

	public class ReceiveThroneKingListVO : GKServerVO {
		public List<ApiThroneKingVO> king_history;
	}

	public class ApiThroneKingVO{
		public int player_id;
		public string alliance_tag;
		public string player_name;
		/// <summary>
		/// Called player_avatar here but player_icon in ApiThroneTitlesVO and ApiThroneTitleInfo,
		/// so code moving the value between these records must map the names.
		/// </summary>
		public int player_avatar;
		public int time;
	}

	public class ReceiveThroneTitlesVO : GKServerVO {
		public List<ApiThroneTitlesVO> titles;
	}

	public class ApiThroneTitlesVO{
		public int title_id;
		public int player_id;
		public string player_name;
		public string alliance_tag;
		public int player_icon;
		public int end_time;
	}

	public class ReceiveThroneGiftsVO : GKServerVO {
		public List<ApiThroneGiftVO> king_gifts;
	}

	public class ApiThroneGiftVO{
		public int gift_id;
		public int left_num;
		public int got;
	}

	public class ReceiveThroneTitleInfo : GKServerVO {
		public ApiThroneTitleInfo title_info;
	}
	
	public class ApiThroneTitleInfo{
		public int title_id;
		public int player_id;
		public string player_name;
		public int player_icon;
		public int end_time;
	}

	//请求夺位战领奖统计信息
	public class ReceiveThroneTroopInfo : GKServerVO {
		public APiThroneTroopInfo troops_info;
	}
	
	public class APiThroneTroopInfo{
		/// <summary>
		/// player_ids, player_names, player_avatars and troops are four separate lists; nothing in
		/// this class keeps their lengths equal.
		/// </summary>
		public List<int> player_ids;
		public List<string> player_names;
		public List<int> player_avatars;
		public List<System.Collections.Generic.Dictionary<string, int>> troops;
		public int dragon_level;
		public string dragon_name;
		/// <summary>
		/// Starts at -1, like the dragon_type marker in ApiSceneObj.
		/// </summary>
		public int dragon_type = -1;
	}

	//接收系统怪物
	public class ReceiveCaveMonster : GKServerVO {
		public ApiCaveMonsterVO cave_mon;
		public List<MonsterGameGDS> cfg_monster_game;
		/// <summary>
		/// Unlike ReceiveUseItemVO.swords, this field has no initializer and starts at 0.
		/// </summary>
		public int swords;
		public int free_attack_count;
	}
	
	//接收攻击系统怪物
	public class ReceiveAttackCaveMonster : GKServerVO {
		public ApiCaveMonsterVO cave_mon;
		/// <summary>
		/// A single dictionary here, while ApiCaveMonsterVO.rewards is a list of dictionaries; the
		/// two do not convert into each other directly.
		/// </summary>
		public Dictionary<string,int> rewards;
		public int swords;
		public int free_attack_count;
	}
	
	public class ApiCaveMonsterVO{
		public int attack_mode;
		public int mon_type_id;
		public int mon_hp;
		public int free_left_seconds;
		public List<System.Collections.Generic.Dictionary<string, int>> rewards;
		public int can_claim;
	}
}
