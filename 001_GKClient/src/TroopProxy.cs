/*
 * Builds troop views and toasters from city data. A building type is mapped to a troop category,
 * and the city's troops of that category are merged with the troops now out on marches. Marching
 * troops are read from the busy outside workers that CityProxy returns. It also sends train and
 * dismiss toasters through ToasterProxy, and sorts troop lists by level and then by type.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKServer;
using GKClient;


using SELSAVIO.I18N;

public class TroopProxy : Proxy
{
	public new const string NAME = "TroopProxy";
	/// <summary>
	/// Maps building type ids to troop categories; an id not listed makes the indexer throw
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<int,TroopTypeConstants> troopMap = new Dictionary<int,TroopTypeConstants>
	{
		{5,TroopTypeConstants.BARRACKS},{7,TroopTypeConstants.RANGE},{6,TroopTypeConstants.STABLES},{8,TroopTypeConstants.CHARIOT},{2,TroopTypeConstants.TRAP}
	};

	public TroopProxy() : base(NAME)
	{
		
	}
	
	public override void OnRegister()
	{
	}
	
	public override void OnRemove()
	{	
	}

	public static TroopProxy Instance
	{
		get
		{
			return Facade.Instance.RetrieveProxy(NAME) as TroopProxy;
		}
	}

	/// <summary>
	/// Returns a new TroopVO with only type_id set, used here to read the troop's name.
	/// </summary>
	public TroopVO GetTroopVOById(int troopType)
	{
		TroopVO vo = new TroopVO();
		vo.type_id = troopType;
		return vo;
	}
	
	public void ShowTrainFinishToaster(TroopWorker trainworker)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["playername"] = PlayerProxy.Instance.Name;
		dict["num"] = trainworker.t_count;
		dict["troopname"] = Instance.GetTroopVOById(trainworker.t_type).name;
		ToasterProxy.Instance.ShowToaster("toaster.troop.finished".T(dict));
	}

	public void ShowDismissToaster(int t_type, int t_count)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["playername"] = PlayerProxy.Instance.Name;
		dict["num"] = t_count;
		dict["troopname"] = Instance.GetTroopVOById(t_type).name;
		ToasterProxy.Instance.ShowToaster("toaster.troop.dismiss".T(dict));
	}

	public TroopTypeConstants GetTroopTypeByBuildingType(int type_id)
	{
		return troopMap[type_id];
	}

	public List<TroopVO> FindTroopListByBuildingType(int type_id)
	{
		TroopTypeConstants troopType = troopMap[type_id];
		// These are the city's own TroopVO objects, so totalCount is written back onto the shared
		// city list.
		List<TroopVO> result = CityProxy.Instance.City.troops.FindAll(t=>t.TroopType == troopType);
		List<TroopVO> ousideTroop = GetOutSideTroops().FindAll(t=>t.TroopType == troopType);
		foreach(TroopVO item in result)
		{
			// totalCount is reset to the home count first, so repeated calls do not add marching
			// troops twice.
			item.totalCount = item.count;
		}
		foreach(TroopVO troop in ousideTroop)
		{
			int index = result.FindIndex(t=>t.type_id == troop.type_id);
			if(index >= 0)
			{
				// Added to totalCount, so several marches with the same type_id add up.
				result[index].totalCount += troop.count;
			}
			else
			{
				// A type found only on marches is added as its own entry.
				result.Add(troop);
			}
		}
		return result;
	}

	public List<TroopVO> GetOutSideTroops()
	{
		List<TroopVO> results = new List<TroopVO>();
		List<Worker> ousideWorkers = CityProxy.Instance.GetOutsideWorkers();
		foreach(Worker w in ousideWorkers)
		{
			// Only busy workers that carry a march troop map count; each map entry gives one
			// TroopVO, and entries are not merged across workers.
			if(w.isBusy && (w.marchWorker != null && w.marchWorker.troops != null))
			{
				foreach(KeyValuePair<string,int> item in w.marchWorker.troops)
				{	
					TroopVO to = new TroopVO();
					to.city = CityProxy.Instance.City;
					// Troop map keys are type ids stored as strings.
					to.type_id = System.Convert.ToInt32(item.Key);
					to.count = item.Value;
					results.Add(to);
				}
			}
		}
		return results;
	}

	public void SortTroopList<T>(List<T> troopList) where T:TroopVO
	{
		troopList.Sort(delegate(T t1, T t2) {
			return SortRules(t1,t2);
		});
	}

	public int SortRules(TroopVO t1, TroopVO t2)
	{
		// Higher Level sorts first; within a level, types go ascending by their converted rank.
		if(t1.Level>t2.Level)
			return -1;
		else if(t1.Level<t2.Level)
			return 1;
		else
		{
			int n1 = ConvertTroopTypeForSort(t1.Type);
			int n2 = ConvertTroopTypeForSort(t2.Type);
			if(n1 > n2)
			{
				return 1;   
			}
			else if(n1 < n2)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}

	private int ConvertTroopTypeForSort(int type)
	{
		// Swaps ranks 2 and 3, so at equal level types 1, 2, 3, 4 sort as 1, 3, 2, 4.
		if(type == 2)
			return 3;
		else if(type == 3)
			return 2;
		else
			return type;
	}
}
