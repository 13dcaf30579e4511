/*
 * Holds the local player's state in one PlayerVO and answers the UI's questions about it:
 * resources, level-table values, stamina and action points, bans, avatars and profile cards.
 * Server pushes update that state through Seed (full initial data), SeedResource (resources only)
 * and SeedConfig (profile and status). Each of them records per-resource differences against the
 * old values before overwriting, then sends notifications so listeners read the new state. Stamina
 * and action are not stored as live values: they are worked out on each read from a stored
 * snapshot, its timestamp, Settings.ServerTime and recovery rates from PropertyProxy. Per-level
 * values come from the hero table in GDSManager. OnRegister must run before any accessor, since it
 * creates playerVO.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GKClient;
using SELSAVIO.Net;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;
using SELSAVIO.I18N;
using System;
using GKServer;

/// <summary>
/// Registered in the MVC facade under NAME and reached elsewhere through the static Instance
/// property. Several members read through Instance rather than this, so they assume this object is
/// the registered one.
/// </summary>
public class PlayerProxy : SELSAVIO.MVC.Proxy 
{
	public const string NAME = "PlayerProxy";

	/// <summary>
	/// NAME is also the key Instance passes to RetrieveProxy, so both must stay equal.
	/// </summary>
	public PlayerProxy() : base (NAME, null)
    {
	}

	/// <summary>
	/// Stays null until OnRegister runs. FTEStep and OnRemove are the only members here that check
	/// it for null before use.
	/// </summary>
	public PlayerVO playerVO;

	/// <summary>
	/// A queue read from the front. playerLevelup appends a Player entry while the dragon upgrade
	/// dialog is open. When no level-up notification is sent, it removes entries until it reaches a
	/// Dragon entry, and opens that one.
	/// </summary>
	public List<LevelupData> levelups = new List<LevelupData>();

	/// <summary>
	/// 玩家当前等级的当前经验
	/// </summary>
	/// <value>The current exp.</value>
	public long CurrentExp{
		get{
			return playerVO.totalExp;
		}
	}

	/// <summary>
	/// 玩家当前等级的总经验
	/// </summary>
	/// <value>The total exp.</value>
	public long TotalExp{
		get{
			// XP_REQUIRED from the hero row for the current level, with the level clamped into
			// 1..max level by GetTotalExpByLevel.
			return GetTotalExpByLevel(playerVO.level);
		}
	}

	public int Loyalty {
		get{
			return playerVO.loyalty;
		}
	}

	public int Level {
		get{
			return playerVO.level;
		}
	}

	public int Title {
		get{
			return playerVO.title;
		}
	}

	/// <summary>
	/// 当前玩家的远征关卡
	/// </summary>
	/// <value>The level of the monster.</value>
	public int MonsterLevel{
		get{
			return playerVO.monsterLevel;
		}
	}

	public int CurrentStamina{
		get{
			// Stored stamina plus elapsed time times StaminaRecovery, floored, then clamped to
			// 0..TotalStamina. Example: stamina 10 stored at time 1000, server time 1600, rate
			// 0.05 gives 600 * 0.05 = 30, so 40, and then the cap applies.
			int tmpCur = Mathf.FloorToInt((Settings.ServerTime - playerVO.staminaTime) * StaminaRecovery + playerVO.stamina);

			return Mathf.Max(0, Mathf.Min(tmpCur, TotalStamina));
		}
	}

	public int CurrentAction{
		get{
			int tmpCur = 0;
			if (isActionRecovery)
            {
				// Same snapshot scheme as stamina: stored action plus elapsed seconds times
				// ActionRecovery, floored, then capped at action_total.
				tmpCur = Mathf.Min(Mathf.FloorToInt((Settings.ServerTime - playerVO.campsite_action_time) * ActionRecovery + playerVO.campsite_action), TotalAction);
			}
			else
            {
				// When not recovering, the stored value is returned with no cap, so a stored value
				// above action_total is shown as it is.
				tmpCur = playerVO.campsite_action;
			}

			return Mathf.Max(0, tmpCur);
		}
	}

	public int TotalAction{
		get{
			return GameConfigGDS.action_total;
		}
	}

	public int ActionLeftTime {
		get {
			// Time still needed to refill from the stored snapshot, minus time already passed.
			// Example: total 10, stored 4, rate 0.01 gives 600; 200 already elapsed leaves 400.
			// The result goes negative once the refill point has passed. Convert.ToInt32 rounds
			// the float to the nearest integer instead of truncating it.
			float recovertime = (GameConfigGDS.action_total - playerVO.campsite_action) / ActionRecovery;
			int pasttime = Settings.ServerTime - playerVO.campsite_action_time;
			return System.Convert.ToInt32(recovertime - pasttime);
		}
	}

	public bool isActionRecovery {
		get {
			// Compares the stored snapshot, not CurrentAction. It stays true after the action has
			// recovered on screen, until a server update raises the stored value.
			return playerVO.campsite_action < GameConfigGDS.action_total;
		}
	}

	public float ActionRecovery {
		get{
			// The result is PropertyProxy's value for the action-recovery property, with
			// GameConfigGDS.action_recovery passed in as the base. ActionLeftTime divides by this
			// value.
			return PropertyProxy.Instance.GetProperty(PropertyConstants.HERO_ACTION_RECOVERY, GameConfigGDS.action_recovery);
		}
	}

	/// <summary>
	/// Player's lord power by level
	/// </summary>	
	public long LordPower{
		get{
			// POWER_GAIN of the hero row for the current level, not the player's total Power.
			return GetPowerByLevel(Level);
		}
	}

	public float StaminaRecovery{
		get{
			// The property multiplier scales the base rate, so fractional multipliers take effect.
			return PropertyProxy.Instance.GetProperty(PropertyConstants.HERO_STAMINA_RECOVERY, 1) * getBaseStaminaRecovery();
		}
	}


	public int StaminaLeftTime {
		get {
			// Same refill arithmetic as ActionLeftTime, using TotalStamina and the stored stamina
			// snapshot.
			float recovertime = (TotalStamina - playerVO.stamina) / StaminaRecovery;
			int pasttime = Settings.ServerTime - playerVO.staminaTime;
			return System.Convert.ToInt32(recovertime - pasttime);
		}
	}
	public int TotalStamina{
		get{
			// The level's STAMINA_MAX is given to PropertyProxy as the base for the max-stamina
			// property. The float result is rounded to an int.
			return System.Convert.ToInt32(PropertyProxy.Instance.GetProperty(PropertyConstants.HERO_MAX_STAMINA, GetTotalStaminaByLevel(playerVO.level)));
		}
	}
	
	public float HeroMarchSpeedBuff{
		get{
			// Both march-speed values start from the hero table's speed for the current level.
			// This one asks PropertyProxy for the absolute buff, while HeroMarchSpeed asks for the
			// resulting property value.
			return PropertyProxy.Instance.GetAbsBuff(PropertyConstants.HERO_MARCH_SPEED, getGDSHeroMarchSpeed());
		}
	}
	
	

	public float HeroMarchSpeed {
		get {
			return PropertyProxy.Instance.GetProperty (PropertyConstants.HERO_MARCH_SPEED, getGDSHeroMarchSpeed ());
		}
	}

	public int getGDSHeroMarchSpeed()
	{
		// Falls back to 10 when the hero table has no row for the current level, unlike the other
		// level lookups, which clamp the level instead.
		int res = 10;
		HeroGDS tmpResult = GDSManager.Instance.heroGDS.Find(h => h.LEVEL == Instance.Level );
		if (tmpResult != null) {
			res = tmpResult.MARCH_SPEED;
		}
		return res;
	}

	/// <summary>
	/// 当前经验值通过玩家总经验值
	/// </summary>
	/// <returns>The current exp by total exp.</returns>
	/// <param name="totalExp">Total exp.</param>
	private long GetCurrentExpByTotalExp(long totalExp){
		return totalExp - GetTotalExpToCurrentLevel(playerVO.level-1);
	}

	/// <summary>
	/// 玩家从等级1到当前等级的总经验
	/// </summary>
	/// <returns>The total exp to current level.</returns>
	/// <param name="level">Level.</param>
	private long GetTotalExpToCurrentLevel(int level){
		// Levels are clamped to 0..max, and a clamped level of 0 adds nothing.
		// GetCurrentExpByTotalExp passes level - 1, so a level-1 player lands here.
		level = Mathf.Clamp(level, 0, getPlayerMaxLevel());
		if (level == 0) {
			return 0;
		}
		long tmpRes = 0;
		for (int i = 1; i <= level; i++) {
			tmpRes += GetTotalExpByLevel(level);	
		}
		return tmpRes;
	}

	/// <summary>
	/// 玩家在当前等级时的总经验
	/// </summary>
	/// <returns>The total exp by level.</returns>
	/// <param name="level">Level.</param>
	private long GetTotalExpByLevel(int level){
		// Both lookups require heroGDS to hold a row for each level from 1 to the highest one. If
		// Find yields null for a missing level, reading XP_REQUIRED throws.
		int lv = Mathf.Clamp(level, 1, getPlayerMaxLevel());
		return GDSManager.Instance.heroGDS.Find(h => h.LEVEL == lv).XP_REQUIRED;
	}

	/// <summary>
	/// 获得玩家当前等级的的战力
	/// </summary>
	/// <returns>The current power.</returns>
	private long GetCurrentPowerByTotalPower(int totalPower){
		return totalPower - GetTotalPowerToCurrentLevel(playerVO.level-1);
	}

	/// <summary>
	/// 玩家从等级1到当前等级的总力量
	/// </summary>
	/// <returns>The total power to current level.</returns>
	/// <param name="level">Level.</param>
	private long GetTotalPowerToCurrentLevel(int level){
		level = Mathf.Clamp(level, 0, getPlayerMaxLevel());
		if (level == 0) {
			return 0;
		}
		long tmpRes = 0;
		for (int i = 1; i <= level; i++) {
			tmpRes += GetTotalStaminaByLevel(level);	
		}
		return tmpRes;
	}

	private  long GetTotalStaminaByLevel(int level){
		level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
		// STAMINA_MAX of the clamped level's row. TotalStamina uses it for the local player, and
		// getOtherPlayerInfo uses it for another player's level.
		return GDSManager.Instance.heroGDS.Find(h => h.LEVEL == level).STAMINA_MAX;
	}

	/// <summary>
	/// Zero marks "not loaded yet", so a configured stamina_recovery of zero is read again from
	/// GameConfigGDS on every call.
	/// </summary>
	private float baseStaminaRecovery;
	public float getBaseStaminaRecovery() {
		if (baseStaminaRecovery == 0) {
	    	baseStaminaRecovery = GameConfigGDS.stamina_recovery;
		}
		return baseStaminaRecovery;
	}
	
	public long GetPowerByLevel(int level){
		// Each of these per-level getters clamps to 1..max level first. A level above the table
		// returns the last row's value, and zero or less returns level 1's value.
		level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
		return GDSManager.Instance.heroGDS.Find(h => h.LEVEL == level).POWER_GAIN;
	}
	
	public int GetSkillPointByLevel(int level){
		level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
		return GDSManager.Instance.heroGDS.Find(h => h.LEVEL == level).SKILL_POINT;
	}

	public int GetMonsterSkillPointByLevel(int level){
		level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
		return GDSManager.Instance.heroGDS.Find(h => h.LEVEL == level).MONSTER_SKILL_POINT;
	}

	/// <summary>
	/// Builds up to four items from the REWARD_n / VALUEn column pairs, skipping slots whose reward
	/// id is zero or less, and keeps column order. Example: REWARD_1 = 5, REWARD_2 = 0, REWARD_3 =
	/// 7, REWARD_4 = 0 gives two items, 5 then 7.
	/// </summary>
	public List<ItemVO> GetRewardItemsByLevel(int level) {
		List<ItemVO> tmpResult = new List<ItemVO>();
		
		level = Mathf.Clamp(level, 1, getPlayerMaxLevel());
		HeroGDS tmpGds = GDSManager.Instance.heroGDS.Find(h => h.LEVEL == level);
		if (tmpGds.REWARD_1 > 0)
		{
			ItemVO tmpItem = new ItemVO(tmpGds.REWARD_1, tmpGds.VALUE1);
			tmpResult.Add(tmpItem);
		}
		if (tmpGds.REWARD_2 > 0)
		{
			ItemVO tmpItem = new ItemVO(tmpGds.REWARD_2, tmpGds.VALUE2);
			tmpResult.Add(tmpItem);
		}
		if (tmpGds.REWARD_3 > 0)
		{
			ItemVO tmpItem = new ItemVO(tmpGds.REWARD_3, tmpGds.VALUE3);
			tmpResult.Add(tmpItem);
		}
		if (tmpGds.REWARD_4 > 0)
		{
			ItemVO tmpItem = new ItemVO(tmpGds.REWARD_4, tmpGds.VALUE4);
			tmpResult.Add(tmpItem);
		}
		
		return tmpResult;
	}

	/// <summary>
	/// Stored apart from playerVO and not assigned anywhere in this class, so it is not the same
	/// value as playerId.
	/// </summary>
	public int UserId{get;set;}

	public int playerId{
		get{
			return playerVO.id;
		}
	}

	public string Name{
		get{
			return playerVO.name;
		}
	}
	
	public long allianceID{
		get{
			return playerVO.allianceID;
		}
	}
	
	public int alliancePos{
		get{
			return playerVO.alliancePos;
		}
	}

	public int equipSlot {
		get {
			return playerVO.equip_max_slot;
		}
	}
	
	public int campsiteAction {
		get {
			return playerVO.campsite_action;
		}
	}
	
	public int campsiteAttackedLv {
		get {
			return playerVO.campsite_atk_level;
		}
	}
	
	public void QuitAlliance()
    {
		// -1 means "no alliance". SeedConfig treats any id of zero or less the same way when it
		// detects joining or leaving.
		playerVO.allianceID = -1;
		playerVO.alliancePos = 0;
		SendNotification (new RallyStatusNotication ("alliance_change_notifaction"));
	}

	/// <summary>
	/// 是否为新手城
	/// </summary>
	/// <value><c>true</c> if is new player; otherwise, <c>false</c>.</value>
    public bool isNewPlayer
    {
        get
        {
			// True while the castle building's level is 5 or less. This reads CityProxy's city,
			// not player data.
			return CityProxy.Instance.City.getCastleBuilding().level <= 5 ? true : false;
		}
    }

	/// <summary>
	/// The string getters differ only in format: stamina, food, stone, ore and wood use the
	/// shortened form, while gold, silver, power and VIP use comma grouping.
	/// </summary>
	public string GetStamina()
    {
		return ExtraMethods.FormatWithSimlify(CurrentStamina); 
	}

	public string GetFood()
    {
		return ExtraMethods.FormatWithSimlify(Food); 
	}

	public string GetGold()
	{
		return ExtraMethods.FormatWithComma(Gold);
	}

	public string GetStone()
    {
		return ExtraMethods.FormatWithSimlify(Stone);
	}

	public string GetOre()
    {
		return ExtraMethods.FormatWithSimlify(Ore);
	}

	public string GetWood()
    {
		return ExtraMethods.FormatWithSimlify(Wood);
	}

	public string GetSilver()
    {
		return ExtraMethods.FormatWithComma(Silver); 
	}

	public string GetPower()
    {
		return ExtraMethods.FormatWithComma(Power); 
	}

	public string GetVip()
    {
		return ExtraMethods.FormatWithComma(VIP); 
	}

	public int GetResWeightByType(MapTypeConstants type)
	{
		return GetResWeightByType((int)type);
	}

	/// <summary>
	/// The five gathering map types map to the WEIGHT of the matching gatheringResource row. Any
	/// other type returns 1, with no table lookup.
	/// </summary>
	public int GetResWeightByType(int obj_type)
	{
		int result = 1;
		switch((MapTypeConstants)obj_type)
		{
		case MapTypeConstants.FOOD:
			result = GDSManager.Instance.gatheringResource[ResourceConstants.FOOD].WEIGHT;
			break;
		case MapTypeConstants.WOOD:
			result = GDSManager.Instance.gatheringResource[ResourceConstants.WOOD].WEIGHT;
			break;
		case MapTypeConstants.STONE:
			result = GDSManager.Instance.gatheringResource[ResourceConstants.STONE].WEIGHT;
			break;
		case MapTypeConstants.ORE:
			result = GDSManager.Instance.gatheringResource[ResourceConstants.ORE].WEIGHT;
			break;
		case MapTypeConstants.GOLD:
			result = GDSManager.Instance.gatheringResource[ResourceConstants.GOLD].WEIGHT;
			break;
		default:
			break;
		}

		return result;
	}

	public long Food {
		get{
			return playerVO.food;
		}set{
			playerVO.food = value;
		}
	}
	
	public long Wood {
		get{
			return playerVO.wood;
		}set{
			playerVO.wood = value;
		}
	}
	
	public long Stone {
		get{
			return playerVO.stone;
		}set{
			playerVO.stone = value;
		}
	}
	
	public long Ore {
		get{
			return playerVO.ore;
		}set{
			playerVO.ore = value;
		}
	}
	
	public int Gold {
		get{
			return playerVO.gold;
		}set{
			playerVO.gold = value;
		}
	}
	
	public long Power {
		get{
			return playerVO.power;
		}set{
			playerVO.power = value;
		}
	}
	
	/// <summary>
	/// Reads as at least 1, so a stored 0 displays as 1. The setter stores the raw value, and
	/// SeedConfig compares raw values for its VIP-change check.
	/// </summary>
	public int VIP {
		get{
			return Math.Max(playerVO.vip, 1);
		}set{
			playerVO.vip = value;
		}
	}

	public int Silver {
		get{
			return playerVO.silver;
		}set{
			playerVO.silver = value;
		}
	}
	
	/// <summary>
	/// The diff properties hold the change from the last server update, new minus old. Seed,
	/// SeedResource and SeedConfig set them, and GetDiffResources reads them.
	/// </summary>
	public long diffFood { get; private set;}

	public int CreateTime {
		get{
			return playerVO.createTime;
		}set{
			playerVO.createTime = value;
		}
	}

	public int LevelupTime {
		get{
			return playerVO.levelupTime;
		}set{
			playerVO.levelupTime = value;
		}
	}

	public long diffWood { get; private set;}
	public long diffStone { get; private set;}
	public long diffOre { get; private set;}
	public long diffPower { get; private set;}
	public int diffGold { get; private set;}

	public int skillPointNormal
    {
		get{
			return playerVO.skillPointNormal;
		}set{
			playerVO.skillPointNormal = value;
		}
	}

	public int skillPointMonster
    {
		get{
			return playerVO.skillPointMonster;
		}set{
			playerVO.skillPointMonster = value;
		}
	}

	public long diffExp { get; private set;}

	public int diffSilver { get; private set;}

	/// <summary>
	/// How many troops the current stock of one resource can pay for, by integer division. Example:
	/// food 1050 with a troop cost of 100 gives 10. Cost types other than the four handled return
	/// 0, and a zero cost in the troop's table makes the division throw.
	/// </summary>
	public long GetTrainNum(TroopVO troop, CostConstants cost)
    {
		long result = 0;
		switch (cost) {
		case CostConstants.COST_FOOD:
			result = playerVO.food / troop.cost[CostConstants.COST_FOOD];
			break;
		case CostConstants.COST_WOOD:
			result = playerVO.wood / troop.cost[CostConstants.COST_WOOD];
			break;
		case CostConstants.COST_STONE:
			result = playerVO.stone / troop.cost[CostConstants.COST_STONE];
			break;
		case CostConstants.COST_ORE:
			result = playerVO.ore / troop.cost[CostConstants.COST_ORE];
			break;
		default: break;
		}
		return result;
	}

	/// <summary>
	/// Only food, wood, stone and ore are checked. Gold and any other type return false whatever
	/// the stock.
	/// </summary>
	public bool IsEnoughRes(ResourceConstants resType, long needRes)
    {
		bool result = false;
		switch (resType) {
		case ResourceConstants.FOOD:
			result = needRes <= playerVO.food ? true : false;		
			break;
		case ResourceConstants.WOOD:
			result = needRes <= playerVO.wood ? true : false;	
			break;
		case ResourceConstants.STONE:
			result = needRes <= playerVO.stone ? true : false;
			break;
		case ResourceConstants.ORE:
			result = needRes <= playerVO.ore ? true : false;
			break;
		default:
			break;
		}
		return result;
	}

	/// <summary>
	/// Each info builder replaces this with a new instance, so earlier callers keep their own data.
	/// </summary>
	private GKServer.ApiPlayerInfoVO apivo = new GKServer.ApiPlayerInfoVO();
	
	public void sendAvatarChangeNotification()
	{
		SendNotification(new DefaultNotication("player_avatar_change"));
	}

	public bool HasEnoughGold(int needGold, bool openPayment = true)
	{
		// Reads Gold through Instance. The payment view opens only when gold is short and
		// openPayment is true.
		bool hasEnoughGold = Instance.Gold >= needGold;
		if (!hasEnoughGold && openPayment) {
			Utils.ShowPaymentView();
		}
		return hasEnoughGold;
	}

	public bool IsFristLoginToday
	{
		// The PlayerPrefs key is the player id followed by "_login_time". On the first read it
		// stores the current server time and compares against 0 for that call. This getter never
		// overwrites a key that already exists.
		get{
			int nowServerTime = Settings.ServerTime;
			int lastLoginTime = 0;
			if (PlayerPrefs.HasKey(Instance.playerId + "_login_time"))
			{
				lastLoginTime = PlayerPrefs.GetInt(Instance.playerId + "_login_time");
			}
			else
			{
				PlayerPrefs.SetInt(Instance.playerId + "_login_time", nowServerTime);
			}

			return Utils.IsNewDay (nowServerTime, lastLoginTime);
		}
	}

	public ApiPlayerInfoVO getApiPlayerInfoVO()
	{
		// Builds a fresh card for the local player. Power, VIP, kills and loyalty are stored as
		// display strings, while the power breakdown comes from the city, research and equipment
		// proxies.
		apivo = new GKServer.ApiPlayerInfoVO();
		apivo.id = playerId;
		apivo.name = Name;
		apivo.level = Level;
		apivo.title = Title;
		apivo.totalEXP = TotalExp;
		apivo.currentEXP = CurrentExp;
		apivo.totalStamina = TotalStamina;
		apivo.currentStamina = CurrentStamina;
		apivo.avatar = Avatar;
		PlayerVO tmpPlayer = Instance.playerVO;
		apivo.power = GetPower ();
		apivo.vip = GetVip();
		apivo.kills = ExtraMethods.FormatWithComma (tmpPlayer.troops_killed);
		apivo.loyalty = ExtraMethods.FormatWithComma (Instance.Loyalty);
		apivo.LordPower = Instance.LordPower;
		apivo.TroopPower = CityProxy.Instance.City.troopPower ();
		apivo.BuildingPower = CityProxy.Instance.City.buildingPower ();
		apivo.SciencePower = ResearchProxy.Instance.researchPower ();
		apivo.TrapPower = CityProxy.Instance.City.trapPower ();
		apivo.EquipmentPower = EquipProxy.Instance.equipmentsPower ();
		apivo.DragonPower = tmpPlayer.dragonPower;
		apivo.TotalPower = Power;
		apivo.battles_won = tmpPlayer.attacks_won + tmpPlayer.defenses_won;
		apivo.battles_lost = tmpPlayer.attacks_lost + tmpPlayer.defenses_lost;
		apivo.attacks_won = tmpPlayer.attacks_won;
		apivo.attacks_lost = tmpPlayer.attacks_lost;
		apivo.defenses_won = tmpPlayer.defenses_won;
		apivo.defenses_lost = tmpPlayer.defenses_lost;
		// Win percentage with a guard against dividing by zero. Example: 7 wins and 3 losses give
		// 7 * 100 / 10 = 70. With no battles at all, it gives 0.
		apivo.victory_rate = apivo.battles_won + apivo.battles_lost == 0 ? 0 : apivo.battles_won * 100 / (apivo.battles_won + apivo.battles_lost);
		apivo.scout_count = tmpPlayer.scout_count;
		apivo.troops_killed = tmpPlayer.troops_killed;
		apivo.troops_lost = tmpPlayer.troops_lost;
		apivo.troops_healed = tmpPlayer.troops_healed;
		apivo.traps_detroyed = tmpPlayer.traps_detroyed;
		apivo.traps_lost = tmpPlayer.traps_lost;
		apivo.monsters_killed = tmpPlayer.monsters_killed;
		return apivo;
	}

	public ApiPlayerInfoVO getOtherPlayerInfo(ServerResponseOtherPlayerInfo other)
	{
		apivo = new GKServer.ApiPlayerInfoVO();
		apivo.id = other.player_id;
		// Only this builder sets alliance_id. getApiPlayerInfoVO leaves it at the default.
		apivo.alliance_id = other.alliance_id;
		apivo.name = other.player_name;
		apivo.level = other.level;
		apivo.title = other.title;
		// Only level, experience and stamina of the other player come from the server. The totals
		// come from this client's hero table, and power breakdown fields keep their defaults.
		apivo.totalEXP = GetTotalExpByLevel(other.level);
		apivo.currentEXP = other.exp;
		apivo.totalStamina = GetTotalStaminaByLevel(other.level);
		apivo.currentStamina = other.stamina;
		apivo.avatar = other.avatar;
		apivo.power = ExtraMethods.FormatWithComma (other.power);
		apivo.vip = ExtraMethods.FormatWithComma (other.vip_level);
		apivo.kills = ExtraMethods.FormatWithComma (other.troops_killed);
		apivo.loyalty = ExtraMethods.FormatWithComma (other.clan_point);

		apivo.battles_won = other.attacks_won + other.defenses_won;
		apivo.battles_lost = other.attacks_lost + other.defenses_lost;
		apivo.attacks_won = other.attacks_won;
		apivo.attacks_lost = other.attacks_lost;
		apivo.defenses_won = other.defenses_won;
		apivo.defenses_lost = other.defenses_lost;
		apivo.victory_rate = apivo.battles_won + apivo.battles_lost == 0 ? 0 : apivo.battles_won * 100 / (apivo.battles_won + apivo.battles_lost);
		apivo.scout_count = other.scout_count;
		apivo.troops_killed = other.troops_killed;
		apivo.troops_lost = other.troops_lost;
		apivo.troops_healed = other.troops_healed;
		apivo.traps_detroyed = other.traps_detroyed;
		apivo.traps_lost = other.traps_lost;
		apivo.monsters_killed = other.monsters_killed;

		return apivo;
	}

	public void setOtherPlayerEquipInfo(ApiPlayerInfoVO apivo, OtherPlayerEquipInfo other)
	{
		// Writes to the card passed in, not to the apivo field, which this parameter hides.
		apivo.equip_list = other.equip_list;
	}

	/// <summary>
	/// 玩家头像，保存icon图片的路径
	/// </summary>
	/// <value>The avatar.</value>
	public int Avatar {
		get{
			return playerVO.avatar;
		}set{
			playerVO.avatar = value;
		}
	}

	public void loadIconTexture(int avatar, Action<Texture2D> callback)
	{
		string path = getIcoPath(avatar);
		loadIconTexture(path, callback);
	}
    public void loadIconTexture(string path, Action<Texture2D> callback)
    {
		if (callback != null) {
			// The callback receives the default icon at once, before any bundle lookup. It may
			// then be called a second time with the real icon, so callers must accept two calls.
			callback(loadDefaultIcon());
		}
		if(string.IsNullOrEmpty(path)){
			return;
		}
		// The bundle asset name is the part after the last '/'. Example:
		// "Textures/hero/ico/hero_ico_3" becomes "hero_ico_3". A path without '/' stops after the
		// default icon.
		int lastIndex = path.LastIndexOf('/');
		if(lastIndex < 0){
			return;
		}
		string fileName = path.Substring(lastIndex + 1);
		Bundles.Instance.LoadAsset(MainGame.Instance.chrome, fileName, typeof(Texture2D), (obj) =>
        {
			if(obj == null){
				// If the bundle has no such asset, it falls back to Resources with the full path.
				// If that also finds nothing, the callback is not called a second time.
				obj = loadTexture2D(path);
			}else{
				Debug.Log("obj.name:" + obj.name);
			}
			if(callback != null && obj != null){
				callback(obj as Texture2D);
			}
        });
    }

	public Texture2D loadIcoTexture(int avatar){
		// Synchronous path: Resources only, with DefaultIco as the fallback texture.
		Texture2D texture = loadTexture2D(getIcoPath(avatar));
		if(texture == null){
			texture = loadTexture2D(DefaultIco);
		}
		return texture;
	}

	private Texture2D loadTexture2D(string path){
		return Resources.Load<Texture2D>(path);
    }

	private Texture2D loadDefaultIcon()
	{
		return loadTexture2D(DefaultIco);
    }

	public string getIcoPath(int avatar = 1)
	{
		return string.Format("Textures/hero/ico/hero_ico_{0}", avatar);
    }

	//load avatar icon, indictorName is the name of the indictor(identification), multi means if will multithreading load icon(if the newer request will interrupt the old one)
    public void loadHeroAvatar(int avatar,UnityEngine.Object obj, GameObject indictor, UITexture texture, Action callBack,string indictorName = "hero_avatar", bool multi = true)
    {
        string textureName = "hero_avatar_" + avatar;
		// The indicator is shown before loading and hidden only when the texture is applied. A
		// null result or a discarded stale result leaves it showing.
		NetIndicatorManager.Instance.ShowIndicator(indictorName, new NetIndicatorVO()
        {
            trigger = indictor, POS = INDICATOR_POS.CUSTOM, Mask = false
        });
        Debug.Log("-----avatar1:" + avatar + ", textureName1:" + textureName + ", indictorName1:" +indictorName);
		Bundles.Instance.LoadAsset(obj, textureName, typeof(Texture2D), (resulut) =>
        {
        	if(resulut!=null){ 
        		// With multi, the loaded asset name is compared against the avatar the view holds
        		// now, so a response for an avatar the view has since changed away from is
        		// dropped. Any obj other than the three listed view types leaves index at -1, and
        		// its result is dropped too.
        		if( multi){
					int index=-1;
					if(obj!=null){
						if(obj is PlayerAvatarView){
							index = (obj as PlayerAvatarView).avatar;
						}else if(obj is ChangePlayerAvatarListView){
							index = (obj as ChangePlayerAvatarListView).avatar;
						}else if(obj is AttackMonsterView){
							index = (obj as AttackMonsterView).avatar;
						}
					}
					
					if( resulut.name != ("hero_avatar_"+index))
					{
						return;
					}
        		}

				NetIndicatorManager.Instance.HideIndicator(indictorName);
				texture.mainTexture = resulut as Texture2D;
				if (callBack != null)
				{
					callBack();
				}
			}
        });
    }

	public string DefaultIco{
		get{
			return "Textures/hero/ico/hero_ico_1";
		}
	}

	public string DefaultAvatar{
		get{
			return "Textures/hero/avatar/hero_avatar_1";
		}
	}

	/// <summary>
	/// Set by playerLevelup: true when a level-up notification was sent, false otherwise.
	/// </summary>
	public bool isLevelUping;

	public void playerLevelup(int desLevel){
		/// check the world map have active dialog，when level up dialog closed, do dragon level up dialog
		if (GKFrameManager.Instance.GKFrame.HasWindow("dragon_upgrade_success_dialog")) {
			levelups.Add(new LevelupData(LevelupData.LEVELUP_TYPE.Player, desLevel));
			return;
		}
		// The saved level lives in PlayerPrefs under the player id, and 0 means nothing is saved
		// yet. Example: saved 4, target 10 raises savelevel to max(4, 7) = 7, so the notification
		// is for level 8. Saved 9, target 10 notifies level 10.
		int savelevel = Instance.getSavedPlayerLevel();
		if(savelevel != 0 && savelevel<desLevel){
			isLevelUping = true;
			savelevel = Mathf.Max(savelevel, desLevel - 3);
			SendNotification(new PlayerLevelupNotication(PlayerLevelupNotication.PLAYER_LEVELUP, savelevel + 1));
		}else{
			isLevelUping = false;
			while (Instance.levelups.Count > 0) {
				LevelupData tmpVo = Instance.levelups [0];
				Instance.levelups.RemoveAt (0);
				if (tmpVo.type == LevelupData.LEVELUP_TYPE.Dragon) {
					DragonProxy.Instance.OpenDragonUpgradeLevel (tmpVo.obj as DragonVO);
					break;
				}
			}
		}

		// This method writes the saved level only when none was stored. SeedConfig calls it before
		// updating playerVO.level, so that first save records the level from before the update.
		if(savelevel == 0){
			Instance.savePlayerLevel(Instance.playerVO.level);
		}

	}
	
	public void savePlayerLevel(int level){
		PlayerPrefs.SetInt(playerLevelPrefsKey(), level);
	}
	
	public int getSavedPlayerLevel(){
		return PlayerPrefs.GetInt(playerLevelPrefsKey(), 0);
	}
	
	/// <summary>
	/// The key is the bare player id string, with no prefix.
	/// </summary>
	private string playerLevelPrefsKey(){
		return Instance.playerId.ToString();
	}

	public void NotifyPlayerMarch(string playerName)
	{
		// Only the empty string is skipped. Any other value is quoted and placed into the
		// translated alert text.
		if (playerName != string.Empty) {
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param ["name"] = Utils.getDoubleQuotationMarks (playerName);
			string content = I18n.T ("alert.warning.marchtotarget", param);
			GKAlert.Show (content, string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);	
		}
	}

	public int FTEStep
	{
		get{
			// Returns 0 before OnRegister has created playerVO.
			if(playerVO!=null){
				return playerVO.fte_step;
			}
			return 0;
		}
	}
	
	public bool FTEComplete{
		get{
			if (Instance != null) {
				// Complete when the skip flag is set or the stored step equals 100. Returns false
				// when no proxy is registered.
				if (FTECommand.SkipFTE || Instance.FTEStep == 100) {
					return true;
				}
			}
			return false;
		}
	}

	public void SearchPlayer(string playerName, int page = 0)
	{
		GKNet.Instance.Send<object>(NetAPI.GAME_SERVER, NetAPI.SendAPI.SEARCH_PLAYER, 
			new Dictionary<string, object>(){{"s_name", playerName},
											 {"page", page}},
			(arg) => {
				// The response holds "list" entries with keys id, na, po and ic, plus a total
				// "count". Values are parsed from their string form, so a non-numeric value throws
				// inside the callback. The last argument is true for pages after the first.
				IDictionary<string, object> tmpDic = arg as IDictionary<string, object>;
				IList tmpList = tmpDic["list"] as IList;
				var tmpPlayerList = tmpList.Cast<IDictionary<string, object>>().Select(dic => new PlayerVO()
				{
					id = int.Parse(dic["id"].ToString()),
					name = dic["na"].ToString(),
					power = int.Parse(dic["po"].ToString()),
					avatar = int.Parse(dic["ic"].ToString())
				}).ToList();
				SendNotification(new SearchPlayerResultNotification(tmpPlayerList, int.Parse(tmpDic["count"].ToString()), page > 1));
		});
	}

	public bool IsExistFirstAttr(FIRST_ATTR attr)
	{
		// A linear search over the server-sent states list. A null list counts as "not present".
		if(playerVO.states == null)
		{
			return false;
		}
		int _attr = (int)attr;	
		foreach(int state in playerVO.states)
		{
			if(state == _attr)
			{
				return true;
			}
		}
		return false;
	}

	private int getPlayerMaxLevel()
	{
		// Takes the last row's LEVEL as the maximum, so heroGDS must be non-empty and end with the
		// highest level. Every level clamp in this class depends on this.
		return GDSManager.Instance.heroGDS.Last ().LEVEL; 
	}

	public bool VerifyPlayerName(string name)
	{
		// Emojis are removed before measuring, but only the local copy changes, and the caller's
		// string is not altered. The length comes from Utils.GetLength. Example: a length of 2 or
		// 17 shows the range alert, while 3 and 16 pass.
		name = Utils.FilterEmoji(name);

		int length = Utils.GetLength(name);

		if(length == 0)
		{
			GKAlert.Show(I18n.T("alert.notice.input.name.nothing", null), I18n.T("common.notice", null), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
			return false;
		}

		else if(length < 3 || length > 16)
		{
			GKAlert.Show(I18n.T("alert.notice.input.name.range", null), I18n.T("common.notice", null), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
			return false;
		}

		return true;
	}
	public bool CheckIsSilence()
	{
		bool silence = IsSilence ();
		if (silence) {
			ShowSilence();
		}
		return silence;
	}

	/// <summary>
	/// End of a ban or chat silence, as sent by the server through SeedBan or Seed. IsSilence
	/// compares it against the current time.
	/// </summary>
	public int banEndtime;
	public void SeedBan(int type, int ornot, int endtime)
    {
		banEndtime = endtime;
		// Any nonzero ornot counts as true. Type 1 shows a blocking error alert whose buttons open
		// a help conversation or quit the game, and ornot 0 hides the alert. Type 2 shows the
		// silence toaster. Other types only store the end time.
		bool value = Convert.ToBoolean(ornot);
		if (type == 1) {
			if (value) {
				string contact = I18n.T ("common.ban.msg", new Dictionary<string,object> (){ {"time", Utils.formatterTimestampToLocal(banEndtime)} });
				GKAlert.Show (contact, I18n.T ("common.warning"), ALERT_LEVEL.ERROR, 2, I18n.T ("common.contact"), () => {
					HelpshiftProxy.Instance.showConversation();
				}, () => {
					Application.Quit ();
				},I18n.T("common.quit.game"));
			} else {
				GKFrameManager.Instance.Hide ("alert");
			}
		}else if (type == 2 && value) {
			ShowSilence();
		}
	}

	public bool IsSilence()
	{
		// Uses the device's UTC clock via ToUnixTime, not Settings.ServerTime as the stamina and
		// action getters do.
		return banEndtime > (DateTime.UtcNow).ToUnixTime () ? true : false;
	}

	public void ShowSilence()
	{
		ToasterProxy.Instance.ShowToaster(I18n.T("toaster.silence.msg", new Dictionary<string, object>(){{"time", Utils.formatterTimestampToLocal(banEndtime)}}), "common_tanhao");
	}

	public bool HaveTitle(int title)
	{
        // A pure range check on its argument, inclusive at both ends, independent of the player's
        // own title.
        return title >= 1 && title <= 17;
	}

	public List<long[]> GetDiffResources()
    {
		// Lists [resource type, amount] pairs for gains only, in the order food, wood, ore, stone,
		// gold. Silver and power are not included. Example: diffFood 500, diffWood -20, diffGold 3
		// gives [[FOOD, 500], [GOLD, 3]].
		List<long[]> resDatas = new List<long[]>();
		if (diffFood > 0)
        {
			resDatas.Add(new long[]{ (long)ResourceConstants.FOOD, diffFood});
		}
		if (diffWood > 0)
        {
			resDatas.Add(new long[]{ (long)ResourceConstants.WOOD, diffWood});
		}
		if (diffOre > 0)
        {
			resDatas.Add(new long[]{ (long)ResourceConstants.ORE, diffOre});
		}
		if(diffStone > 0)
        {
			resDatas.Add(new long[]{ (long)ResourceConstants.STONE, diffStone});
		}
		if (diffGold > 0)
        {
			resDatas.Add(new long[]{ (long)ResourceConstants.GOLD, diffGold});
		}
		return resDatas;
	}

	public void saveFirstChatToPlayerPrefs()
	{
		// One fixed PlayerPrefs key holds a JSON dictionary from player id string to bool, so
		// several accounts on a device share it. It is written only when this player's entry is
		// missing or false.
		string key = getFirstChatPlayerPrefsKey();
		string value = PlayerPrefs.GetString(key);
		Dictionary<string, object> args = Utils.getPrefsArgs(value);
		string idStr = Instance.playerId.ToString();
		if(!args.ContainsKey(idStr) || (bool)args[idStr] == false)
		{
			args[idStr] = true;
			PlayerPrefs.SetString(key, JsonUtil.ToJson(args));
		}
	}

    public bool getFirstChatFromPlayerPrefs()
    {
		// A player with no entry reads as false.
		bool isFirst = false;
        string key = getFirstChatPlayerPrefsKey();
        string value = PlayerPrefs.GetString(key);
		Dictionary<string, object> args = Utils.getPrefsArgs(value);
		string idStr = Instance.playerId.ToString();
		if(args.ContainsKey(idStr))
		{
			isFirst = (bool)args[idStr];	
		}
		return isFirst;
    }

	private string getFirstChatPlayerPrefsKey()
	{
		return "GOK_UNITY_FIRST_CHAT_KEY"; 
	}

	/// <summary>
	/// As an iterator this does nothing until enumerated. When run as a coroutine, it waits the
	/// given seconds and then applies the snapshot through SeedResource.
	/// </summary>
	public IEnumerator delaySeedResource(ApiResourceVO player_resource, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		SeedResource(player_resource);
	}

    public override void OnRegister()
    {
        // Replaces any earlier PlayerVO, so all player state starts over from a new object on each
        // registration.
        playerVO = new PlayerVO();
    }

    public override void OnRemove()
    {
        if (playerVO != null)
        {
            // Clears the existing object instead of dropping it, so playerVO is not null after
            // removal.
            playerVO.reset();
        }
    }

    public static PlayerProxy Instance
    {
        get
        {
            // Looks the proxy up in the facade on each access. The as cast yields null if what
            // comes back is not a PlayerProxy.
            return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as PlayerProxy;
        }
    }

	/*
		服务器推送的初始化玩家数据
	*/
    public void Seed(ReceiveInitPlayerVO obj)
    {
		// Differences are taken before the fields are overwritten, so they are deltas from the
		// previous state. Example: food 1000 stored, 1500 received gives diffFood 500.
		diffFood = obj.food - playerVO.food;
		diffWood = obj.wood - playerVO.wood;
		diffStone = obj.stone - playerVO.stone;
		diffOre = obj.ore - playerVO.ore;
		diffPower = obj.power - playerVO.power;
		diffGold= obj.gold - playerVO.gold;
		diffExp = obj.exp - playerVO.totalExp;
		diffSilver = obj.silver - playerVO.silver;

		// Old values are captured before the overwrite for the change checks after it. A previous
		// value of 0 skips each check.
		int oldStamina = playerVO.stamina;
		int oldCampSiteAction = playerVO.campsite_action;
		int oldLv = playerVO.level;

		playerVO.id = obj.player_id;
		playerVO.name = obj.player_name;
		playerVO.avatar = obj.avatar;
		playerVO.level = obj.level;
		playerVO.title = obj.title;
		playerVO.totalExp = obj.exp;
		playerVO.stamina = obj.stamina;
		playerVO.staminaTime = obj.stamina_update;
		playerVO.power = obj.power;
		playerVO.vip = obj.vip_level;
		playerVO.gold = obj.gold;
		playerVO.food = obj.food;
		playerVO.wood = obj.wood;
		playerVO.stone = obj.stone;
		playerVO.ore = obj.ore;
		playerVO.silver = obj.silver;
		playerVO.monsterLevel = obj.monster_level;
		playerVO.skillPointNormal = obj.hero_skill_point;
		playerVO.skillPointMonster = obj.hero_monster_point;
		playerVO.allianceID = obj.alliance_id;
		playerVO.alliancePos = obj.alliance_pos;
		playerVO.loyalty = obj.clan_point;
		playerVO.fte_step = obj.fte_step;
		playerVO.attacks_won = obj.attacks_won;
		playerVO.attacks_lost = obj.attacks_lost;
		playerVO.defenses_won = obj.defenses_won; 
		playerVO.defenses_lost = obj.defenses_lost;
		playerVO.scout_count = obj.scout_count;
		playerVO.troops_killed = obj.troops_killed;
		playerVO.troops_lost = obj.troops_lost;
		playerVO.troops_healed = obj.troops_healed;
		playerVO.traps_detroyed = obj.traps_detroyed;
		playerVO.traps_lost = obj.traps_lost;
		playerVO.monsters_killed = obj.monsters_killed;
		playerVO.vip_exp = obj.vip_exp;
		playerVO.vip_continu_day = obj.vip_continu_day;
		// Seed sets dragonPower and the ban end time, while SeedConfig sets status instead. Each
		// fills some fields the other leaves alone.
		playerVO.states = obj.states;
		playerVO.currentViewPoint = obj.view_point;
		playerVO.last_view_update_time = obj.last_view_update_time;
		playerVO.equip_max_slot = obj.equip_max_slot;
		playerVO.activeRuneID = obj.active_rune_group_id;
		playerVO.dragonPower = obj.dragon_power;
		playerVO.campsite_action = obj.campsite_action;
		playerVO.campsite_atk_level = obj.campsite_atk_level;
		playerVO.campsite_action_time = obj.campsite_action_time;
		playerVO.createTime = obj.create_time;
		playerVO.levelupTime = obj.levelup_time;
		playerVO.alliance_campsite_attack = obj.alliance_campsite_attack;

		// Both notifications are sent after every field is assigned, so listeners read the new
		// values.
		SendNotification(new DefaultNotication("resource_change"));
		SendNotification(new DefaultNotication("init_player_status"));
		// A changed stamina or action snapshot reschedules the matching push-notification timer
		// through PushNotificationProxy.
		if (oldStamina != 0 && playerVO.stamina != oldStamina) {
			PushNotificationProxy.Instance.AddStaminaFinishedTimerNotification();
		}
		if (oldCampSiteAction != 0 && playerVO.campsite_action != oldCampSiteAction) {
			PushNotificationProxy.Instance.AddActionFinishedTimerNotification();
		}
		if (oldLv != 0 && playerVO.level != oldLv) {
			GKGoogle.PostingScoretoLeaderboard();
		}

		MapFogProxy.Instance.UpdateExploerPoint();
		Instance.banEndtime = obj.forbid_chat_endtime;
    }
    
	/*
		服务器推送的玩家资源更新的消息
	*/
    public void SeedResource(ApiResourceVO player_source)
    {
        // Only the six resources change, and a null snapshot is ignored. diffPower is reset to 0,
        // while diffExp keeps whatever the last Seed or SeedConfig set.
        if(player_source == null)
        {
            return;
        }
		diffFood = player_source.food - playerVO.food;
		diffWood = player_source.wood - playerVO.wood;
		diffStone = player_source.stone - playerVO.stone;
		diffOre = player_source.ore - playerVO.ore;
		diffGold = player_source.gold - playerVO.gold;
		diffSilver = player_source.silver - playerVO.silver;
		diffPower = 0;
		playerVO.food = player_source.food;
		playerVO.wood = player_source.wood;
		playerVO.stone = player_source.stone;
		playerVO.ore = player_source.ore;
		playerVO.gold = player_source.gold;
		playerVO.silver = player_source.silver;

		SendNotification(new DefaultNotication("resource_change"));
    }

	/*
		服务器推送的初始化玩家资源数据
	*/
    public void SeedConfig(ApiPlayerConfig player_config)
    {
        if(player_config == null)
        {
            return;
        }
		long oldAllianceID = playerVO.allianceID;
		// Runs before playerVO.level is replaced, so playerLevelup compares the new level against
		// the saved one while the object still holds the old level.
		Instance.playerLevelup(player_config.level);
		
		// A config update carries no resource amounts, so the resource differences are reset to 0.
		// Only power and experience differences are taken.
		diffFood = 0;
		diffWood = 0;
		diffStone = 0;
		diffOre = 0;
		diffGold = 0;
		diffSilver = 0;
		diffPower = player_config.power - playerVO.power;
		diffExp = player_config.exp - playerVO.totalExp;

		int oldVip = playerVO.vip;
		int oldStamina = playerVO.stamina;
		int oldCampSiteAction = playerVO.campsite_action;
		int oldLv = playerVO.level;

		playerVO.id = player_config.id;
		playerVO.name = player_config.name;
		playerVO.title = player_config.title;
		playerVO.avatar = player_config.avatar;
		playerVO.totalExp = player_config.exp;
		playerVO.stamina = player_config.stamina;
		playerVO.power = player_config.power;
		playerVO.vip = player_config.vip_level;
		playerVO.level = player_config.level;
		playerVO.status = player_config.status;
		playerVO.monsterLevel = player_config.monster_level;
		playerVO.skillPointNormal = player_config.hero_skill_point;
		playerVO.skillPointMonster = player_config.hero_monster_point;
		playerVO.staminaTime = player_config.stamina_update;
		playerVO.allianceID = player_config.alliance_id;
		playerVO.alliancePos = player_config.alliance_pos;
		playerVO.loyalty = player_config.clan_point;
		playerVO.fte_step = player_config.fte_step;
		playerVO.vip_exp = player_config.vip_exp;
		playerVO.vip_continu_day = player_config.vip_continu_day;
		playerVO.states = player_config.states;
		playerVO.currentViewPoint = player_config.view_point;
		playerVO.last_view_update_time = player_config.last_view_update_time;
		playerVO.equip_max_slot = player_config.equip_max_slot;
		playerVO.activeRuneID = player_config.active_rune_group_id;
		playerVO.campsite_action = player_config.campsite_action;
		playerVO.campsite_atk_level = player_config.campsite_atk_level;
		playerVO.campsite_action_time = player_config.campsite_action_time;
		playerVO.createTime = player_config.create_time;
		playerVO.levelupTime = player_config.levelup_time;
		playerVO.alliance_campsite_attack = player_config.alliance_campsite_attack;

		SendNotification(new DefaultNotication("player_status_change"));
		// Going from no alliance (zero or less) to one fetches its info. Joining or leaving sends
		// the alliance-change notification, while moving directly between two alliances sends
		// neither.
		if(oldAllianceID <= 0 && playerVO.allianceID > 0){
			NetProxy.Instance.OnGetAllianceInfo(playerVO.allianceID);
		}

		if((oldAllianceID <= 0 && playerVO.allianceID > 0) || (oldAllianceID > 0 && playerVO.allianceID <= 0)){
			SendNotification(new RallyStatusNotication("alliance_change_notifaction"));
		}
		// A VIP level change shows a toaster and reports the new level to the platform. A previous
		// VIP of 0 skips this.
		if (oldVip != 0 && player_config.vip_level != oldVip) {
			ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.vip.vip_levelup"), "common_tanhao");
			GKHuawei.upLoadUserGameDataVIPLevelUp();
		}
		if (oldStamina != 0 && playerVO.stamina != oldStamina) {
			PushNotificationProxy.Instance.AddStaminaFinishedTimerNotification();
		}
		if (oldCampSiteAction != 0 && playerVO.campsite_action != oldCampSiteAction) {
			PushNotificationProxy.Instance.AddActionFinishedTimerNotification();
		}
		// A level change posts the leaderboard score and reports the level to the platform
		// tracking calls. The same zero guard applies here.
		if (oldLv != 0 && playerVO.level != oldLv) {
			GKGoogle.PostingScoretoLeaderboard();
			GKPlatform.Instance.TrackHeroleLevelEvent(playerVO.level);
			GKHuawei.upLoadUserGameDataLevelUp();
		}
		// Called after both Seed and SeedConfig, but not after SeedResource.
		MapFogProxy.Instance.UpdateExploerPoint();
    }
}
