/// <summary>
/// Exposes game tuning values from a config dictionary keyed by int ids,
/// `GDSManager.Instance.gameconfigGDS`, whose entries are text. Each static getter looks up its own
/// id on every access and converts the text to the type it returns, or returns a hard-coded default
/// when the id is absent. Because nothing is cached, a reload of that dictionary shows up on the
/// next read. A present entry whose text does not convert throws from the getter. The only getter
/// that reads other state is `is_random_gift`, which also reads the castle level from `CityProxy`.
/// `HeroAttackStreakGDS` and `HeroGDS` are plain field records with no logic.
/// </summary>
public class GameConfigGDS
{
    /// <summary>
    /// This is the only string constant. Every other constant is an int id, and the getters use
    /// those ids as keys into the int-keyed `gameconfigGDS`.
    /// </summary>
    public const string GAME_CURRENT_VERSION = "game_current_version";
	/// <summary>
	/// Each id here has a distinct value. A new id must not reuse an existing one, or two getters
	/// would silently read the same entry. The ids are not declared in numeric order, so check the
	/// whole list before adding one.
	/// </summary>
	public const int STORE_DOWNLOAD_URL = 101001;
	public const int STORE_DOWNLOAD_URL_GOOGLEPLAY = 101002;
	public const int ALLIANCE_JOIN_GOLD = 101004;
	public const int BASE_MARCH_SPEED = 101005;
	public const int SPY_MARCH_SPEED_MULTIPLER = 101006;
	public const int OUTPOST_MARCH_SPEED_MULTIPLER = 101007;
	public const int TRINING_VOLUME = 101008;
	public const int STAMINA_RECOVERY = 101009;
	public const int REFRESH_MISSION_QUEST = 101010;
	public const int RESOURCEHELP_MARCH_SPEED_MULTIPLIER = 101011;
	public const int BOOKMARK_MAX = 101013;
	public const int CITYDEFENSE_REPAIR = 102001;
	public const int CITYDEFENSE_TIME = 102002;
	public const int CITY_FIRE_LOSS_DEFENSE_TIME = 102005;
	public const int CITY_OUTFIRE_GOLD = 102006;
	public const int EXPLORE_POINTS_MAX = 103001;
	public const int EXPLORE_POINTS_RECOVERY_PER_SECOUND = 103002;
	public const int EXPLORE_POINTS_COST_PER_TILE = 103003;
	public const int ALLIANCE_MEMBERS_MAX = 104007;
	public const int WISHTREE_LIMIT_LEVEL = 104009;
	public const int LEADER_BORDER_LIMIT_LEVEL = 104010;
	public const int RATING_POPUP_COUNTER = 104011;
	public const int RESTART_GAME_TIME = 104012;
	public const int OPEN_HELPER_LEVEL = 104013;
	public const int SHOW_BROAD_CAST_SECOND = 106001;
	public const int ADVISER_TIME = 106005;
	/// <summary>
	/// This group, 107001 to 107007, backs seven getters below. All seven share the same lookup
	/// shape and fall back to 4.
	/// </summary>
	public const int WISHTREE_FTE_LEVEL = 107001;
	public const int VIP_FTE_LEVEL = 107002;
	public const int MARKET_FTE_LEVEL = 107003;
	public const int EMBASSY_FTE_LEVEL = 107004;
	public const int BLACKSMITH_FTE_LEVEL = 107005;
	public const int HALLOFWAR_FTE_LEVEL = 107006;
	public const int LEADERBOARD_FTE_LEVEL = 107007;
	public const int WISH_TREE_RATIO = 108001;
	public const int THRONE_MARCH_SPEED = 109007;
	public const int RANDOM_IAP_IS_OPEN = 110002;
	public const int REQ_ALLIANCE_NUMBER = 120001;
	public const int REQ_ALLIANCE_POWER = 120002;
	public const int REQ_ALLIANCE_TECH_LEVEL = 120003;
	public const int REDUCE_ALLIANCE_BUILDING_COE = 120004;
	public const int AGAIN_ALLIANCE_BUILDING_VALUE_COE = 120005;
	public const int FIRST_ALLIANCE_BUILDING_VALUE_COE = 120006;
	public const int UNLOCK_FLAG_NUM = 120007;
	public const int GOLD_DONATION_CASTLE_LEVEL = 120008;
	public const int TIME_COOL_DOWN_GOLD = 120009;
	public const int GOLD_FORMULA_FIRST = 130001;
	public const int GOLD_FORMULA_SECOND = 130002;
	public const int GOLD_FORMULA_PERCENT_LIMIT = 130003;
	public const int ALLIANCE_TOWER_LIMIT_LEVEL = 120011;
	public const int ALLIANCE_RESOURCE_UPPER_LIMIT = 120012;
	public const int ALLIANCE_RESOURCE_LOYALTY = 120013;
	public const int REQ_ALLIANCE_TOWER_TECH = 120017;
	public const int WHEELGAME_UNLOCK_LEVEL = 104016;
	public const int UI_BLUR_EFFECT_SWITCH = 140011;
	public const int DRAGON_LOVE_TIME = 150001;
	public const int DRAGON_TRAVAL_LOVE_TIME = 150002;
	public const int DRAGON_TRAVAL_ITEM_1 = 150006;
	public const int DRAGON_TRAVAL_ITEM_2 = 150009;
	public const int DRAGON_TRAVAL_ITEM_3 = 150010;
	public const int DRAGON_TRAVAL_ITEM_4 = 150012;
	public const int DRAGON_TRAVAL_ITEM_5 = 150013;
	public const int DRAGON_FEED_MUST_CRIT_TIME = 151004;
	public const int DRAGON_FEED_CRIT_MULTIPLE_UPPER = 151009;
	public const int DRAGON_COULD_CAMPAIGN_NEED_CLOSE_PERCENT = 151007;
	public const int DRAGON_LEVEL_UP_EXP_BASE = 151008;
	public const int DRAGON_FEED_BEGIN_ITEM = 151001;
	public const int DRAGON_FEED_BEGIN_GOLD = 151002;
    public const int SECOND_DRAGON_UNLOCK_CONDITION = 151005;
    public const int THIRD_DRAGON_UNLOCK_CONDITION = 151006;
    public const int FOURTH_DRAGON_UNLOCK_CONDITION = 151012;
    public const int FIFTH_DRAGON_UNLOCK_CONDITION = 151013;
	public const int DAILY_IAP_SWITCH = 160001;
    public const int OPEN_CROSS_LEVEL = 145000;
	public const int SILVER_CHEST_NEED_GOLD = 160002;
	public const int GOLD_CHEST_NEED_GOLD = 160003;
	public const int GROWTH_FOUND_MULTY = 160004;
	public const int GEM_COMPOSITE_PROBABILITY = 170001;
	public const int GEM_RANDOM_SOCKET = 170002;
	public const int RUNE_UNLOCK_LEVEL = 104017;
	public const int SILVER_CHEST_MUST_GET_TIMES = 140012;
	public const int GOLD_CHEST_MUST_GET_TIMES = 140013;
	public const int EQUIP_SET_UNLOCK_LEVEL = 140018;
	public const int ANDROID_LOW_MEM = 170004;
	public const int ACTION_TOTAL = 190001;
	public const int ATK_CAMPSITE_RATE = 190004;
	public const int ACTION_RECOVERY = 190002;
	public const int CHAT_WAIT_TIME = 104020;
	public const int UNLOCK_MIRACLE_LEVEL = 192001;
	public const int ALLIANCE_CAMPSITE_ATTACK_MAX = 190006;
    public const int FULL_REPORT_ATTACKER_LOST_TROOPS_MIN = 193001;
    public const int SPECIAL_EQUIP_LORD_LEVEL_1 = 210001;
    public const int SPECIAL_EQUIP_LORD_LEVEL_2 = 210002;
	/// <summary>
	/// These instance fields hold a single record: a numeric ID, a KEY and a CONTENT text. Every
	/// static getter in this class reads only the shared dictionary and never these fields.
	/// </summary>
	public int ID;
	public string KEY;
	public string CONTENT;

