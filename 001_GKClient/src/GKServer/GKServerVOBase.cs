/*
 * Declares plain data records for exploration and map views, accounts and bans, equipment crafting
 * and gems, alliance buildings, research and war history, dragons, the wheel game, the timed
 * peddler shop and cross-world data. Most records that wrap a whole reply derive from the empty
 * abstract GKServerVO, so they share one base type. They nest element classes, and some of those
 * derive from GKServerVO too while others are plain classes with no base. Many records carry a
 * refreshed inventory, player_resource, player_config or job next to their own result, so one
 * reply updates several pieces of client state at once. Apart from PeddlerItem's two parsing
 * helpers, the types hold only public fields and empty constructors.
 */
using System.Collections.Generic;

/// <summary>
/// Empty abstract root with a protected constructor, so it can only be created through a derived
/// class; it adds no members and only supplies the shared base type.
/// </summary>
public abstract class GKServerVO
{
    protected GKServerVO() { }
}

/// <summary>
/// Same empty, protected-constructor shape as GKServerVO, kept separate so client-side records do
/// not share that base type.
/// </summary>
public abstract class GKClientVO
{
    protected GKClientVO() { }
}

namespace GKServer
{
    /// <summary>
    /// Bundles three independent parts: the player's config, a single map view point and any
    /// rewards granted alongside them.
    /// </summary>
    public class ExploreInfoVO : GKServerVO
    {
        public ApiPlayerConfig player_config;
        public ApiMapViewPoint explore_info;
        public ApiReceiveRewardsVO rewards;

        public ExploreInfoVO() {
        }
    }
    public class CityListRangeMapTower : GKServerVO
    {
        public List<ApiCityRangeTowerVO> cities;

        public CityListRangeMapTower() {
        }
    }

    /// <summary>
    /// Element type with no base class; ExploreInfoVO holds one of these and FindGPSListVO.views
    /// holds a list of them.
    /// </summary>
    public class ApiMapViewPoint
    {
        public string op;
        public int type;
        public int type_id;
        public int x;
        public int y;
        public int radius;
        public int end_time;
        /// <summary>
        /// obj_id is long while player_id is int; narrowing obj_id to int would truncate
        /// identifiers that exceed the int range.
        /// </summary>
        public long obj_id;
        public int player_id;
        public string player_name;
        public int hp;
        public int enemy_count;
        public int alliance_count;
        public int city_count;
        public string tag;

        public ApiMapViewPoint()
        {
        }
    }

    /// <summary>
    /// Derives from GKServerVO even though it is only used here as an element of
    /// CityListRangeMapTower.cities.
    /// </summary>
    public class ApiCityRangeTowerVO : GKServerVO
    {
        public int x;
        public int y;
        public int player_id;
        public string player_name;
        public int power;
        public int ally;
        public int city_level;
        public int player_level;
        public string tag;

        public ApiCityRangeTowerVO() {
        }
    }

    /// <summary>
    /// Wraps a single AccountsServerVO; AccountInfoServerVO pairs the same account record with the
    /// player config.
    /// </summary>
    public class BindIAccountServerVO : GKServerVO
    {
        public AccountsServerVO account;

        public BindIAccountServerVO() {
        }
    }

    public class AccountsServerVO : GKServerVO
    {
        public int id;
        public int current_world;
        /// <summary>
        /// is_bind is an int flag rather than a bool, so it is compared against numeric values.
        /// </summary>
        public int is_bind;
        /// <summary>
        /// The identifier and token fields are plain strings, and any of them may be null when it
        /// is not set.
        /// </summary>
        public string mobile_id;
        public string org_mobile_id;
        public string ios_gamecenter_id;
        public string facebook_id;
        public string google_id;
        public string amazon_id;
        public string wechat_id;
        public string token;

        public AccountsServerVO() {
        }
    }

    public class AccountInfoServerVO : GKServerVO
    {
        public AccountsServerVO account;
        public ApiPlayerConfig player_config;

        public AccountInfoServerVO() {
        }
    }

    /// <summary>
    /// A ban state as three ints; endtime is an int timestamp, like the other time fields in this
    /// file.
    /// </summary>
    public class BanServerVO : GKServerVO
    {
        public int type;
        public int ornot;
        public int endtime;

