/*
 * Keeps the client's list of wounded troops held in the hospital, with each type's hold and cure
 * counts, as a proxy that other code finds by name through the facade. SeedInitHospital asks the
 * game server for the hospital state. Its callback merges the reply into the list, fills a small
 * pool of reusable entries, then passes the list to the city's hospital workers. Later updates
 * change entries in place, matched by troop type id. Helpers work out how many troops the given
 * resources can heal and build troop records for a finish toaster.
 */
using System.Collections.Generic;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.Net;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

public class HospitalProxy : Proxy
{
	public new const string NAME 					= "HospitalProxy";
	/// <summary>
	/// Upper bound on pooled entries; cacheHospitalTroop still pushes this many on every call,
	/// whatever the pool already holds.
	/// </summary>
	public const int CACHE_MAX					= 10;

	public HospitalProxy()
		:base(NAME)
	{
	}
	
	public override void OnRegister()
	{
	}
	
	public override void OnRemove()
	{
	}
	
	/// <summary>
	/// The as cast yields null when no proxy is registered under NAME.
	/// </summary>
	public static HospitalProxy Instance
	{
		get
		{
			return Facade.Instance.RetrieveProxy(NAME) as HospitalProxy;
		}
	}
	
	#region var hospital troops
	private List<HospitalTroopVO> _hospitalTroops;
	/// <summary>
	/// Created on first access, so callers never get null.
	/// </summary>
	public List<HospitalTroopVO> hospitalTroops
	{
		get
		{
			if(_hospitalTroops == null)
			{
				_hospitalTroops = new List<HospitalTroopVO>();
			}
			return _hospitalTroops;
		}
	}
	#endregion

	#region var cache HospitalTroopVO
	private Stack<HospitalTroopVO> _caches;
	public Stack<HospitalTroopVO> caches
	{
		get
		{
			if(_caches == null)
			{
				_caches = new Stack<HospitalTroopVO>();
			}
			return _caches;
		}
	}
	#endregion

