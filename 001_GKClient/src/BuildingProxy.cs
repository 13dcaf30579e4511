/*
 * Answers building questions from game data and the current city: the effects a building type
 * gives at a level, whether the player can pay a building's costs, the next troop a building
 * unlocks, and the summed value of one property over all buildings of a type. It keeps no state
 * and reads through GDSManager, PlayerProxy, CityProxy and PropertyProxy.
 */
using System.Collections.Generic;
using System.Linq;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using GKView;
using UnityEngine;

public class BuildingProxy : SELSAVIO.MVC.Proxy
{
	public const string NAME = "BuildingProxy";
	public BuildingProxy() : base(NAME, null)
	{
	}

	public override void OnRegister()
	{
	}
	
	public override void OnRemove()
	{
		
	}
	
	public static BuildingProxy Instance{
		get{
			return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as BuildingProxy;
		}
	}
	
	public Dictionary<PropertyConstants, int> GetEffectsByBuildingTypeAndLevel(int type_id, int level)
	{
		Dictionary<PropertyConstants, int>result;
		var game_data = GDSManager.Instance.GetBuildingLevelGDS(type_id, level);
		// ParseEffect fills result through its out parameter, so no dictionary is built here.
		game_data.ParseEffect(out result);
		return  result;
	}
	
	/// <summary>
	/// 是否有足够资源升级建筑
	/// </summary>
	/// <returns>0 if every resource is enough, otherwise the code of the first missing resource.</returns>
	/// <param name="obj">Building.</param>
	public int IsEnoughResource(BuildingVO obj)
	{
		// Codes are 100 wood, 101 food, 102 stone, 103 ore; cost key 0 and any other key are
		// skipped, and checks stop at the first shortage in the cost dictionary's order, so enough
		// wood but short stone returns 102.
		var result = 0;
		
		foreach(var pair in obj.cost)
		{
			var key = pair.Key;
			var value = pair.Value;
			
			if(key==0)
			{
				continue;
			}
			
			switch(key)
			{
				case CostConstants.COST_WOOD:
					if(!PlayerProxy.Instance.IsEnoughRes(ResourceConstants.WOOD, value))
					{
						result = 100;
					}
					break;
				case CostConstants.COST_FOOD:
					if(!PlayerProxy.Instance.IsEnoughRes(ResourceConstants.FOOD, value))
					{
						result = 101;
					}
					break;
				case CostConstants.COST_STONE:
					if(!PlayerProxy.Instance.IsEnoughRes(ResourceConstants.STONE, value))
					{
						result = 102;
					}
					break;
				case CostConstants.COST_ORE:
					if(!PlayerProxy.Instance.IsEnoughRes(ResourceConstants.ORE, value))
					{
						result = 103;
					}
					break;
			}
			
			if(result>0)
			{
				break;
			}
		}
		
		return result;
	}
	
	public UnitsGDS GetUnLockTroops(BuildingVO buildVO)
	{
		var units = GDSManager.Instance.unitsGDS.FindAll(u=>u.REQ_BUILDING==buildVO.type_id);
		var currentLevel = buildVO.level;
		// Picks the first unit in GDS order whose required level is above the current one, so the
		// result depends on list order; null when none is left.
		var result = (from u in units
				where u.REQ_BUILDING_LV > currentLevel
			select u).FirstOrDefault();
		return result;
	}
	
	public float GetBuildingsEffects(int type_id, PropertyConstants property)
	{
		float result = 0.0f;
		var buildings = CityProxy.Instance.City.FindBuildingsByType(type_id);
		foreach(var building in buildings)
		{
			// Only the first matching effect of each building is counted, then values are summed
			// across buildings: two buildings giving 5 and 8 return 13.
			foreach(var effect in  building.effects)
			{
				var tmpprop = PropertyProxy.Instance.GetProperyEnum((int)effect.Key);
				if(tmpprop==property)
				{
					result += effect.Value;
					break;
				}
			}
		}
		
		return result;
	}
}