        public BanServerVO() {
        }
    }

    /*--------------------equipment-------------------------------------*/

    /* 装备和沼泽 */
    public class ApiEquipmentOnListVO : GKServerVO
    {
        /// <summary>
        /// Values are long, the same type as PlayerEqupment.id, so equipment identifiers keep their
        /// full width.
        /// </summary>
        public Dictionary<string, long> equip_on_list;

        public ApiEquipmentOnListVO() {
        }
    }

    /* 装备 */
    public class ApiEquipmentListVO : GKServerVO
    {
        public List<PlayerEqupment> equip_list;

        public ApiEquipmentListVO() {
        }
    }

    /* 装备打造 */
    public class ApiEquipmentCraftVO : GKServerVO
    {
        /// <summary>
        /// Crafting returns a job next to the equipment, while the instant variant below returns no
        /// job; the cancel variant returns inventory and resources but no equipment.
        /// </summary>
        public PlayerEqupment equip_info; // EquipInfo
        /// <summary>
        /// Inventory maps string keys to int counts and is sent back after each equipment action
        /// that spends or returns materials.
        /// </summary>
        public Dictionary<string, int> inventory;
        public ApiJobVO job;
        public ApiResourceVO player_resource;

        public ApiEquipmentCraftVO() {
        }
    }

    /* 装备即时打造 */
    public class ApiEquipmentInstantCraftVO : GKServerVO
    {
        public PlayerEqupment equip_info; // EquipInfo
        public Dictionary<string, int> inventory;
        public ApiResourceVO player_resource;

        public ApiEquipmentInstantCraftVO() {
        }
    }

    /* 终止装备打造 */
    public class ApiEquipmentCancelCraftVO : GKServerVO
    {
        public Dictionary<string, int> inventory; //资源回滚
        public ApiJobVO job;
        public ApiResourceVO player_resource;

        public ApiEquipmentCancelCraftVO() {
        }
    }

    /* 收取装备 */
    public class ApiEquipmentCollectVO : GKServerVO
    {
        public ApiJobVO job;
        public PlayerEqupment equip_info;

        public ApiEquipmentCollectVO() {
        }
    }

    /* 分解装备 */
    public class ApiEquipmentDecomposeVO : GKServerVO
    {
        public PlayerEqupment equip_info;
        public ApiReceiveRewardsVO rewards;

        public ApiEquipmentDecomposeVO() {
        }
    }

    /* 装备上身 */
    public class ApiEquipmentEquipVO : GKServerVO
    {
        public Dictionary<string, long> equip_on_list;
        public ApiPlayerConfig player_config;
        public PlayerEqupment equip_info;

        public ApiEquipmentEquipVO() {
        }
    }

    /* 卸载装备 */
    public class ApiEquipmentUnequipVO : GKServerVO
    {
        public Dictionary<string, long> equip_on_list;
        public ApiPlayerConfig player_config;

        public ApiEquipmentUnequipVO() {
        }
    }

    /// <summary>
    /// Element record with no base class; the four h_ and four g_ values are separate fields rather
    /// than an array, so code that reads them must address each by name.
    /// </summary>
    public class PlayerEqupment
    {
        public long id;
        public int e_type_id; // 装备 ID
        public int e_type; // 0 未知 1 头盔 2 项链 3 武器 4 护腿 5 鞋子 6 戒指 7 名不明系
        public int e_lv;
        public int status; // 0 材料不足 1 打造中 2 待领取 3 已领取 4 已雕刻 5 已鉴定 -1  已损毁
        public int h_1;
        public int h_2;
        public int h_3;
        public int h_4;
        public int g_1;
        public int g_2;
        public int g_3;
        public int g_4;
        /// <summary>
        /// job_id is long and job_end_time is int, matching the widths used in the other job fields
        /// of this file.
        /// </summary>
        public long job_id;
        public int job_end_time;
    }

    /* 材料合成 */
    public class MaterialCombineVO : GKServerVO
    {
        public Dictionary<string, int> inventory; // 材料背包
    }

    /* 解锁宝箱 */
    public class ApiUnlockBoxVO : GKServerVO
    {
        public ApiPlayerConfig player_config;
        public Dictionary<string, int> inventory;
        public ApiResourceVO player_resource;
    }

