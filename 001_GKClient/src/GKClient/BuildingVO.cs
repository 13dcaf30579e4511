/*
 * Models one building in a city. Seed copies server data in, and the type_id and level setters
 * drop cached configuration rows and the parsed cost, requirement, reward and effect tables, which
 * are rebuilt lazily from GDSManager on the next read. CheckRequirements tests a throwaway copy at
 * the next level against free workers, the maximum level, prerequisite buildings and resource
 * stock. For resource buildings, Produce must run before NeedShowProduce, RearchMaxCapacity and
 * resourcePercent are read, because it snapshots the produced amount and capacity they compare.
 * CollectResource resets that amount.
 */
using UnityEngine;
using System.Collections.Generic;
using GKServer;

namespace GKClient
{
    public class BuildingVO : GKClientVO
    {
        #region constructor

        /// <summary>
        /// The owning city, used to count buildings of the same type, look up prerequisites and
        /// check builder availability.
        /// </summary>
        public CityVO city;

        public int collect_time;

        public int last_collect_count;

        bool haveSet = false;

        /// <summary>
        /// Only the city is set here. Identity, type and level stay at their defaults until Seed or
        /// direct assignment.
        /// </summary>
        public BuildingVO(CityVO city)
        {
            this.city = city;
        }

        /// <summary>
        /// The assignments go through the property setters, so cached configuration is dropped only
        /// when the type or level really changes, and IsLevelChange afterwards tells whether this
        /// seed changed the level.
        /// </summary>
        public void Seed(ApiBuildingVO building, bool fromCollect = false)
        {
            id = building.building_id;
            type_id = building.type_id;
            level = building.level;
            slot = building.slot;
            status = building.status;
            collect_time = building.collect_time;

            if (fromCollect)
            {
                haveSet = true;
            }

            last_collect_count = building.last_collect_count;
        }

        #endregion

        #region basic info

        private int _type_id;
        private int _level;

        private BuildingLevelGDS _levelgds;
        private BuildingGDS _typegds;

        private Dictionary<CostConstants, long> _cost;
        private RequireVO _require;
        private Dictionary<RewardConstatns, int> _reward;
        private Dictionary<PropertyConstants, int> _effects;

        private BuildingState _state;

        public long id
        {
            get;
            set;
        }

        /// <summary>
        /// A real change drops only the cached type row. Level-dependent caches are left as they
        /// are.
        /// </summary>
        public int type_id
        {
            get
            {
                return _type_id;
            }
            set
            {
                if (_type_id != value)
                {
                    _type_id = value;
                    _typegds = null;
                }
            }
        }

        /// <summary>
        /// A different value drops the level row and all four parsed tables and sets IsLevelChange.
        /// Assigning the same value clears the flag, so it describes only the latest assignment:
        /// setting 3 then 4 gives true, and setting 4 again gives false.
        /// </summary>
        public int level
        {
            get
            {
                return _level;
            }
            set
            {
                if (_level != value)
                {
                    _level = value;
                    _levelgds = null;

                    _cost = null;
                    _require = null;
                    _reward = null;
                    _effects = null;

                    IsLevelChange = true;
                }
                else
                {
                    IsLevelChange = false;
                }
            }
        }

        public bool IsLevelChange
        {
            get;
            private set;
        }

		public int clampLevel
		{
			get{
				// levels outside the valid range are clamped to 1-30
				return Mathf.Clamp(_level, 1, 30); 
			}
		}

        public int slot
        {
            get;
            set;
        }

        public int status
        {
            get;
            set;
        }


        /// <summary>
        /// Walls take a texture index that ResourceManager picks from the level, watchtowers use
        /// the "_1" texture, and every other type uses "_ui". For example, type name x gives
        /// "Textures/Building/x/x_ui".
        /// </summary>
        public string picPath
        {
            get
            {
                string _uiPath = string.Empty;
                BuildingConstants buildingType = (BuildingConstants)type_id;
                if (buildingType == BuildingConstants.WATCHTOWER)
                {
                    _uiPath = "Textures/Building/" + type_name + "/"+type_name+"_1";
                }
                else if (buildingType == BuildingConstants.WALLS)
                {
                    _uiPath = "Textures/Building/" + type_name + "/" + type_name + "_ui_" + ResourceManager.Instance.GetCityBuildingTextureIndexByLevel(level);
                }
                else
                {
                     _uiPath = "Textures/Building/" + type_name + "/" + type_name + "_ui";
                }

                return _uiPath;
            }
        }