 	/// <summary>
 	/// This shows the shape most int getters follow. `ContainsKey` guards the indexer so a missing
 	/// id never throws `KeyNotFoundException`. `Convert.ToInt32` then parses the stored text, so
 	/// "7" gives 7, while "7.5" or "abc" throws `FormatException` instead of falling back to 4.
 	/// </summary>
 	public static int wishtree_fte_level
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(WISHTREE_FTE_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[WISHTREE_FTE_LEVEL]);
			}else{
				return 4;
			}
        }
    }

   	public static int vip_fte_level
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(VIP_FTE_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[VIP_FTE_LEVEL]);
			}else{
				return 4;
			}
        }
    }

   	public static int market_fte_level
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(MARKET_FTE_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[MARKET_FTE_LEVEL]);
			}else{
				return 4;
			}
        }
    }

   	public static int embassy_fte_level
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(EMBASSY_FTE_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[EMBASSY_FTE_LEVEL]);
			}else{
				return 4;
			}
        }
    }

   	public static int blacksmith_fte_level
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(BLACKSMITH_FTE_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[BLACKSMITH_FTE_LEVEL]);
			}else{
				return 4;
			}
        }
    }

   	public static int hallofwar_fte_level
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(HALLOFWAR_FTE_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[HALLOFWAR_FTE_LEVEL]);
			}else{
				return 4;
			}
        }
    }

   	public static int leaderboard_fte_level
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(LEADERBOARD_FTE_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[LEADERBOARD_FTE_LEVEL]);
			}else{
				return 4;
			}
        }
    }

    /// <summary>
    /// Unlike the FTE levels, this getter falls back to 0 when the id is absent, not 4.
    /// </summary>
    public static int wheelgame_unlock_level
    {
        get
        {
            if(GDSManager.Instance.gameconfigGDS.ContainsKey(WHEELGAME_UNLOCK_LEVEL)){
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[WHEELGAME_UNLOCK_LEVEL]);
            }else{
                return 0;
            }
        }
    }

    /// <summary>
    /// This falls back to 100 when `BOOKMARK_MAX` is missing. A stored value outside the int range
    /// throws `OverflowException`.
    /// </summary>
    public static int bookmark_max
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(BOOKMARK_MAX)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[BOOKMARK_MAX]);
			}else{
				return 100;
			}
        }
    }
    /// <summary>
    /// This returns true only when the castle level is strictly greater than the configured
    /// threshold. The config read at 215 sits outside the try, so bad config text still throws.
    /// Only the castle lookup is guarded.
    /// </summary>
    public static bool is_random_gift
    {
        get
        {
            // This starts at 0, so a missing `RANDOM_IAP_IS_OPEN` entry means any castle level of
            // 1 or more passes.
            int unlock_level = 0;
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(RANDOM_IAP_IS_OPEN))
            {
                unlock_level = System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[RANDOM_IAP_IS_OPEN]);
            }
            int city_level = 0;
            // If reaching the castle building throws for any reason, the message is logged and
            // `city_level` stays 0. An exception here yields false unless the threshold is
            // negative.
            try
            {
                city_level = CityProxy.Instance.City.getCastleBuilding().level;
            }
            catch (System.Exception e)
            {
				UnityEngine.Debug.Log(e.Message);
            }
            // Worked example: with a threshold of 5, castle level 5 gives 5 > 5, which is false.
            // Castle level 6 gives true. With no config entry and no city, 0 > 0 is false.
            return city_level > unlock_level;
        }
    }

    /// <summary>
    /// This falls back to 60 members. It is a separate id and default from `alliance_members_max`,
    /// which falls back to 50.
    /// </summary>
    public static int req_alliance_member_count
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(REQ_ALLIANCE_NUMBER)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[REQ_ALLIANCE_NUMBER]);
			}else{
				return 60;
			}
        }
    }

   	/// <summary>
   	/// This parses with `ToInt64`, so values beyond the int range are accepted. The default of
   	/// 10000000 also fits in an int.
   	/// </summary>
   	public static long req_alliance_power
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(REQ_ALLIANCE_POWER)){
				return System.Convert.ToInt64(GDSManager.Instance.gameconfigGDS[REQ_ALLIANCE_POWER]);
			}else{
				return 10000000;
			}
        }
    }


   	/// <summary>
   	/// This falls back to 20, the same default as `req_alliance_tower_tech_level`, but it reads a
   	/// different id.
   	/// </summary>
   	public static int req_alliance_tech_level
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(REQ_ALLIANCE_TECH_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[REQ_ALLIANCE_TECH_LEVEL]);
			}else{
				return 20;
			}
        }
    }


   	public static int req_alliance_tower_tech_level
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(REQ_ALLIANCE_TOWER_TECH)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[REQ_ALLIANCE_TOWER_TECH]);
			}else{
				return 20;
			}
        }
    }


   	/// <summary>
   	/// This is parsed as an int, so a fractional entry such as "2.5" throws rather than rounding.
   	/// </summary>
   	public static int reduce_alliance_building_coe
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(REDUCE_ALLIANCE_BUILDING_COE)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[REDUCE_ALLIANCE_BUILDING_COE]);
			}else{
				return 3;
			}
        }
    }

    /// <summary>
    /// This uses an InvariantCulture float parse, so the stored text must use '.' as its decimal
    /// mark. It falls back to 0.4 when absent.
    /// </summary>
    public static float again_alliance_building_value_coe
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(AGAIN_ALLIANCE_BUILDING_VALUE_COE))
            {
                return float.Parse(GDSManager.Instance.gameconfigGDS[AGAIN_ALLIANCE_BUILDING_VALUE_COE], System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return 0.4f;
            }
        }
    }

    /// <summary>
    /// This pairs with `again_alliance_building_value_coe`. The defaults differ, 0.1 here against
    /// 0.4 there, and both use the same parse rules.
    /// </summary>
    public static float first_alliance_building_value_coe
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(FIRST_ALLIANCE_BUILDING_VALUE_COE))
            {
                return float.Parse(GDSManager.Instance.gameconfigGDS[FIRST_ALLIANCE_BUILDING_VALUE_COE], System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return 0.1f;
            }
        }
    }

    /// <summary>
    /// This returns the raw entry text unconverted. `ToString` on the stored string yields the same
    /// text. The caller must interpret the bracketed default format.
    /// </summary>
    public static string unlock_flag_num
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(UNLOCK_FLAG_NUM))
            {
                return GDSManager.Instance.gameconfigGDS[UNLOCK_FLAG_NUM].ToString();
            }
            else
            {
                return "[{1,6}]";
            }
        }
    }

    /// <summary>
    /// This falls back to 10 when `GOLD_DONATION_CASTLE_LEVEL` is missing. `time_cool_down_gold`
    /// below also falls back to 10 but reads its own id.
    /// </summary>
    public static int gold_donation_castle_level
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(GOLD_DONATION_CASTLE_LEVEL))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GOLD_DONATION_CASTLE_LEVEL]);
            }
            else
            {
                return 10;
            }
        }
    }

    public static int time_cool_down_gold
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(TIME_COOL_DOWN_GOLD))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[TIME_COOL_DOWN_GOLD]);
            }
            else
            {
                return 10;
            }
        }
    }

   	/// <summary>
   	/// This falls back to 50. The entry must be whole-number text.
   	/// </summary>
   	public static int alliance_members_max
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(ALLIANCE_MEMBERS_MAX)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[ALLIANCE_MEMBERS_MAX]);
			}else{
				return 50;
			}
        }
    }



   	/// <summary>
   	/// This is the first of three gold-formula values with mixed types. It is an int defaulting to
   	/// 190, the second is a float defaulting to -0.16, and the percent limit is an int defaulting
   	/// to 40.
   	/// </summary>
   	public static int gold_formula_first
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(GOLD_FORMULA_FIRST)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GOLD_FORMULA_FIRST]);
			}else{
				return 190;
			}
        }
    }

    public static float gold_formula_second
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(GOLD_FORMULA_SECOND)){
                // InvariantCulture, like the parses above, so "-0.16" reads the same on every
                // device locale.
                return float.Parse(GDSManager.Instance.gameconfigGDS[GOLD_FORMULA_SECOND], System.Globalization.CultureInfo.InvariantCulture);
			}else{
				return -0.16f;
			}
        }
    }

    /// <summary>
    /// This returns a fractional float, so the entry may hold decimals. The default is 0.0694.
    /// </summary>
    public static float stamina_recovery
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(STAMINA_RECOVERY)){
                // InvariantCulture float parse, the same as gold_formula_second.
                return float.Parse(GDSManager.Instance.gameconfigGDS[STAMINA_RECOVERY], System.Globalization.CultureInfo.InvariantCulture);
			}else{
                return 0.0694f;
			}
        }
    }

   	/// <summary>
   	/// This is parsed as an int, so a stored "40.5" throws `FormatException`.
   	/// </summary>
   	public static int gold_formula_percent_limit
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(GOLD_FORMULA_PERCENT_LIMIT)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GOLD_FORMULA_PERCENT_LIMIT]);
			}else{
				return 40;
			}
        }
    }

    /// <summary>
    /// Only the integer 1 gives true. Any other integer, such as 0 or 2, gives false, and
    /// non-integer text throws. A missing entry gives true, so the blur stays on unless the config
    /// explicitly sets something other than 1.
    /// </summary>
    public static bool ui_blur_effect_switch
    {
        get
        {            
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(UI_BLUR_EFFECT_SWITCH))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[UI_BLUR_EFFECT_SWITCH]) == 1;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// `System.Single.Parse` is the same call as `float.Parse`. InvariantCulture keeps decimal
    /// points such as the 0.0025 default readable on every locale.
    /// </summary>
    public static float dragon_love_time
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_LOVE_TIME))
            {
                return System.Single.Parse(GDSManager.Instance.gameconfigGDS[DRAGON_LOVE_TIME], System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return 0.0025f;
            }
        }
    }

    /// <summary>
    /// This has the same parse rules as `dragon_love_time`, with a default of 0.0075, three times
    /// that getter's default.
    /// </summary>
    public static float dragon_traval_love_time
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_TRAVAL_LOVE_TIME))
            {
                return System.Single.Parse(GDSManager.Instance.gameconfigGDS[DRAGON_TRAVAL_LOVE_TIME], System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return 0.0075f;
            }
        }
    }

    /// <summary>
    /// The five `dragon_traval_item` getters return raw text without parsing. A missing id yields
    /// `String.Empty`, never null.
    /// </summary>
    public static string dragon_traval_item_1
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_TRAVAL_ITEM_1))
            {
                return GDSManager.Instance.gameconfigGDS[DRAGON_TRAVAL_ITEM_1];
            }
            else
            {
                return System.String.Empty;
            }
        }
    }

    public static string dragon_traval_item_2
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_TRAVAL_ITEM_2))
            {
                return GDSManager.Instance.gameconfigGDS[DRAGON_TRAVAL_ITEM_2];
            }
            else
            {
                return System.String.Empty;
            }
        }
    }

    public static string dragon_traval_item_3
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_TRAVAL_ITEM_3))
            {
                return GDSManager.Instance.gameconfigGDS[DRAGON_TRAVAL_ITEM_3];
            }
            else
            {
                return System.String.Empty;
            }
        }
    }

    public static string dragon_traval_item_4
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_TRAVAL_ITEM_4))
            {
                return GDSManager.Instance.gameconfigGDS[DRAGON_TRAVAL_ITEM_4];
            }
            else
            {
                return System.String.Empty;
            }
        }
    }

    public static string dragon_traval_item_5
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_TRAVAL_ITEM_5))
            {
                return GDSManager.Instance.gameconfigGDS[DRAGON_TRAVAL_ITEM_5];
            }
            else
            {
                return System.String.Empty;
            }
        }
    }

    /// <summary>
    /// This falls back to 100 and parses the entry as an int.
    /// </summary>
    public static int dragon_level_up_exp_base
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_LEVEL_UP_EXP_BASE))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[DRAGON_LEVEL_UP_EXP_BASE]);
            }
            else
            {
                return 100;
            }
        }
    }

    public static int dragon_feed_must_crit_time
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_FEED_MUST_CRIT_TIME))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[DRAGON_FEED_MUST_CRIT_TIME]);
            }
            else
            {
                return 10;
            }
        }
    }

    /// <summary>
    /// This is stored as an int, so a value like "50" is read as 50, not 0.5.
    /// </summary>
    public static int dragon_could_campaign_need_close_percent
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_COULD_CAMPAIGN_NEED_CLOSE_PERCENT))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[DRAGON_COULD_CAMPAIGN_NEED_CLOSE_PERCENT]);
            }
            else
            {
                return 50;
            }
        }
    }

    /// <summary>
    /// This falls back to 100 and must be whole-number text.
    /// </summary>
    public static int dragon_feed_crit_multiple_upper
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_FEED_CRIT_MULTIPLE_UPPER))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[DRAGON_FEED_CRIT_MULTIPLE_UPPER]);
            }
            else
            {
                return 100;
            }
        }
    }

    /// <summary>
    /// This has the opposite default to `ui_blur_effect_switch`. A missing entry gives false, and
    /// only the integer 1 turns the switch on.
    /// </summary>
    public static bool daily_iap_switch
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(DAILY_IAP_SWITCH))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[DAILY_IAP_SWITCH]) == 1;
            }
            else
            {
                return false;
            }
        }
    }

	/// <summary>
	/// This reads `SILVER_CHEST_NEED_GOLD`. When that id is absent it returns `Int32.MaxValue`
	/// instead of a real price.
	/// </summary>
	public static int sliver_chest_gold
	{
		get
		{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(SILVER_CHEST_NEED_GOLD))
			{
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[SILVER_CHEST_NEED_GOLD]);
			}
			else
			{
				return System.Int32.MaxValue;
			}
		}
	}

	/// <summary>
	/// This falls back to `Int32.MaxValue` in the same way as `sliver_chest_gold`.
	/// </summary>
	public static int gold_chest_gold
	{
		get
		{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(GOLD_CHEST_NEED_GOLD))
			{
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GOLD_CHEST_NEED_GOLD]);
			}
			else
			{
				return System.Int32.MaxValue;
			}
		}
	}

	/// <summary>
	/// This returns the raw text of the entry, or `String.Empty` when it is absent. The caller must
	/// parse any structure in it.
	/// </summary>
	public static string gem_composite_probability
	{
		get
		{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(GEM_COMPOSITE_PROBABILITY))
			{
				return GDSManager.Instance.gameconfigGDS[GEM_COMPOSITE_PROBABILITY];
			}
			else
			{
				return System.String.Empty;
			}
		}
	}

	public static string gem_random_socket
	{
		get
		{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(GEM_RANDOM_SOCKET))
			{
				return GDSManager.Instance.gameconfigGDS[GEM_RANDOM_SOCKET];
			}
			else
			{
				return System.String.Empty;
			}
		}
	}

   	/// <summary>
   	/// This reads `CITYDEFENSE_REPAIR` despite its wall-based name. It falls back to 10.
   	/// </summary>
   	public static int wall_repair_raise
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(CITYDEFENSE_REPAIR)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[CITYDEFENSE_REPAIR]);
			}else{
				return 10;
			}
        }
    }

   	/// <summary>
   	/// This reads `CITYDEFENSE_TIME` and falls back to 10.
   	/// </summary>
   	public static int wall_repair_time
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(CITYDEFENSE_TIME)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[CITYDEFENSE_TIME]);
			}else{
				return 10;
			}
        }
    }
    public static float wall_fire_time
    {
        get
        {
            if(GDSManager.Instance.gameconfigGDS.ContainsKey(CITY_FIRE_LOSS_DEFENSE_TIME)){
                // InvariantCulture Single.Parse; decimal values read the same on every locale.
                return System.Single.Parse(GDSManager.Instance.gameconfigGDS[CITY_FIRE_LOSS_DEFENSE_TIME], System.Globalization.CultureInfo.InvariantCulture);
            }else{
                return 10.0f;
            }
        }
    }

   	/// <summary>
   	/// This reads `CITY_OUTFIRE_GOLD` and returns text, not a number, so even the default is the
   	/// string "50".
   	/// </summary>
   	public static string wall_out_fire_gold
    {
        get
        {
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(CITY_OUTFIRE_GOLD)){
				return GDSManager.Instance.gameconfigGDS[CITY_OUTFIRE_GOLD];
			}else{
				return "50";
			}
        }
    }


	/// <summary>
	/// This falls back to level 20. The entry must be whole-number text.
	/// </summary>
	public static int rune_unlock_level
	{
		get
		{
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(RUNE_UNLOCK_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[RUNE_UNLOCK_LEVEL]);
			}else{
				return 20;
			}
		}
	}

	/// <summary>
	/// This falls back to 5 and is parsed as an int.
	/// </summary>
	public static int growth_found_multy
	{
		get
		{
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(GROWTH_FOUND_MULTY)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GROWTH_FOUND_MULTY]);
			}else{
				return 5;
			}
		}
	}

	/// <summary>
	/// This falls back to 10, the same default as `gold_chest_must_get_times`, but each reads its
	/// own id.
	/// </summary>
	public static int silver_chest_must_get_times
	{
		get
		{
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(SILVER_CHEST_MUST_GET_TIMES)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[SILVER_CHEST_MUST_GET_TIMES]);
			}else{
				return 10;
			}
		}
	}

	public static int gold_chest_must_get_times
	{
		get
		{
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(GOLD_CHEST_MUST_GET_TIMES)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GOLD_CHEST_MUST_GET_TIMES]);
			}else{
				return 10;
			}
		}
	}

	/// <summary>
	/// This falls back to level 15.
	/// </summary>
	public static int equip_set_unlock_level
	{
		get
		{
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(EQUIP_SET_UNLOCK_LEVEL)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[EQUIP_SET_UNLOCK_LEVEL]);
			}else{
				return 15;
			}
		}
	}
        
    /// <summary>
    /// The declared type is long, but the text is parsed with `ToInt32` and then widened. A stored
    /// value beyond the int range throws `OverflowException` instead of returning a long. The
    /// default is 400.
    /// </summary>
    public static long android_low_mem
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(ANDROID_LOW_MEM)) {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[ANDROID_LOW_MEM]);
            }else{
                return 400;
            }
        }
    }

    /// <summary>
    /// This returns 3 when the id is missing. The int literal converts implicitly to 3.0f.
    /// </summary>
    public static float attack_campsite_rate
    {
        get
        {
            // This initial value is always overwritten by `TryGetValue`. It is only read when the
            // lookup succeeds.
            string value = System.String.Empty;
            // TryGetValue does the lookup once. An entry that is present but unparsable still
            // throws from float.Parse, which uses InvariantCulture.
            if (GDSManager.Instance.gameconfigGDS.TryGetValue(ATK_CAMPSITE_RATE,out value))
            {
                return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
            }

            return 3;
        }
    }

    public static float action_recovery
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(ACTION_RECOVERY))
            {
                // InvariantCulture parse, the same as attack_campsite_rate.
                return float.Parse(GDSManager.Instance.gameconfigGDS[ACTION_RECOVERY], System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return 0.05f;
            }
        }
    }

    /// <summary>
    /// This uses `TryGetValue` like `attack_campsite_rate`, but parses with `int.Parse`. A present
    /// entry that is not whole-number text throws `FormatException`. The default is 600.
    /// </summary>
    public static int action_total
    {
        get
        {
            string value = System.String.Empty;
            if (GDSManager.Instance.gameconfigGDS.TryGetValue(ACTION_TOTAL, out value))
            {
                return int.Parse(value);
            }
            return 600;
        }
    }

	/// <summary>
	/// This falls back to 5 and parses the entry as an int.
	/// </summary>
	public static int chat_wait_time
	{
		get
		{
			if(GDSManager.Instance.gameconfigGDS.ContainsKey(CHAT_WAIT_TIME)){
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[CHAT_WAIT_TIME]);
			}else{
				return 5;
			}
		}
	}

    /// <summary>
    /// This falls back to 25 when `UNLOCK_MIRACLE_LEVEL` is missing.
    /// </summary>
    public static int UnlockMiracleLevel
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(UNLOCK_MIRACLE_LEVEL))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[UNLOCK_MIRACLE_LEVEL]);
            }
            else
            {
                return 25;
            }
        }
    }

	/// <summary>
	/// This falls back to 1, while `dragon_feed_begin_gold` below falls back to 10. Both are int
	/// parses.
	/// </summary>
	public static int dragon_feed_begin_item
	{
		get
		{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_FEED_BEGIN_ITEM))
			{
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[DRAGON_FEED_BEGIN_ITEM]);
			}
			else
			{
				return 1;
			}
		}
	}

	public static int dragon_feed_begin_gold
	{
		get
		{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(DRAGON_FEED_BEGIN_GOLD))
			{
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[DRAGON_FEED_BEGIN_GOLD]);
			}
			else
			{
				return 10;
			}
		}
	}

	/// <summary>
	/// This falls back to 5 when `ALLIANCE_CAMPSITE_ATTACK_MAX` is missing.
	/// </summary>
	public static int alliance_campsite_attack_max
	{
		get
		{
			if (GDSManager.Instance.gameconfigGDS.ContainsKey(ALLIANCE_CAMPSITE_ATTACK_MAX))
			{
				return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[ALLIANCE_CAMPSITE_ATTACK_MAX]);
			}
			else
			{
				return 5;
			}
		}
	}

    /// <summary>
    /// The four unlock-condition getters return raw text. Each has its own bracketed default, which
    /// differs from the others in every number. A caller must interpret the format, since nothing
    /// here parses it.
    /// </summary>
    public static string second_dragon_unlock_condition
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(SECOND_DRAGON_UNLOCK_CONDITION))
            {
                return GDSManager.Instance.gameconfigGDS[SECOND_DRAGON_UNLOCK_CONDITION];
            }
            else
            {
                return "[{0,10},{20702,10}]";
            }
        }
    }

    public static string third_dragon_unlock_condition
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(THIRD_DRAGON_UNLOCK_CONDITION))
            {
                return GDSManager.Instance.gameconfigGDS[THIRD_DRAGON_UNLOCK_CONDITION];
            }
            else
            {
                return "[{1,20},{20703,20}]";
            }
        }
    }

    public static string fourth_dragon_unlock_condition
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(FOURTH_DRAGON_UNLOCK_CONDITION))
            {
                return GDSManager.Instance.gameconfigGDS[FOURTH_DRAGON_UNLOCK_CONDITION];
            }
            else
            {
                return "[{2,10},{20704,10}]";
            }
        }
    }

    public static string fifth_dragon_unlock_condition
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(FIFTH_DRAGON_UNLOCK_CONDITION))
            {
                return GDSManager.Instance.gameconfigGDS[FIFTH_DRAGON_UNLOCK_CONDITION];
            }
            else
            {
                return "[{3,20},{20705,20}]";
            }
        }
    }
    
    /// <summary>
    /// This reads `FULL_REPORT_ATTACKER_LOST_TROOPS_MIN` and falls back to 10000.
    /// </summary>
    public static int attackerLostTroopsMin
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(FULL_REPORT_ATTACKER_LOST_TROOPS_MIN))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[FULL_REPORT_ATTACKER_LOST_TROOPS_MIN]);
            }
            else
            {
                return 10000;
            }
        }
    }

    /// <summary>
    /// This falls back to 1, and `specialEquipLordLevel2` falls back to 99. Each reads its own id.
    /// </summary>
    public static int specialEquipLordLevel1
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(SPECIAL_EQUIP_LORD_LEVEL_1))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[SPECIAL_EQUIP_LORD_LEVEL_1]);
            }
            else
            {
                return 1;
            }
        }
    }

    public static int specialEquipLordLevel2
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(SPECIAL_EQUIP_LORD_LEVEL_2))
            {
                return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[SPECIAL_EQUIP_LORD_LEVEL_2]);
            }
            else
            {
                return 99;
            }
        }
    }
}
 //hero info
 public class HeroAttackStreakGDS
 {
	/// <summary>
	/// This record pairs a streak level with a bonus rate. Both are plain ints with no conversion
	/// or defaults.
	/// </summary>
	public int ATTACK_STREAK_LEVEL;
	public int ATTACK_BONUS_RATE;
}

/// <summary>
/// This holds one record per `LEVEL`. `XP_REQUIRED`, `POWER_GAIN` and `STAMINA_MAX` are long, and
/// the other stats are int.
/// </summary>
public class HeroGDS
{
	public int LEVEL;
	public long XP_REQUIRED;
	public long POWER_GAIN;
	public long STAMINA_MAX;
	public int ATTACK_DAMAGE;
	public int CRITICAL_CHANCE;
	public int CRITICAL_MULTIPLIER;
	public int MARCH_SPEED;
	public int SKILL_POINT;
	public int MONSTER_SKILL_POINT;
	/// <summary>
	/// There are four reward slots, each made of a `REWARD_n` id paired with the `VALUEn` that
	/// follows it.
	/// </summary>
	public int REWARD_1;
	public int VALUE1;
	public int REWARD_2;
	public int VALUE2;
	public int REWARD_3;
	public int VALUE3;
	public int REWARD_4;
	public int VALUE4;
}