    /* 装备开孔 */
    public class ApiEquipOpenHole : GKServerVO
    {
        public PlayerEqupment equip_info; // equipInfo
        public Dictionary<string, int> inventory; // 材料背包
        public ApiPlayerConfig player_config;
        public ApiResourceVO player_resource;
    }

    /* 宝石合成 */
    public class ApiGemCombine : GKServerVO
    {
        public Dictionary<string, int> inventory; // 材料背包
        public ApiPlayerConfig player_config;
        public ApiResourceVO player_resource;
    }

    /* 宝石脱下 */
    public class ApiGemUnInlay : GKServerVO
    {
        public PlayerEqupment equip_info; //equip_info
        public Dictionary<string, int> inventory;
        public ApiPlayerConfig player_config;
        public ApiResourceVO player_resource;
    }

    /* 宝石镶嵌*/
    public class ApiGemInlay : GKServerVO
    {
        public PlayerEqupment equip_info; //equip_info
        /// <summary>
        /// Inlay returns its bag under the key item rather than inventory, unlike the other gem and
        /// equipment records, so a handler must read this field instead.
        /// </summary>
        public Dictionary<string, int> item;   // 宝石背包
        public ApiPlayerConfig player_config;
    }

    /// <summary>
    /// A type, id and count triple; SevenDaysServerVO holds a list of these.
    /// </summary>
    public class SevenDaysItemVO : GKServerVO
    {
        public int type;
        public int id;
        public int count;
    }

    public class SevenDaysServerVO : GKServerVO
    {
        public List<SevenDaysItemVO> itemlist;

        public int day;
        /// <summary>
        /// can_cliam is an int flag; the field name must stay as spelled for its value to bind.
        /// </summary>
        public int can_cliam;

        public SevenDaysServerVO() {
        }
    }

    public class SevenDaysClaimServerVo : GKServerVO
    {
        public ApiReceiveRewardsVO rewards;

        public SevenDaysClaimServerVo() {
        }
    }

    public class TranslationServerVO : GKServerVO
    {
        public string msg;
        public string tag;
        public int type;

        public TranslationServerVO() {
        }
    }

    public class EvaGiftServerVO : GKServerVO
    {
        public int player_id;
        public int show_time; //开始时间
        public int end_time; //过期时间
        public int status; //0.可见,1.已收到
        /// <summary>
        /// content maps string keys to int amounts in the same shape as the inventory dictionaries.
        /// </summary>
        public Dictionary<string, int> content;

        public EvaGiftServerVO() {
        }
    }

    public class EvaGiftDataVO : GKServerVO
    {
        public EvaGiftServerVO server_gift;

        public EvaGiftDataVO() {
        }
    }

    /// <summary>
    /// Returns the updated gift record together with the inventory, so the gift status and the bag
    /// refresh in one step.
    /// </summary>
    public class EvaGiftRewardVO : GKServerVO
    {
        public EvaGiftServerVO server_gift;
        public Dictionary<string, int> inventory;

        public EvaGiftRewardVO() {
        }
    }

    public class FindCellVO : GKServerVO
    {
        /// <summary>
        /// fte_pos wraps a single x and y pair in FindCellResultVO.
        /// </summary>
        public FindCellResultVO fte_pos;

        public FindCellVO() {
        }
    }

    public class FindCellResultVO : GKServerVO
    {
        public int x;
        public int y;

        public FindCellResultVO() {
        }
    }

    /// <summary>
    /// Unlock state, building list, resources and config arrive together, so one reply refreshes
    /// all four.
    /// </summary>
    public class AllianceBuildingResponseVO : GKServerVO
    {
        public int unlocked; // 0 未解锁 1已解锁
        public List<AllianceBuildingResultVO> buildings;
        public ApiResourceVO player_resource;
        public ApiPlayerConfig player_config;

        public AllianceBuildingResponseVO() {
        }
    }

    public class AllianceBuildingDetailsResponeVO : GKServerVO
    {
        public AllianceBuildingResultVO detail;

        public AllianceBuildingDetailsResponeVO() {
        }
    }

