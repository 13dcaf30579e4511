/*
 * Holds the requirements, costs, rewards and effect of one research level; ParseCost gathers its
 * time and resource costs into a dictionary keyed by CostConstants.
 */
using System.Collections.Generic;

public class ResearchLevelGDS
{
	public int		ID	;
	public int		TYPE	;
	public string	NAME	;
	public int		LEVEL	;
	public int		INSTANT_BUILD;
	public int		COST_TIME	;
	public int		COST_FOOD	;
	public int		COST_WOOD	;
	public int		COST_STONE	;
	public int		COST_ORE	;
	public int		REQ_BUILDING1	;
	public int		REQ_BUILDING1_LV	;
	public int		REQ_SCIENCE1	;
	public int		REQ_SCIENCE1_LV	;
	public int		REQ_SCIENCE2	;
	public int		REQ_SCIENCE2_LV	;
	public int		REQ_SCIENCE3	;
	public int		REQ_SCIENCE3_LV	;
	public int		REWARD_XP	;
	public int		REWARD_POWER;
	public int		EFFECT_1	;
	public float	EFFECT_1_VALUE;
	public string	EFFECTS;
	public string	UNLOCK	;
	
	/// <summary>
	/// Only strictly positive costs get an entry, so a zero cost is absent rather than stored as 0.
	/// For example, COST_TIME 60 and COST_WOOD 0 give just {COST_TIME: 60}. A new dictionary is
	/// built on each call.
	/// </summary>
	public void ParseCost(out Dictionary<CostConstants, long> _cost)
	{
		_cost = new Dictionary<CostConstants, long>();
		if (COST_TIME > 0)
			_cost[CostConstants.COST_TIME] = COST_TIME;
		if (COST_WOOD > 0)
			_cost[CostConstants.COST_WOOD] = COST_WOOD;
		if (COST_FOOD > 0)
			_cost[CostConstants.COST_FOOD] = COST_FOOD;
		if (COST_STONE > 0)
			_cost[CostConstants.COST_STONE] = COST_STONE;
		if (COST_ORE> 0)
			_cost[CostConstants.COST_ORE] = COST_ORE;
	}
}