        /// <summary>
        /// Fetched by the current type_id and level on first use, then reused until the level
        /// setter clears it.
        /// </summary>
        private BuildingLevelGDS levelgds
        {
            get
            {
                if (_levelgds == null)
                {
                    _levelgds = GDSManager.Instance.GetBuildingLevelGDS(type_id, level);
                }
                return _levelgds;
            }
        }

        private BuildingGDS typegds
        {
            get
            {
                if (_typegds == null)
                {
                    _typegds = GDSManager.Instance.GetBuildingGDS(type_id);
                }
                return _typegds;
            }
        }

        /// <summary>
        /// Parsed once from the level row and cached. The same dictionary is returned each time, so
        /// a caller that edits it changes later reads until the level changes.
        /// </summary>
        public Dictionary<CostConstants, long> cost
        {
            get
            {
                if (_cost == null)
                {
                    levelgds.ParseCost(out _cost);
                }
                return _cost;
            }
        }

        public RequireVO require
        {
            get
            {
                if (_require == null)
                {
                    levelgds.ParseRequire(out _require);
                }
                return _require;
            }
        }

        public Dictionary<RewardConstatns, int> reward
        {
            get
            {
                if (_reward == null)
                {
                    levelgds.ParseReward(out _reward);
                }
                return _reward;
            }
        }

        public Dictionary<PropertyConstants, int> effects
        {
            get
            {
                if (_effects == null)
                {
                    levelgds.ParseEffect(out _effects);
                }
                return _effects;
            }
        }

        /// <summary>
        /// The lowercased TYPE is the key stem for texture paths and for the I18n keys
        /// "building.&lt;type&gt;.name", ".desc" and ".tips".
        /// </summary>
        public string type_name
        {
            get
            {
                return typegds.TYPE.ToLower();
            }
        }

        public string Desc
        {
            get
            {
                return SELSAVIO.I18N.I18n.T("building."+type_name+".desc");
            }
        }

        public string Tips
        {
            get
            {
                return SELSAVIO.I18N.I18n.T("building." + type_name + ".tips");
            }
        }

        public string Name
        {
            get
            {
                return SELSAVIO.I18N.I18n.T("building."+type_name+".name");
            }
        }

        /// <summary>
        /// Queries the city on every read for all buildings of this type.
        /// </summary>
        public int count
        {
            get
            {
                return city.FindBuildingsByType(_type_id).Count;
            }
        }

        public int order
        {
            get
            {
                return typegds.ORDER;
            }
        }

        public int maxCount
        {
            get
            {
                return typegds.MAX_AMOUNT;
            }
        }

        public int maxLevel
        {
            get
            {
                return typegds.MAX_LEVEL;
            }
        }

        /// <summary>
        /// A maximum of 0 or less means no limit. With a maximum of 2 and 2 buildings built, this
        /// returns true.
        /// </summary>
        public bool ReachMaxCount
        {
            get
            {
                return maxCount > 0 && (count >= maxCount);
            }
        }

        public int instantCost
        {
            get
            {
                return levelgds.INSTANT_BUILD;
            }
        }

		/// <summary>
		/// A missing time entry reads as 0. Convert.ToInt32 throws OverflowException if the stored
		/// long exceeds the int range.
		/// </summary>
		public int buildTime
		{
			get
			{
				return cost.ContainsKey(CostConstants.COST_TIME) ? System.Convert.ToInt32(cost[CostConstants.COST_TIME]) : 0;
			}
		}