    /// <summary>
    /// A plain element record that carries both raw ids (alliance_id, occupier_alliance_id) and
    /// expanded owner and occupier objects.
    /// </summary>
    public class AllianceBuildingResultVO
    {
        /// <summary>
        /// Building and alliance ids are long, but occupier_player_id is int, like the other player
        /// ids in this file.
        /// </summary>
        public long building_id;
        public long alliance_id;
        public long occupier_alliance_id; // 联盟建筑的占领者
        public int occupier_player_id;
        public string occupier_player_name;
        public int building_type;
        public int building_typeid;
        public string building_name;
        public int x;
        public int y;
        public int level;
        public int building_value;
        /// <summary>
        /// states is a list of ints, so a building can hold several states at the same time.
        /// </summary>
        public List<int> states;
        public int place_time;
        public int create_done_time;
        public int slots_num;
        /// <summary>
        /// slots_special maps string keys to string values, unlike the int-valued dictionaries
        /// elsewhere.
        /// </summary>
        public Dictionary<string, string> slots_special;
        public int troops_num;
        public int troops_capacity;
        public List<AllianceJoinMemberVO> join_members;
        /// <summary>
        /// A job is described both by remaining seconds and by absolute start and end times.
        /// </summary>
        public int job_left_seconds;
        public int job_start_time;
        public int job_end_time;
        public int to_value;
        public AllianceBuildingOwnerVO owner_alliance;
        public AllianceBuildingOwnerVO occupier_alliance;

        public int resource_site_count; // 联盟圣殿上的分化驻军id超过10000的
    }

    public class AllianceBuildingOwnerVO
    {
        public long alliance_id;
        public string alliance_name;
        public string alliance_tag; // alliance
        public string alliance_icon;
    }

    public class AllianceJoinMemberVO
    {
        public int march_id;
        public long job_id;
        public int player_id;
        public string player_name;
        public int player_icon;
        public int march_type; // 0 未知行军 1 资源采集 2 要塞 3 突击 4 驻防 5 侦查 6 飞艇 7 攻城
        public Dictionary<string, int> troops; // troopInfo
        public int start_time;
        public int end_time;
        public int dragon_level;
        /// <summary>
        /// Starts at -1 rather than 0, so an instance whose dragon_type is never assigned reads -1
        /// and can be told apart from type 0.
        /// </summary>
        public int dragon_type = -1;
    }

    /// <summary>
    /// Carries two separate lists, bare GPS hits and full map view points, each read on its own.
    /// </summary>
    public class FindGPSListVO : GKServerVO
    {
        public List<GPSResultVO> gps_pos;

        public List<ApiMapViewPoint> views;

        public FindGPSListVO() {
        }
    }

    public class GPSResultVO : GKServerVO
    {
        public int x;
        public int y;
        public int type;
        public int level;
        public int player_id;

        public GPSResultVO() {
        }
    }


    /// <summary>
    /// Achievement list plus growth gift flags and purchase configs; the claim reply below returns
    /// the list again along with the rewards.
    /// </summary>
    public class CastleAchievementListVO : GKServerVO
    {
        public List<CastleAchievementVO> achievement_list;
        public int have_growth_gift;
        public int growth_multiple;
        public List<IapGDS> iap_cfg;
    }

    public class ClaimCastleAchievementVO : GKServerVO
    {
        public List<CastleAchievementVO> achievement_list;
        public ApiReceiveRewardsVO rewards;
    }

    public class CastleAchievementVO
    {
        /*文档
        |      aid       |      任务id          |     1    |
        |  mtype   |     任务类型0,不可完成，1,直接完成，2奇迹任务     |     2    |
        | target       |    目标               | 1000,10000,....     |
        | val       |    进度               | 未达到则为累计值（可达到100%）     |
        | cval | 可领取的进度 | 达到目标值后则为目标值     |
        |    status    |     领取状态(0,不可领取，1，可领取，2已领取) | 0     |
        */
        public int aid;
        public int mtype;
        public int target;
        public int val;
        public int cval;
        public int status;
    }

    /// <summary>
    /// The wheel records repeat the same six leading fields instead of inheriting them, so a change
    /// to one shared field must be made in all three classes.
    /// </summary>
    public class WheelGameInfoVO : GKServerVO
    {
        public int player_jackpot;
        public int chip_balance;
        /// <summary>
        /// Each entry of player_pokers is its own int array.
        /// </summary>
        public List<int[]> player_pokers;
        public int player_free_spin;
        public int player_next_free_time;
        public List<JackpotPlayer> jackpot_players;
    }

