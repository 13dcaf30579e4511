/*
 * Holds one monster row and turns its BUILD_COST column into resource costs. Both ParseCost
 * overloads parse BUILD_COST into long rows read as [reward type, resource id, amount] and keep
 * only rows of type RESOURCE. They emit those rows in Utils.ResCostOrder order: the list form
 * yields [resource id, amount] pairs, and the dictionary form maps each resource to its amount.
 */
using System.Collections.Generic;

public class MonsterGDS
{
	public 	int		ID;
	public 	int		TYPE;
	public 	int		LEVEL;
	public 	int		AVATAR;
	public 	string	NAME;
	public 	int		HP_MAX;
	public 	int		LIFE_TIME;	
	public 	int		DEFENSE;	
	public 	int		STAMINA_COST;
	public 	int		HP_PERCENT_H;
	public 	int		HP_PERCENT_L;
	public 	int		EXP_H;
	public 	int		EXP_L;
	public 	string	BUILD_COST;
	public 	string	ITEM_DROP;
	public 	string	RANDOM_DROP;
	public 	string	H_NUM_DROP1;
	public 	string	L_NUM_DROP1;
	public 	int		H_PER_DROP1;
	public 	int		L_PER_DROP1;
	public 	int		MATERIAL_ID;
	public 	int		MATERIAL_NUM;
	public 	int		MATERIAL_RANDOM;
	public 	string	ALLIANCE_GIFT;
	public 	int		BUY_RADIUS;

	public void ParseCost(out List<long[]> _cost)
	{
		long[][] cost = JsonUtil.ToObject<long[][]>(Utils.ParseCSVArray(BUILD_COST));
		_cost = new List<long[]>();
		// The outer loop sets the output order. For each resource type, the first matching
		// RESOURCE row is taken and the inner loop stops, so any later rows for the same type are
		// ignored. For example, with ResCostOrder listing type 1 then type 2, the rows
		// (RESOURCE,2,50), (other,2,9), (RESOURCE,1,30) yield [1,30] and then [2,50].
		foreach (CostConstants type in Utils.ResCostOrder)
		{
			bool done = false;
			foreach (long[] c in cost)
			{
				RewardTypeConstants rewardType = (RewardTypeConstants)c[0];
				if (rewardType != RewardTypeConstants.RESOURCE)
					continue;
				// Resource ids that do not appear in ResCostOrder are never emitted.
				if (c[1] == (int)type)
				{
					_cost.Add(new long[] { c[1], c[2] });
					done = true;
				}
				if (done)
					break;
			}
		}
	}
	
	public void ParseCost(out Dictionary<CostConstants, long> _cost)
	{
		long[][] cost = JsonUtil.ToObject<long[][]>(Utils.ParseCSVArray(BUILD_COST));
		_cost = new Dictionary<CostConstants, long>();
		foreach (CostConstants type in Utils.ResCostOrder)
		{
			bool done = false;
			foreach (long[] c in cost)
			{
				RewardTypeConstants rewardType = (RewardTypeConstants)c[0];
				if (rewardType != RewardTypeConstants.RESOURCE)
					continue;
				if (c[1] == (int)type)
				{
					// Each outer pass adds at most one entry, for its own type.
					_cost.Add((CostConstants)c[1], c[2]);
					done = true;
				}
				if (done)
					break;
			}
		}
	}
}