        /// <summary>
        /// This getter and the other resource getters read a missing cost entry as 0.
        /// </summary>
        public long costFood
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_FOOD) ? cost[CostConstants.COST_FOOD] : 0;
            }
        }

        public long costWood
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_WOOD) ? cost[CostConstants.COST_WOOD] : 0;
            }
        }

        public long costStone
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_STONE) ? cost[CostConstants.COST_STONE] : 0;
            }
        }

        public long costOre
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_ORE) ? cost[CostConstants.COST_ORE] : 0;
            }
        }

        /// <summary>
        /// Returns the item id from the level row, not an amount from cost. The cost lookup runs
        /// first and parses the level row through levelgds when cost is not cached yet.
        /// </summary>
        public int needItemID
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_ITEM) ? _levelgds.COST_ITEM : 0;
            }
        }

        public int needItemID2
        {
            get
            {
                return cost.ContainsKey(CostConstants.COST_ITEM_2) ? _levelgds.COST_ITEM_2 : 0;
            }
        }

        public LocationType Location
        {
            get
            {
                return LocationType.City;
            }
        }


        public BuildingState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public bool CanBuild
        {
            get;
            set;
        }

        public string BuildTip
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true only when a builder is free, the building is below its maximum level, every
        /// prerequisite for the next level is met and the stock covers that level's resource costs.
        /// </summary>
        public bool CheckRequirements()
        {
            // IsWorkersBusy returns a non-null value when the building workers are busy, which
            // blocks the upgrade.
            bool noWorkers = city.IsWorkersBusy(WorkerType.BUILDING) != null;

            bool reachMaxLevel = level >= maxLevel;

            bool requirementNotMeet = false;

            bool costNotEnough = false;

            if (!reachMaxLevel)
            {
                // The copy sits at level + 1, so require and cost come from the next level's row
                // while this object's caches stay on its current level.
                BuildingVO _copyBuilding = new BuildingVO(city);
                _copyBuilding.id = id;
                _copyBuilding.slot = slot;
                _copyBuilding.type_id = type_id;
                _copyBuilding.level = level + 1;

                // Each entry is a required building type and minimum level, met when the city has
                // at least one building of that type at or above that level. For example, type T
                // at level 5 is met by any T of level 5 or more.
                foreach (KeyValuePair<int, int> building in _copyBuilding.require.buildings)
                {
                    int type_id = building.Key;
                    int level = building.Value;

                    List<BuildingVO> _sameBuildings = city.FindBuildingsByType(type_id);

                    if (_sameBuildings == null)
                    {
                        requirementNotMeet = true;
                        break;
                    }
                    else
                    {
                        _sameBuildings = _sameBuildings.FindAll((BuildingVO b) =>
                        {
                            return b.level >= level;
                        });
                        if (_sameBuildings == null || _sameBuildings.Count == 0)
                        {
                            requirementNotMeet = true;
                            break;
                        }
                    }
                }

                // Time is not a resource and is skipped. Only food, wood, stone and ore are
                // checked, so item costs leave resEnough true, and a cost of 0 or less always
                // counts as covered.
                foreach (KeyValuePair<CostConstants, long> item in _copyBuilding.cost)
                {
                    if (item.Key == CostConstants.COST_TIME)
                    {
                        continue;
                    }
                    CostConstants costType = item.Key;
                    long costValue = item.Value;

                    bool resEnough = true;
                    switch (costType)
                    {
                        case CostConstants.COST_FOOD:
                            resEnough = (costValue > 0 ? PlayerProxy.Instance.IsEnoughRes(ResourceConstants.FOOD, costValue) : true);
                            break;
                        case CostConstants.COST_WOOD:
                            resEnough = (costValue > 0 ? PlayerProxy.Instance.IsEnoughRes(ResourceConstants.WOOD, costValue) : true);
                            break;
                        case CostConstants.COST_STONE:
                            resEnough = (costValue > 0 ? PlayerProxy.Instance.IsEnoughRes(ResourceConstants.STONE, costValue) : true);
                            break;
                        case CostConstants.COST_ORE:
                            resEnough = (costValue > 0 ? PlayerProxy.Instance.IsEnoughRes(ResourceConstants.ORE, costValue) : true);
                            break;
                    }

                    if (!resEnough)
                    {
                        costNotEnough = true;
                        break;
                    }
                }
            }

            // At the maximum level the prerequisite and cost checks are skipped, and reachMaxLevel
            // alone makes the result false.
            return !(noWorkers || reachMaxLevel || requirementNotMeet || costNotEnough);
        }

        #endregion

        #region collect resource

        public int currentCheckStatus;

        /// <summary>
        /// The amount estimated by the last Produce call.
        /// </summary>
        private float currentProduceNum = 0;

        /// <summary>
        /// The capacity captured by the last Produce call. It stays 0 until Produce has run.
        /// </summary>
        private float totalCapacity = 0;

        /// <summary>
        /// Estimates what has piled up since collect_time at Output per hour. With
        /// last_collect_count 100, Output 3600 and 60 seconds elapsed, the result is 100 + 1 × 60 =
        /// 160. The result is not capped at capacity.
        /// </summary>
        public void Produce()
        {
            // A missing collect time is treated as one second ago, so deltaTime comes out as 1.
            if (collect_time <= 0)
            {
                collect_time = Settings.ServerTime - 1;
            }
            int currenttime = Settings.ServerTime;

            int deltaTime = currenttime - collect_time;

            currentProduceNum = last_collect_count + Output * 1.0f / 3600 * deltaTime;

            totalCapacity = Capacity;
        }

        /// <summary>
        /// The server time at which storage fills. For example, with capacity 1000,
        /// last_collect_count 100 and Output 3600 per hour (one per second), it is collect_time +
        /// 900.
        /// </summary>
        public int CollectTime
        {
            get
            {
                return collect_time + Mathf.CeilToInt((Capacity - last_collect_count) / (Output* 1.0f/3600)); 
            }
        }

        /// <summary>
        /// Hourly production for farms, logging camps, quarries and mines, with the level's base
        /// effect passed to PropertyProxy.GetProperty. Other types give 0. For the resource types,
        /// the level's effects must contain the income key, or the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public float Output
        {
            get
            {
                float output = 0;
                BuildingConstants _type = (BuildingConstants)type_id;
                switch (_type)
                {
                    case BuildingConstants.FARM:
                        output = PropertyProxy.Instance.GetProperty(PropertyConstants.FOOD_INCOME, effects[PropertyConstants.FOOD_INCOME]);
                        break;
                    case BuildingConstants.LOGGINGCAMP:
                        output = PropertyProxy.Instance.GetProperty(PropertyConstants.WOOD_INCOME, effects[PropertyConstants.WOOD_INCOME]);
                        break;
                    case BuildingConstants.QUARRY:
                        output = PropertyProxy.Instance.GetProperty(PropertyConstants.STONE_INCOME, effects[PropertyConstants.STONE_INCOME]);
                        break;
                    case BuildingConstants.MINE:
                        output = PropertyProxy.Instance.GetProperty(PropertyConstants.ORE_INCOME, effects[PropertyConstants.ORE_INCOME]);
                        break;
                }
                return output;
            }
        }

        /// <summary>
        /// Follows the same pattern as Output, using the capacity properties. Non-resource types
        /// give 0.
        /// </summary>
        public float Capacity
        {
            get
            {
                float _capacity = 0;
                BuildingConstants _type = (BuildingConstants)type_id;
                switch (_type)
                {
                    case BuildingConstants.FARM:
                        _capacity = PropertyProxy.Instance.GetProperty(PropertyConstants.FOOD_CAPACITY, effects[PropertyConstants.FOOD_CAPACITY]);
                        break;
                    case BuildingConstants.LOGGINGCAMP:
                        _capacity = PropertyProxy.Instance.GetProperty(PropertyConstants.WOOD_CAPACITY, effects[PropertyConstants.WOOD_CAPACITY]);
                        break;
                    case BuildingConstants.QUARRY:
                        _capacity = PropertyProxy.Instance.GetProperty(PropertyConstants.STONE_CAPACITY, effects[PropertyConstants.STONE_CAPACITY]);
                        break;
                    case BuildingConstants.MINE:
                        _capacity = PropertyProxy.Instance.GetProperty(PropertyConstants.ORE_CAPACITY, effects[PropertyConstants.ORE_CAPACITY]);
                        break;
                }
                return _capacity;
            }
        }

        /// <summary>
        /// Zeroes the estimate and clears the shown flag. collect_time and last_collect_count are
        /// not touched here.
        /// </summary>
        public void CollectResource()
        {
            currentProduceNum = 0;

            haveCollectResource = false;
        }

        private bool haveCollectResource = false;
        /// <summary>
        /// While this flag is set, NeedShowProduce stays false whatever amount has piled up.
        /// </summary>
        public void ShowCollectResource()
        {
            haveCollectResource = true;
        }

        public void HideCollectResource()
        {
            haveCollectResource = false;
        }

        private const int MIN_COLLECT_NUM = 10;

        /// <summary>
        /// Ten percent of the captured capacity, rounded up: 1000 gives 100 and 55 gives 6.
        /// </summary>
        private int minCollectNum()
        {
            return Mathf.CeilToInt(totalCapacity * 0.1f);
        }

        /// <summary>
        /// Requires strictly more than the threshold, so with capacity 1000 an amount of exactly
        /// 100 is not shown.
        /// </summary>
        public bool NeedShowProduce
        {
            get
            {
                if (currentProduceNum > minCollectNum() && !haveCollectResource)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Before any Produce call both values are 0, so this reads true.
        /// </summary>
        public bool RearchMaxCapacity
        {
            get
            {
                return currentProduceNum >= totalCapacity;
            }
        }

        /// <summary>
        /// Not clamped, so it exceeds 1 once production passes capacity. With a captured capacity
        /// of 0, float division gives infinity or NaN.
        /// </summary>
        public float resourcePercent
        {
            get
            {
                return currentProduceNum / totalCapacity;
            }
        }

        public int rewardXp
        {
            get
            {
                return this.levelgds.REWARD_XP;
            }
        }

        public int rewardPower
        {
            get
            {
                return this.levelgds.REWARD_POWER;
            }
        }

        public bool IsInfoStatus;

        /// <summary>
        /// Every type uses the "_1" texture here, unlike picPath.
        /// </summary>
        public string ico
        {
            get
            {
                return "Textures/Building/" + type_name + "/" + type_name + "_1";
            }
        }
        #endregion
    }
}
