/*
 * Holds one troop unit row with its training and healing costs, requirements, rewards and
 * advantage columns, and turns those columns into the dictionaries and lists callers use.
 * ParseCost merges the flat cost fields with the first amount from each training-stone column,
 * which it reads through ParseCostTrainingStone and ParseCostTrainingStoneHeal. ParseRequire,
 * ParseReward and ParseAdvantage each return a new container per call. Nothing is cached, so every
 * call parses the string columns again.
 */
using System.Collections.Generic;

using UnityEngine;

// 단위 군대
public class UnitsGDS
{
	public 	int		ID						;//단위 군대 ID
	public 	int		TYPE					;//단위 군대 종류
	public 	string	TYPE_NAME				;//단위 종류 이름
	public 	int		LEVEL					;//단위 군대 레벨
	public 	string	NAME					;//단위 군대 이름
	public 	int		INSTANT_TRAIN			;//단원 군대 즉시 완료 토큰
	public 	int		INSTANT_HEAL			;//단위 부상자 즉시 완료 토큰    
	public 	float	ATTACK					;//공격력
	public 	float	DEFENSE					;//방어력
	public 	int		HP						;//HP
	public 	int		RANGE					;//사거리
	public 	float	SPEED					;//이동 속도 (Tile/hr)
	public 	float	LOAD					;//운반량
	public 	float	UPKEEP					;//인구
	public 	int		REQ_BUILDING			;//요구건물
	public 	int		REQ_BUILDING_LV			;//요구건물 레벨
	public 	string	REQUIREMENTS			;//부대 요구조건
	public 	int		REQ_SCIENCE				;//요구기술
	public 	int		REQ_SCIENCE_LV			;//요구기술 레벨
	public 	int		REWARD_XP				;//보상EXP
	public 	int		REWARD_POWER			;//보상전투력
	public	string	REWARD					; 
	public 	int		COST_TIME				;//훈련 시간    
	public 	int		COST_TIME_HEAL			;//부상자 치료 시간    
	public 	int		COST_FOOD				;//식량 필요량  
	public 	int		COST_FOOD_HEAL			;//식량 필요량  
	public 	int		COST_WOOD				;//나무 필요량    
	public 	int		COST_WOOD_HEAL			;//나무 필요량 
	public 	int		COST_STONE				;//돌 필요량  
	public 	int		COST_STONE_HEAL			;//돌 필요량  
	public 	int		COST_ORE				;//철 필요량    
	public 	int		COST_ORE_HEAL			;//철 필요량    
	public 	string	COST					;
	public 	string	COST_HEAL				;
	public 	string  COST_TRAINING_STONE		;
	public 	string  COST_TRAINING_STONE_HEAL;
	public 	int		SECOND_TYPE				;
	public 	int		SECOND_TYPE_LV			;
	public	float 	ATTACKSPEED				;
	public  string  ADVANTAGE_TYPE_1			;
	public  int     ADV_ATK_1				;
	public  int     ADV_DEF_1				;
	public  string  ADV_SECONDTYPE_2			;
	public  int     ADV_ATK_2				;
	public  int     ADV_DEF_2				;
	public  string  ADV_SECONDTYPE_3			;
	public  int     ADV_ATK_3				;
	public  int     ADV_DEF_3				;
	public float 	ATK_ALLIANCE_BUILDING_VALUE;

