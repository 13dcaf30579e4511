using System.Collections.Generic;

/// <summary>
/// One level of a building type (GDS_building_levels): its costs, requirements, rewards and up to
/// four effects. Effect codes carry the effect type and a percent flag in their last digit.
/// </summary>
public class BuildingLevelGDS
{
	public	int		ID	;
	public	string	TYPE	;
	public	int		LEVEL	;
	public	int		INSTANT_BUILD	;
	public	int		COST_TIME	;
	public	long	COST_FOOD	;
	public	long	COST_WOOD	;
	public	long	COST_STONE	;
	public	long	COST_ORE	;
	public	int		COST_ITEM	;
	public	int		COST_ITEM_CNT	;
	public	int		REQ_BUILDING1	;
	public	int		REQ_BUILDING1_LV	;
	public	int		REQ_BUILDING2	;
	public	int		REQ_BUILDING2_LV	;
	public	int		REWARD_XP	;
	public	int		REWARD_POWER	;
	public	int		EFFECT_1	;
	public	int		EFFECT_1_VALUE	;
	public	int		EFFECT_2	;
	public	int		EFFECT_2_VALUE	;
	public	int		EFFECT_3	;
	public	int		EFFECT_3_VALUE	;
	public	int		EFFECT_4	;
	public	int		EFFECT_4_VALUE	;
	public	string	EFFECTS	;
	public	string	UNLOCK	;
	public	int		COST_ITEM_2	;
	public	int		COST_ITEM_CNT_2	;

	/// <summary>
	/// Only positive costs are added. An item cost is keyed by COST_ITEM or COST_ITEM_2 and holds
	/// the count; the item ids stay in COST_ITEM and COST_ITEM_2.
	/// </summary>
	public void ParseCost(out Dictionary<CostConstants, long> _cost)
	{
		_cost = new Dictionary<CostConstants, long>();
		if (COST_TIME > 0)
			_cost[CostConstants.COST_TIME] = COST_TIME;
		if (COST_FOOD > 0)
			_cost[CostConstants.COST_FOOD] = COST_FOOD;
		if (COST_WOOD > 0)
			_cost[CostConstants.COST_WOOD] = COST_WOOD;
		if (COST_STONE > 0)
			_cost[CostConstants.COST_STONE] = COST_STONE;
		if (COST_ORE > 0)
			_cost[CostConstants.COST_ORE] = COST_ORE;
		if (COST_ITEM > 0)
			_cost[CostConstants.COST_ITEM] = COST_ITEM_CNT;
		if (COST_ITEM_2 > 0)
			_cost[CostConstants.COST_ITEM_2] = COST_ITEM_CNT_2;
	}

	/// <summary>
	/// A required building is added only when both its id and level are positive.
	/// </summary>
	public void ParseRequire(out GKClient.RequireVO _require)
	{
		_require = new GKClient.RequireVO();
		if (REQ_BUILDING1 > 0 && REQ_BUILDING1_LV > 0)
			_require.buildings[REQ_BUILDING1] = REQ_BUILDING1_LV;
		if (REQ_BUILDING2 > 0 && REQ_BUILDING2_LV > 0)
			_require.buildings[REQ_BUILDING2] = REQ_BUILDING2_LV;
	}

	/// <summary>
	/// Only positive XP and power are added.
	/// </summary>
	public void ParseReward(out Dictionary<RewardConstatns, int> _reward)
	{
		_reward = new Dictionary<RewardConstatns, int>();
		if (REWARD_XP > 0)
			_reward[RewardConstatns.REWARD_XP] = REWARD_XP;
		if (REWARD_POWER > 0)
			_reward[RewardConstatns.REWARD_POWER] = REWARD_POWER;
	}

	/// <summary>
	/// The effects keyed by effect type (the code without its last digit), for example
	/// EFFECT_1 = 1002010 with value 500 gives {FOOD_INCOME: 500}. Empty slots are left out.
	/// </summary>
	public void ParseEffect(out Dictionary<PropertyConstants, int> _effects)
	{
		_effects = new Dictionary<PropertyConstants, int>();
		AddEffect(_effects, EFFECT_1, EFFECT_1_VALUE);
		AddEffect(_effects, EFFECT_2, EFFECT_2_VALUE);
		AddEffect(_effects, EFFECT_3, EFFECT_3_VALUE);
		AddEffect(_effects, EFFECT_4, EFFECT_4_VALUE);
	}

	private static void AddEffect(Dictionary<PropertyConstants, int> effects, int effect, int value)
	{
		if (effect > 0)
			effects[(PropertyConstants)(effect / 10)] = value;
	}
}