	#region hospital troop
	public void SeedInitHospital()
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		// The callback runs SeedHospital first so the list is filled before the hospital workers
		// are set up from it.
		GKNet.Instance.Send<ReceiveHospitalTroopVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.HOSPITAL_INIT, properties, delegate(ReceiveHospitalTroopVO obj) {
			SeedHospital(obj.hold_troops, obj.cure_troops);
			cacheHospitalTroop();
			CityProxy.Instance.initHospitalWorkers(hospitalTroops);
		});
	}
	
	/// <summary>
	/// Keys are troop type ids as strings, and Convert.ToInt32 throws on a non-numeric key. Holds
	/// are applied before cures, so a type added in this call also gets its cure count, while cure
	/// entries for types not in the list are ignored. For example, hold {"3":0} removes type 3 and
	/// returns its entry to the pool.
	/// </summary>
	public void SeedHospital(Dictionary<string, int> hold_troops, Dictionary<string, int> cure_troops)
	{
		bool changed = false;
		if(hold_troops != null)
		{
			foreach(KeyValuePair<string, int> troop in hold_troops)
			{
				int type_id = System.Convert.ToInt32(troop.Key);
				int count = troop.Value;
				if(count > 0)
				{
					HospitalTroopVO vo = hospitalTroops.Find((HospitalTroopVO t) => { return t.type_id == type_id; });
					if(vo == null)
					{
						vo = new HospitalTroopVO();
						vo.troopVO  = CityProxy.Instance.City.FindTroopById(type_id);
						vo.hold_count = count;
						hospitalTroops.Add(vo);
						changed = true;
					}
					else
					{
						vo.hold_count = count;
					}
				}
				else
				{
					HospitalTroopVO vo = hospitalTroops.Find((HospitalTroopVO t) => { return t.type_id == type_id; });
					if(vo != null)
					{
						GCHospitalTroopVO(vo);
						hospitalTroops.Remove(vo);
						changed = true;
					}
				}
			}
		}
		if(cure_troops != null)
		{
			foreach(KeyValuePair<string, int> troop in cure_troops)
			{
				int type_id = System.Convert.ToInt32(troop.Key);
				int count = troop.Value;
				HospitalTroopVO vo = hospitalTroops.Find((HospitalTroopVO t) => { return t.type_id == type_id; });
				if(vo != null)
				{
					vo.cure_count = count;
				}
			}
		}
		// Sorting is skipped when only counts changed, since the order is unaffected.
		if(changed)
		{
			sortHospitalTroops();
		}
		// Both notifications go out on every call, even when nothing changed.
		SendNotification(new DefaultNotication("updateTroops"));
		SendNotification(new DefaultNotication("updateHospitalTroops"));
	}
	
	/// <summary>
	/// A null or empty map clears every cure count to 0. Otherwise only the listed types are
	/// updated, and there is no re-sort or notification.
	/// </summary>
	public void CollectHospital(Dictionary<string, int> cure_troops)
	{
		if(cure_troops == null || cure_troops.Count == 0)
		{
			foreach(HospitalTroopVO vo in hospitalTroops)
			{
				vo.cure_count = 0;
			}
			return;
		}
		foreach(KeyValuePair<string, int> troop in cure_troops)
		{
			int type_id = System.Convert.ToInt32(troop.Key);
			int count = troop.Value;
			HospitalTroopVO vo = hospitalTroops.Find((HospitalTroopVO t) => { return t.type_id == type_id; });
			if(vo != null)
			{
				vo.cure_count = count;
			}
		}
	}
	
	public void sortHospitalTroops()
	{
		TroopProxy.Instance.SortTroopList<HospitalTroopVO>(hospitalTroops);
	}

	public int getWoundedTroops()
	{
		int woundCount = 0;
		// An empty list gives 0.
		foreach(HospitalTroopVO vo in hospitalTroops) {
			woundCount += vo.hold_count;
		}
		return woundCount;
	}
	
	#endregion

	#region cache hospital troop vo
	private void cacheHospitalTroop()
	{
		for(int i = 0; i < CACHE_MAX; i++)
		{
			caches.Push(new HospitalTroopVO());
		}
	}
	
	/// <summary>
	/// Pooling stops once the pool is full, but the list is cleared in all cases, so entries beyond
	/// the limit are simply dropped.
	/// </summary>
	public void GCHospitalTroopVO(List<HospitalTroopVO> vos)
	{
		foreach(HospitalTroopVO vo in vos)
		{
			if(caches.Count < CACHE_MAX)
			{
				vo.reset();
				caches.Push(vo);
			}
			else
			{
				break;
			}
		}
		vos.Clear();
	}
	
	public void GCHospitalTroopVO(HospitalTroopVO vo)
	{
		if(caches.Count < CACHE_MAX)
		{
			vo.reset();
			caches.Push(vo);
		}
	}
	
	public HospitalTroopVO getCacheHospitalTroopVO()
	{
		HospitalTroopVO vo = null;
		// Falls back to a new entry when the pool is empty, so the result is never null.
		if(caches.Count > 0)
		{
			vo = caches.Pop();
		}
		
		if(vo == null)
		{
			vo = new HospitalTroopVO();
		}
		
		return vo;
	}
	#endregion
	
	#region 根据医院治疗消耗计算出能治疗伤兵的数量
	/// <summary>
	/// Each resource allows stock divided by the unit cost, with integer division, and the smallest
	/// of these wins. A zero cost imposes no limit. For example, food 1000 at 30 gives 33 and wood
	/// 500 at 20 gives 25, so the result is 25. If every cost is zero, 999999999 is returned.
	/// </summary>
	public long canHealTroopCount(long food, long wood, long stone, long ore, long item, HospitalTroopVO vo)
	{
		int food_need 	= vo.cost_food_heal;
		int wood_need 	= vo.cost_wood_heal;
		int stone_need 	= vo.cost_stone_heal;
		int ore_need 	= vo.cost_ore_heal;
		int item_need 	= vo.cost_training_stone_heal;
		long rst 	= 999999999;
		
		rst			= food_need == 0 	? 	rst : food / food_need;
		rst			= System.Math.Min(rst, wood_need == 0 	? 	rst : wood / wood_need);
		rst			= System.Math.Min(rst, stone_need == 0 	? 	rst : stone / stone_need);
		rst			= System.Math.Min(rst, ore_need == 0 	? 	rst : ore / ore_need);
		rst			= System.Math.Min(rst, item_need == 0 	? 	rst : item / item_need);
		
		return rst;
	}
	#endregion
	
	#region hide ui
	public void hideHospitalUI()
	{
		GKFrameManager.Instance.Hide("hospitallistview_dialog");
	}
	#endregion
	
	#region show toaster
	public List<TroopVO> getHealingTroops()
	{
		List<TroopVO> list = new List<TroopVO>();
		foreach(HospitalTroopVO vo in Instance.hospitalTroops)
		{
			TroopVO tmpVO 	= new TroopVO();
			tmpVO.city 		= CityProxy.Instance.City;
			tmpVO.type_id 	= System.Convert.ToInt32(vo.troopVO.type_id);
			tmpVO.count 	= vo.hold_count;
			tmpVO.status	= -999;
			list.Add(tmpVO);
		}
		
		Worker w 			= CityProxy.Instance.getHospitalWorker();
		if(w != null)
		{
			// The worker's troops are added only when the worker is not busy.
			if(!w.isBusy && w.hospitalWorker != null && w.hospitalWorker.troops != null)
			{
				foreach(KeyValuePair<string,int> k in w.hospitalWorker.troops)
				{
					TroopVO tmpVO 	= new TroopVO();
					tmpVO.city 		= CityProxy.Instance.City;
					tmpVO.type_id 	= System.Convert.ToInt32(k.Key);
					tmpVO.count 	= k.Value;
					tmpVO.status	= -999; 
					list.Add(tmpVO);
				}
			}
		}
		
		return list;
	}
	
	public void showHospitalFinishToaster(int troopCount)
	{
		// Zero or negative counts show nothing.
		if(troopCount <= 0) return;
		Dictionary<string, object> properties = new Dictionary<string, object >();
		properties["count"] = troopCount;
		ToasterProxy.Instance.ShowToaster(I18n.T("toaster.hospital.heal_finished", properties), "ico_hospital_arabic");
	}
	#endregion
}
