/*
 * Keeps one city's client-side state: its buildings, troops, traps and workers, plus values
 * derived from them. AddBuildings puts each building into the master list and, by type, into one
 * of the farm, logging camp, quarry, mine or hospital lists, or records the castle id;
 * RemoveBuilding takes it out of both lists again. Lookups scan the master list in order and
 * return the first match or null. The derived values read singleton proxies (property, buff,
 * player, item, store, city, troop) at call time, so they follow the current global state. Setting
 * states also writes the player's title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GKClient{
	//城池VO
	public class CityVO : GKClientVO{
		public long id;
		public string name;
		public int xCoord;
		public int yCoord;
		public int level;
		public int citySlot= 14;
		public int defence;
		public int update_time;
		public int isLockRune;
		public int isLockEquipSet;
		public Dictionary<string, int> lockSlots;
		public int from_world_id;//玩家目标点所在世界id
		public int to_world_id;//玩家当前所在世界的id

		/// <summary>
		/// Backing list for states; it stays null until the setter runs, which is why
		/// is_finish_new_user_protect checks for null.
		/// </summary>
		private List<int> _states;

		public long CastleID { get; set; }
	
		/// <summary>
		/// Master list of every building. The typed lists below hold the same references, so a farm
		/// sits both here and in farms.
		/// </summary>
		private List<BuildingVO> buildings = new List<BuildingVO>();
		public List<BuildingVO> Buildings { get { return buildings; } }

		private List<BuildingVO> specialBuidings = new List<BuildingVO>();
		public List<BuildingVO> SpecialBuildings { get { return specialBuidings; } }
		public List<TroopVO> troops = new List<TroopVO>();
		public List<TroopVO> traps = new List<TroopVO>();		

		private List<BuildingVO> farms = new List<BuildingVO>();
		private List<BuildingVO> woods = new List<BuildingVO>();
		private List<BuildingVO> stones = new List<BuildingVO>();
		private List<BuildingVO> ores = new List<BuildingVO>();
		private List<BuildingVO> hospitals = new List<BuildingVO>();

		public List<BuildingVO> Farms { get { return farms; } }
		public List<BuildingVO> Woods { get { return woods; } }
		public List<BuildingVO> Stones { get { return stones; } }
		public List<BuildingVO> Ores { get { return ores; } }
		public List<BuildingVO> Hospitals { get { return hospitals; } }

		public List<Worker> workers = new List<Worker>();

		public List<int> filteredStates;

		/// <summary>
		/// The setter iterates the new list at once, so it must not be null. Any id from 6 to 22
		/// gives title id - 6, and a later match replaces an earlier one: states [3, 9, 15] gives
		/// title 9 (15 - 6). With no id in range the title is -1.
		/// </summary>
		public List<int> states {
			get { return _states; }
			set {
				_states = value;
				int newTitle = -1;//-1 表示没有title
				foreach (int stateId in _states) {
					if (stateId >= 6 && stateId <= 22) {
						newTitle = stateId - 6;
					}
				}
				// A side effect outside this object: assigning states changes the global player's
				// title.
				PlayerProxy.Instance.playerVO.title = newTitle;
			}
		}
		public bool isRepairWall;

		/// <summary>
		/// Nothing checks for duplicates, so adding the same building twice lists it twice in
		/// buildings and in its typed list.
		/// </summary>
		public void AddBuildings(BuildingVO cityBuild){
			buildings.Add (cityBuild);
			switch ((BuildingConstants)cityBuild.type_id) {
			case BuildingConstants.FARM:
				farms.Add (cityBuild);
				break;
			case BuildingConstants.LOGGINGCAMP:
				woods.Add (cityBuild);
				break;
			case BuildingConstants.QUARRY:
				stones.Add (cityBuild);
				break;
			case BuildingConstants.MINE:
				ores.Add (cityBuild);
				break;
			case BuildingConstants.HOSPITAL:
				hospitals.Add (cityBuild);
				break;
			// The castle goes into no typed list; if more than one castle is added, CastleID keeps
			// the last one's id.
			case BuildingConstants.CASTLE:
				CastleID = cityBuild.id;
				break;
			}
		}

		/// <summary>
		/// Entries are matched with Equals. Contains followed by Remove drops only the first
		/// occurrence. Types other than the five resource and hospital types are removed from the
		/// master list only.
		/// </summary>
		public void RemoveBuilding(BuildingVO cityBuild){
			switch ((BuildingConstants)cityBuild.type_id) {
			case BuildingConstants.FARM:
				if(farms.Contains(cityBuild)){
					farms.Remove(cityBuild);
				}
				break;
			case BuildingConstants.LOGGINGCAMP:
				if(woods.Contains(cityBuild)){
					woods.Remove(cityBuild);
				}
				break;
			case BuildingConstants.QUARRY:
				if(stones.Contains(cityBuild)){
					stones.Remove(cityBuild);
				}
				break;
			case BuildingConstants.MINE:
				if(ores.Contains(cityBuild)){
					ores.Remove(cityBuild);
				}
				break;
			case BuildingConstants.HOSPITAL:
				if(hospitals.Contains(cityBuild)){
					hospitals.Remove(cityBuild);
				}
				break;
			}
			if (buildings.Contains (cityBuild)) {
				buildings.Remove (cityBuild);
			}
		}

		public void AddTroops(TroopVO troop){
			troops.Add (troop);
		}

		public void AddTraps(TroopVO trap){
			traps.Add (trap);
		}
	
		public void AddWorker(Worker worker){
			workers.Add (worker);
		}

		/// <summary>
		/// Returns null when no worker has this id.
		/// </summary>
		public Worker FindWorker(long workId){
			return workers.Find (delegate(Worker w) {
				return w.id == workId;
			});
		}

		public BuildingVO FindBuildingById(long building_id){
			return buildings.Find (delegate(BuildingVO build) {
				return build.id == building_id;
			});
		}
	    /// <summary>
	    /// Despite the name, this returns only whether any building of the type exists.
	    /// </summary>
	    public bool FindBuildingByType(int typeId){	    	
			return buildings.FindIndex(delegate(BuildingVO  build) {
				return build.type_id == typeId;
			})>=0;
		}

		public List<BuildingVO> FindBuildingsByType(int typeId){
			return buildings.FindAll(delegate(BuildingVO  build) {
				return build.type_id == typeId;
			});
		}

		public BuildingVO FindBuildingBySlot(int slotId){
			return buildings.Find(delegate(BuildingVO building) {
				return building.slot == slotId;
			});
		}

		/// <summary>
		/// First building of the type in insertion order, or null when there is none.
		/// </summary>
		public BuildingVO FindBuildingVOByType(int typeId)
		{
			List<BuildingVO> list = this.FindBuildingsByType(typeId);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		/// <summary>
		/// The comparison is strict, so with levels [3, 5, 5] the first level-5 building wins.
		/// Buildings with level 0 or below never pass it, so the result is null if every match has
		/// level 0.
		/// </summary>
		public BuildingVO FindHighLevelBuildingByType(int typeId) {
			List<BuildingVO> list = this.FindBuildingsByType(typeId);
			if (list != null && list.Count > 0) {
				int maxLevel = 0;
				BuildingVO building = null;
				foreach (BuildingVO var in list) {
					if (var.level > maxLevel) {
						building = var;
						maxLevel = var.level;
					}

				}
				return building;
			} else {
				return null;
			}
		}

		/// <summary>
		/// This and the following Find and get methods all return the first building of one fixed
		/// type, or null.
		/// </summary>
		public BuildingVO FindHospitalBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.HOSPITAL);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO FindDrillGroundsBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.DRILLGROUNDS);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO FindCollegeBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.COLLEGE);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO getWallsBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.WALLS);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO getCastleBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType ((int)BuildingConstants.CASTLE);
			if (list != null && list.Count > 0) {
				return list [0];
			} else {
				return null;
			}
		}

		public BuildingVO FindHallofwarBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.HALLOFWAR);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO FindEmbassyBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.EMBASSY);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO FindBarracksBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.BARRACKS);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO FindRangeBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.RANGE);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO FindStablesBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.STABLES);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO FindChariotBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.CHARIOT);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}

		public BuildingVO FindBlackSmithBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.BLACKSMITH);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}



		public BuildingVO FindMiracleBuilding() {
			List<BuildingVO> list = this.FindBuildingsByType((int)BuildingConstants.MIRACLE);
			if (list != null && list.Count > 0) {
				return list[0];
			} else {
				return null;
			}
		}
		/// <summary>
		/// First worker that matches both the type and the status, or null.
		/// </summary>
		public Worker FindWorkerByType(WorkerType type, WorkerStatus status){
			return workers.Find (delegate(Worker w) {
				return w.type == type && w.status == status;
			});
		}
		/// <summary>
		/// Only the first drill grounds in the list counts. With no drill grounds, or no march
		/// capacity effect on it, the base passed to GetProperty is 0.
		/// </summary>
		public int MaxMarchCapacity{
			get{
				BuildingVO building = buildings.Find(delegate(BuildingVO b) {
					return b.type_id == (int)BuildingConstants.DRILLGROUNDS;
				});
				// Reads the effect of the first drill grounds and passes it through the
				// player's property modifiers.
				int add = (building != null && building.effects.ContainsKey(PropertyConstants.MARCH_CAPACITY)) ? building.effects[PropertyConstants.MARCH_CAPACITY] : 0;
				return (int)PropertyProxy.Instance.GetProperty(PropertyConstants.MARCH_CAPACITY,add);
			}
		}

		public bool HaveMarchCapacityBuff{
			get{
				// True while any player buff with subType 301 still has an endTime later than the
				// server time.
				return BuffProxy.Instance.getAllPlayerBuffs().Find(delegate(BuffVO b) {
					return b.endTime - Settings.ServerTime > 0 && b.subType == 301;
				}) != null;
			}
		}
		//查看和某种类型的worker是否有忙碌状态的
		public Worker IsWorkersBusy(WorkerType workerType){
			// For building workers only the first two are looked at. If both are busy, the one
			// with less Lefttime is returned: 120 against 30 returns the second, and a tie returns
			// the first. If only one of the two is busy, the result is null. A single busy worker
			// is returned on its own.
			if (workerType == WorkerType.BUILDING) {
				List<Worker> buildingWorkers = workers.FindAll(delegate(Worker w) {
					return w.type == workerType;
				});
				if (buildingWorkers.Count > 1) {
					if (buildingWorkers [0].isBusy && buildingWorkers [1].isBusy) {
						return buildingWorkers [0].Lefttime > buildingWorkers [1].Lefttime ? buildingWorkers [1] : buildingWorkers [0];
					}
				} else if (buildingWorkers.Count == 1) {
					if (buildingWorkers [0].isBusy) return buildingWorkers [0];
				}
			} else {
				// Only the first BUSY worker of the type is checked; if its Lefttime is not above
				// 0, null is returned even when a later busy worker has time left.
				Worker w = this.FindWorkerByType (workerType, WorkerStatus.BUSY);
				if (w != null && w.Lefttime > 0) {
					return w;
				}
			}
			return null;
		}

		//查询自愿付费加速的工人
		public Worker FindPayBuildingWorker(){
			return workers.Find(delegate(Worker w) {
				return w.type == WorkerType.BUILDING && w.isPayBuildingWorker;
			});
		}

		public int Workers{
			get{return workers.Count;}
		}

		public void ForWorkers(Action<Worker> action){
			workers.ForEach (action);
		}

		/// <summary>
		/// Matches on type_id, not on an instance id, and returns the first such troop.
		/// </summary>
		public TroopVO FindTroopById(int typeid){
			return troops.Find (delegate(TroopVO t) {
				return t.type_id == typeid;
			});
		}

		public TroopVO FindTrapById(int typeid){
			return traps.Find (delegate(TroopVO t) {
				return t.type_id == typeid;
			});
		}

		public void RemoveWorker(Worker worker){
			workers.Remove (worker);
		}

		public void RemoveWorkers(Predicate<Worker> action){
			workers.RemoveAll (action);
		}
		//玩家拥有的并且数量大于0的士兵列表
		public List<TroopVO> FindPlayerTroops(){
			// FindAll builds a new list, so the sort below leaves troops in its stored order.
			List<TroopVO> list = troops.FindAll (delegate(TroopVO t) {
				return t.count > 0;
			});
			TroopProxy.Instance.SortTroopList(list);
			return list;
		}

		public List<TroopVO> FIndPalyerTraps(){
			List<TroopVO> list = traps.FindAll (delegate(TroopVO t) {
				return t.count > 0;
			});
			// Sorts by Level, highest first. List.Sort is not stable, so traps of equal level may
			// come out in any order.
			list.Sort (delegate(TroopVO t1, TroopVO t2) {
				if(t1.Level>t2.Level){
					return -1;
				}else if(t1.Level<t2.Level){
					return 1;
				}
				return 0;
			});
			return list;
		}

		public List<long> CheckFoods(){
			return CheckResources (farms);
		}

		public List<long> CheckWoods(){
			return CheckResources (woods);
		}

		public List<long> CheckStores(){
			return CheckResources (stones);
		}

		public List<long> CheckOres(){
			return CheckResources (ores);
		}

		/// <summary>
		/// Calls Produce on every building before NeedShowProduce is read, so merely checking
		/// changes each building's state. Returns the ids of the buildings whose flag is set.
		/// </summary>
		private List<long> CheckResources(List<BuildingVO> builds){
			List<long> list = new List<long> ();
			foreach (BuildingVO var in builds) {
				var.Produce();
				if(var.NeedShowProduce){
					list.Add(var.id);
				}
			}
			return list;
		}

		/// <summary>
		/// Sum of rewardPower over every building in the master list.
		/// </summary>
		public int buildingPower(){
			int power = 0;
			foreach(BuildingVO building in Buildings){
				power += building.rewardPower;
			}
			return power;
		}

		/// <summary>
		/// Counts troops in the city and also troops carried by busy outside workers from
		/// CityProxy.
		/// </summary>
		public int troopPower(){
			int power = 0;
			foreach(TroopVO troop in troops){
				power += (troop.Power * troop.count);
			}
			List<Worker> outsideWorkers = CityProxy.Instance.GetOutsideWorkers();
			foreach(Worker w in outsideWorkers){
				if(w.isBusy && w.marchWorker != null && w.marchWorker.troops != null){
					foreach(KeyValuePair<string,int> kv in w.marchWorker.troops){
						// A fresh TroopVO with only type_id set is used to read the per-unit
						// Power. Each key must be numeric text, because Convert.ToInt32 throws
						// FormatException otherwise.
						TroopVO troop = new TroopVO();
						troop.type_id = Convert.ToInt32(kv.Key);
						power += (troop.Power * kv.Value);
					}
				}
			}
			return power;
		}

		public int trapPower(){
			int power = 0;
			foreach(TroopVO troop in traps){
				power += (troop.Power * troop.count);
			}
			return power;
		}

		/// <summary>
		/// Each hospital's volume effect goes through GetProperty separately and the results are
		/// added up; hospitals without that effect add nothing.
		/// </summary>
		public int woundedCapacity(){
			int capcity = 0;
			foreach(BuildingVO building in hospitals){
				if(building.effects.ContainsKey(PropertyConstants.HOSPITAL_VOLUME))
				{
					capcity += (int)PropertyProxy.Instance.GetProperty(PropertyConstants.HOSPITAL_VOLUME, building.effects[PropertyConstants.HOSPITAL_VOLUME]);
				}
			}
			return capcity;
		}

		//建造下一级需要的资源
		public int instantBuildingCostGold(BuildingVO nextBuilding){
			// A building above its max level costs 0. Each resource shortfall is clamped at 0 and
			// converted to gold: costFood 5000 with 3000 food on hand converts 2000.
			if(nextBuilding.level <= nextBuilding.maxLevel){
				float needFood = Mathf.Max((float)(nextBuilding.costFood - PlayerProxy.Instance.Food),0);
				float needGoldFood = Utils.res2Gold("Food", Convert.ToInt64(needFood));

				float needWood = Mathf.Max((float)(nextBuilding.costWood - PlayerProxy.Instance.Wood),0);
				float needGoldWood = Utils.res2Gold("Wood", Convert.ToInt64(needWood));

				float needStone = Mathf.Max((float)(nextBuilding.costStone - PlayerProxy.Instance.Stone),0);
				float needGoldStone = Utils.res2Gold("Stone", Convert.ToInt64(needStone));

				float needOre = Mathf.Max((float)(nextBuilding.costOre - PlayerProxy.Instance.Ore),0);
				float needGoldOre = Utils.res2Gold("Ore", Convert.ToInt64(needOre));
				// Build time is first adjusted by the building speed property, then priced and
				// discounted.
				float timeFloat = PropertyProxy.Instance.GetProperty (PropertyConstants.BUILDING_SPEED, nextBuilding.buildTime);
				float needGoldTime = Utils.getDiscountGold(Utils.res2Gold ("Time", Convert.ToInt32(timeFloat)));

				float costItemGold = 0;
				// Missing items are priced at the store price times the number still needed:
				// needing 3 while owning 1 costs two store prices.
				if(nextBuilding.needItemID > 0)
				{
					long needItems = nextBuilding.cost[CostConstants.COST_ITEM];
					int ownItems = ItemProxy.Instance.getPlayerItemCount(nextBuilding.needItemID);
					if(needItems > 0 && ownItems < needItems)
					{
						costItemGold = StoreProxy.Instance.getStorePrice(nextBuilding.needItemID) * (needItems - ownItems);
					}
				}
				
				float costItem2Gold = 0;
				if(nextBuilding.needItemID2 > 0 )
				{
					long needItems = nextBuilding.cost[CostConstants.COST_ITEM_2];
					int ownItems = ItemProxy.Instance.getPlayerItemCount(nextBuilding.needItemID2);
					if(needItems > 0 && ownItems < needItems)
					{
						costItem2Gold = StoreProxy.Instance.getStorePrice(nextBuilding.needItemID2) * (needItems - ownItems);
					}
				}
				// All gold parts are summed as floats and floored once at the end.
				return Utils.floorToInt(needGoldFood+needGoldWood+needGoldStone+needGoldOre + needGoldTime + costItemGold + costItem2Gold);
			}
			return 0;
		}

		public int getRepairWallLeftTime(){
			// Clamped so that a repair that has already finished reports 0, not a negative time.
			return Mathf.Max(0,getRepairEndTime() - Settings.ServerTime);
		}

		public int getRepairEndTime()
		{
			// The end time is update_time plus the configured wall repair time.
			return update_time + GameConfigGDS.wall_repair_time;
		}

		public bool is_finish_new_user_protect
		{
			get
			{
				// State id 24 marks the finished protection; a null or empty state list gives
				// false.
				if (_states != null && _states.Count > 0) {
					for (int i = 0; i < _states.Count; i++) {
						if (_states[i] == 24) {
							return true;
						}
					}
				}
				
				return false;
			}
		}
	}
}