    /// <summary>
    /// A play reply adds the drawn poker array, an is_jackpot int flag, resources and items to the
    /// shared fields.
    /// </summary>
    public class PlayWheelGameVO : GKServerVO
    {
        public int player_jackpot;
        public int chip_balance;
        public List<int[]> player_pokers;
        public int player_free_spin;
        public int player_next_free_time;
        public List<JackpotPlayer> jackpot_players;
        public int[] poker;
        public int is_jackpot;
        public ApiResourceVO player_resource;
        public Dictionary<string, int> item;
    }

    /// <summary>
    /// The second-jackpot reply adds resources and items but no drawn poker.
    /// </summary>
    public class ActiveWheelGame2ndJackpotVO : GKServerVO
    {
        public int player_jackpot;
        public int chip_balance;
        public List<int[]> player_pokers;
        public int player_free_spin;
        public int player_next_free_time;
        public List<JackpotPlayer> jackpot_players;
        public ApiResourceVO player_resource;
        public Dictionary<string, int> item;
    }

    public class JackpotPlayer
    {
        public int player_id;
        public string player_name;
        public int jackpot;
    }

    public class ApiAllianceResearchListVO : GKServerVO
    {
        /// <summary>
        /// A list of ApiAllianceResearchVO; the donate, researching and recommend replies each
        /// return a single updated entry of this type.
        /// </summary>
        public List<ApiAllianceResearchVO> alliance_research_list;
    }

    public class ApiAllianceResearchDonateVO : GKServerVO
    {
        public ApiResourceVO player_resource;
        public ApiReceiveRewardsVO rewards;
        public ApiallianceResearchContVO alliance_research_contribute;
        public ApiAllianceResearchVO alliance_research;
        public List<int> contribute_rate_list; //对应contribute_item中返回的联盟研究次数
    }

    /// <summary>
    /// The reset reply returns only the resources and the contribution counters.
    /// </summary>
    public class ApiAllianceResearchResetDonateVO : GKServerVO
    {
        public ApiResourceVO player_resource;
        public ApiallianceResearchContVO alliance_research_contribute;
    }

    public class ApiAllianceResearchResearchingVO : GKServerVO
    {
        public ApiJobVO alliance_job;
        public ApiAllianceResearchVO alliance_research;
    }

    public class ApiAllianceResearchSetRecommendVO : GKServerVO
    {
        public ApiAllianceResearchVO alliance_research;
    }

    public class ApiAllianceResearchGetDonateVO : GKServerVO
    {
        public ApiallianceResearchContVO alliance_research_contribute;
    }


    public class ApiAllianceResearchVO : GKServerVO
    {
        public int id; //技能id
        public int type; //技能CID
        public int level; //当前等级
        public int c_point; // 当前积分
        public int status; // 0 未开放 1 可研究 2 研究中 3 完成
        public int is_recommend;
    }

    /// <summary>
    /// Two independent counters, each paired with its own int recovery time.
    /// </summary>
    public class ApiallianceResearchContVO : GKServerVO
    {
        public int r_count; //当前资源研究次数
        public int r_time; //当前资源研究次数恢复时间
        public int g_count; //当前宝石研究次数
        public int g_time; //当前宝石研究次数恢复时间
        public int unlock_time;
    }

    public class AllianceTitlesVO : GKServerVO
    {
        public List<ApiAllianceTitleVO> title_list;
    }

    public class AllianceWarHistoryListVO : GKServerVO
    {
        /// <summary>
        /// min_his_id is long like his_id, so it can be compared directly against entries in
        /// war_his.
        /// </summary>
        public long min_his_id;
        public List<ApiAllianceWarHistoryVO> war_his;
    }

    /// <summary>
    /// Attacker fields use the a_ prefix and defender fields the d_ prefix, and the two sets mirror
    /// each other field for field.
    /// </summary>
    public class ApiAllianceWarHistoryVO
    {
        public long his_id;
        public int war_type;
        public int a_player_id;
        public string a_player_name;
        public int a_player_avatar;
        public long a_alliance_id;
        public string a_alliance_tag;
        public int d_player_id;
        public string d_player_name;
        public int d_player_avatar;
        public long d_alliance_id;
        public string d_alliance_tag;
        public bool is_attacker_win;
        public int time;
    }