	/// <summary>
	/// Unlike ResearchLevelGDS.ParseCost, every cost of zero or more gets an entry; only negative
	/// values are left out. For example, COST_TIME 0 and COST_FOOD -1 give COST_TIME: 0 and no
	/// COST_FOOD key.
	/// </summary>
	public void ParseCost(out Dictionary<CostConstants,int> _cost)
	{
		_cost = new Dictionary<CostConstants, int>();
		if (COST_TIME >= 0)
			_cost[CostConstants.COST_TIME] = COST_TIME;
		if (COST_TIME_HEAL >= 0)
			_cost[CostConstants.COST_TIME_HEAL] = COST_TIME_HEAL;
		if (COST_FOOD >= 0)
			_cost[CostConstants.COST_FOOD] = COST_FOOD;
		if (COST_FOOD_HEAL >= 0)
			_cost[CostConstants.COST_FOOD_HEAL] = COST_FOOD_HEAL;
		if (COST_WOOD >= 0)
			_cost[CostConstants.COST_WOOD] = COST_WOOD;
		if (COST_WOOD_HEAL >= 0)
			_cost[CostConstants.COST_WOOD_HEAL] = COST_WOOD_HEAL;
		if (COST_STONE >= 0)
			_cost[CostConstants.COST_STONE] = COST_STONE;
		if (COST_STONE_HEAL >= 0)
			_cost[CostConstants.COST_STONE_HEAL] = COST_STONE_HEAL;
		if (COST_ORE >= 0)
			_cost[CostConstants.COST_ORE] = COST_ORE;
		if (COST_ORE_HEAL >= 0)
			_cost[CostConstants.COST_ORE_HEAL] = COST_ORE_HEAL;
		// Both item cost keys are always set. Each takes the second value of the first parsed row
		// when its column starts with '[', and 0 otherwise. For example, rows [[7,5],[8,2]] give
		// 5, and any later rows are ignored.
		if (!string.IsNullOrEmpty(COST_TRAINING_STONE) && COST_TRAINING_STONE[0] == '[')
		{
			int[][] cost;
			ParseCostTrainingStone(out cost);
			// Requires the parsed column to have at least one row with at least two values.
			_cost[CostConstants.COST_ITEM] = cost[0][1];
		}
		else
		{
			_cost[CostConstants.COST_ITEM] = 0;
		}
		
		if (!string.IsNullOrEmpty(COST_TRAINING_STONE_HEAL) && COST_TRAINING_STONE_HEAL[0] == '[')
		{
			int[][] cost;
			ParseCostTrainingStoneHeal(out cost);
			_cost[CostConstants.COST_ITEM_HEAL] = cost[0][1];
		}
		else
		{
			_cost[CostConstants.COST_ITEM_HEAL] = 0;
		}
	}
	
	/// <summary>
	/// Unlike ParseCost, this parses any non-empty value, even one not starting with '['. Null or
	/// empty gives null.
	/// </summary>
	public void ParseCostTrainingStone(out int[][] arr)
	{
		if (!string.IsNullOrEmpty(COST_TRAINING_STONE))
		{
			arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(COST_TRAINING_STONE));
		}
		else
		{
			arr = null;
		}
	}
	
	public void ParseCostTrainingStoneHeal(out int[][] arr)
	{
		if (!string.IsNullOrEmpty(COST_TRAINING_STONE_HEAL))
		{
			arr = JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(COST_TRAINING_STONE_HEAL));
		}
		else
		{
			arr = null;
		}
	}
	
	/// <summary>
	/// A building requirement is recorded only when REQ_BUILDING and REQ_BUILDING_LV are both
	/// positive, as buildings[REQ_BUILDING] = level. REQ_SCIENCE and REQUIREMENTS are not read
	/// here, so the result may be an empty RequireVO.
	/// </summary>
	public void ParseRequire(out GKClient.RequireVO _require)
	{
		_require = new GKClient.RequireVO();
		if (REQ_BUILDING > 0 && REQ_BUILDING_LV > 0)
		{
			_require.buildings[REQ_BUILDING] = REQ_BUILDING_LV;
		}
	}
	
	/// <summary>
	/// Only positive XP and power values are added, so a unit with both at zero returns an empty
	/// dictionary.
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
	/// Always adds all three keys, FIRST, SECOND and THIRD. Each maps to the ids parsed from its
	/// column, or to an empty list when that column is empty or not bracketed, so callers can index
	/// any of the three without a lookup check. The ADV_ATK and ADV_DEF fields are not read here.
	/// </summary>
	public void ParseAdvantage(out Dictionary<TroopAdvantageType, List<int>> _advantage)
	{
		_advantage = new Dictionary<TroopAdvantageType, List<int>>();
		List<int> arr;
		if (!string.IsNullOrEmpty(ADVANTAGE_TYPE_1) && ADVANTAGE_TYPE_1[0] == '[') {
       		 // Each advantage column must be a single flat array such as [1,2]; it is parsed
       		 // directly, not through Utils.ParseCSVArray.
       		 arr = new List<int>(JsonUtil.ToObject<int[]>(ADVANTAGE_TYPE_1));
        } else {
            arr = new List<int>();
        }
        _advantage.Add(TroopAdvantageType.FIRST, arr);

        if (!string.IsNullOrEmpty(ADV_SECONDTYPE_2) && ADV_SECONDTYPE_2[0] == '[') {
            arr = new List<int>(JsonUtil.ToObject<int[]>(ADV_SECONDTYPE_2));
        } else {
            arr = new List<int>();
        }
        _advantage.Add(TroopAdvantageType.SECOND, arr);

        if (!string.IsNullOrEmpty(ADV_SECONDTYPE_3) && ADV_SECONDTYPE_3[0] == '[') {
            arr = new List<int>(JsonUtil.ToObject<int[]>(ADV_SECONDTYPE_3));
        } else {
            arr = new List<int>();
        }
        _advantage.Add(TroopAdvantageType.THIRD, arr);
    }
}