    public class AddAllianceBuildingValueVO : GKServerVO
    {
        public ApiResourceVO player_resource;
        public Dictionary<string, int> item;
        public AllianceBuildingResultVO detail;
    }

    public class TroopSettingList : GKServerVO
    {
        public ApiTroopSetting troop_setting;
    }

    /// <summary>
    /// Three fixed setting slots as separate dictionaries, plus unlock_count as an int.
    /// </summary>
    public class ApiTroopSetting
    {
        public Dictionary<string, int> setting_1;
        public Dictionary<string, int> setting_2;
        public Dictionary<string, int> setting_3;
        public int unlock_count;
    }

    public class AllianceDonateRankServerListVO : GKServerVO
    {
        public List<AllianceDonateRankServerVO> contribute_leaderboard;
    }

    /// <summary>
    /// Ranking row with pos, val and order_id as ints.
    /// </summary>
    public class AllianceDonateRankServerVO
    {
        public int player_id;
        public string name;
        public int avatar;
        public int pos;
        public int val;
        public int order_id;
    }


    /// <summary>
    /// The peddler replies share the TimeLimitShop shape: a plain read returns only the shop, a
    /// purchase adds rewards and a refresh adds resources.
    /// </summary>
    public class GetPeddlerItemsVO : GKServerVO
    {
        public TimeLimitShop time_limit_shop;

        public GetPeddlerItemsVO() {
        }
    }

    public class BuyPeddlerItemVO : GKServerVO
    {
        public TimeLimitShop time_limit_shop;
        public ApiReceiveRewardsVO rewards;

        public BuyPeddlerItemVO() {
        }
    }

    public class RefreshPeddlerItemsVO : GKServerVO
    {
        public TimeLimitShop time_limit_shop;
        public ApiResourceVO player_resource;

        public RefreshPeddlerItemsVO() {
        }
    }

    /// <summary>
    /// Derives from GKServerVO yet also serves as the element of
    /// DragonSevenDaysRewardList.reward_list.
    /// </summary>
    public class DragonSevenDaysReward : GKServerVO
    {
        public List<SummonRewardApi> summon_rewards;
        public DragonInfoApi player_dragon;
        public List<IapGDS> iap_cfg; //IAP的配置 通行证的和原来的不是同一个

        public DragonSevenDaysReward() {
        }
    }

    public class DragonSevenDaysRewardList : GKServerVO
    {
        public List<DragonSevenDaysReward> reward_list;

        public DragonSevenDaysRewardList() {
        }
    }

    public class SummonRewardApi
    {
        /// <summary>
        /// rewards is a jagged int array, one inner array per entry.
        /// </summary>
        public int[][] rewards;
        public int reward_status;
    }

    /// <summary>
    /// A dragon action reply can refresh the dragon, rewards, items, resources, buffs and warehouse
    /// protection together.
    /// </summary>
    public class DragonVO : GKServerVO
    {
        public DragonInfoApi player_dragon;
        public ApiReceiveRewardsVO rewards;
        public Dictionary<string, int> item;
        public ApiResourceVO player_resource;
        public ApiBuffVO player_buff;
        public ApiWareHouseVO warehouse_protect;
    }

    public class ApiWareHouseVO
    {
        /// <summary>
        /// The warehouse protection record holds only an int end time.
        /// </summary>
        public int end_time;
    }


    public class DragonSevenDaysClaimServerVO : GKServerVO
    {
        public ApiReceiveRewardsVO rewards;
        public DragonInfoApi player_dragon;

        public DragonSevenDaysClaimServerVO() {
        }
    }

    public class ActivePlayerRuneServerVO : GKServerVO
    {
        public ApiPlayerConfig player_config;

        public ActivePlayerRuneServerVO() {
        }
    }

    public class OpPlayerRuneServerVO : GKServerVO
    {
        public Dictionary<string, int> inventory;

        public OpPlayerRuneServerVO() {
        }
    }

    /// <summary>
    /// Plain element record; DragonVO, DragonInfo and DragonInfoList all nest it.
    /// </summary>
    public class DragonInfoApi
    {
        public int travel_reward_status; //贪婪之手奖励领取状态 0不可领取 1待领取 2已领取
        public int[][] travel_reward; // 每天的奖励
        public int touch_cd_end_time; // 摸头cd
        public int talk_cd_end_time; // 聊天cd
        /// <summary>
        /// talent uses long[][] while skill and travel_reward use int[][], so the inner arrays are
        /// not interchangeable.
        /// </summary>
        public long[][] talent; //天赋
        public int state;
        public int feed_daily_count;
        public int feed_gold_daily_count;
        public int feed_item_daily_count; //每日道具喂食的次数
        public int stage_status; // 战斗状态服务器tag某个大关卡胜利结算服务器将状态转为1,客户端征服动画播完之后，立即请求服务器，将状态修改为2，并且下发阶段7天领取和噩梦挑战副本
        public long stage_jw_id; //阶段通行证ID
        public int stage; //血战阶段
        public int stage_step; // 血战阶段小关
        public int[][] skill; //技能
        public int power; //战力
        public string name; //龙名字
        public int max_friendship;
        public int level; //仙翼等级
        public int job_start_time;
        public int job_end_time;
        public int have_summon_rewards; //可以领取奖励列表
        public int friendship; //好感度
        public long dragon_id; //仙翼jw_id
        public int exp; //当前经验
        /// <summary>
        /// Values are typed as object, so a reader must check or cast each one before use.
        /// </summary>
        public Dictionary<string, object> talent_apply_effects; //天赋加成的属性列表
        public int march_status;
        /// <summary>
        /// Defaults to -1 for the same reason as AllianceJoinMemberVO.dragon_type: an unset value
        /// stays apart from type 0.
        /// </summary>
        public int dragon_type = -1;//龙的类型
    }

    /// <summary>
    /// Two thin wrappers with no base class, one holding a list of dragons and one holding a single
    /// dragon.
    /// </summary>
    public class DragonInfoList
    {
        public List<DragonInfoApi> player_dragons;
    }

    public class DragonInfo
    {
        public DragonInfoApi player_dragon;
    }

    /// <summary>
    /// Shop state: the next refresh time, the gold refresh count and the item list.
    /// </summary>
    public class TimeLimitShop
    {
        public int next_refresh_time;
        public int gold_refresh_count;
        public List<PeddlerItem> item_list;
    }

    /// <summary>
    /// price and item_reward are stored as strings and are only turned into arrays by the methods
    /// below.
    /// </summary>
    public class PeddlerItem
    {
        public int iid;
        public int buy_count;
        public int limit;
        public string item_reward; //购买结果{"3":101}
        public int old_price;
        public string price; //[[1, 100, 170121047]]
        public int discount;

        /// <summary>
        /// Passes item_reward through Utils.ParseCSVArray and then JsonUtil.ToObject into a jagged
        /// int array; nothing is cached, so every call parses the string again.
        /// </summary>
        public void ParseItemReward(out int[][] arr) {
            arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(item_reward));
        }

        /// <summary>
        /// Same two-step parse as ParseItemReward, applied to the price string.
        /// </summary>
        public void ParsePrice(out int[][] arr) {
            arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(price));
        }
    }

    public class kvkCrossServerVO : GKServerVO
    {
        /// <summary>
        /// The cross-world reply returns the city record together with the items and resources.
        /// </summary>
        public ReceiveInitCityVO city;
        public Dictionary<string, int> item;
        public ApiResourceVO player_resource;

        public kvkCrossServerVO() {
        }
    }

    /// <summary>
    /// Four int times describe the show and run windows, and cross_world_list holds int world ids.
    /// </summary>
    public class kvkCrossDataVO : GKServerVO
    {
        public List<int> cross_world_list;
        public int is_open;
        public int show_time;
        public int start_time;
        public int end_time;
        public int show_end_time;

        public kvkCrossDataVO() {
        }
    }

    /// <summary>
    /// Returns the city, the resources and a job together after the wall action.
    /// </summary>
    public class WallOutFireVO : GKServerVO
    {
        public ReceiveInitCityVO city;
        public ApiResourceVO player_resource;
        public ApiJobVO job;
    }
}
