/*
 * Describes one troop type for a player: the unit table row found by type_id, counts held in
 * public fields, and derived display values. Stats, costs, requirements, rewards and counter data
 * are read from that row, and the parsed dictionaries are built on first access and then kept.
 * Training capacity and load combine building effects with property buffs from the proxies. The
 * star getters rank this unit's attack, defense or HP on a 1 to 10 scale against every unit of the
 * same TYPE. buildMap links unit TYPE values to the building that trains them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;

namespace GKClient
{
    public class TroopVO : GKClientVO
    {
        public int player_id;
        public int type_id;

        public CityVO city;
        private UnitsGDS _unitGDS;

        /// <summary>
        /// Maps unitGDS.TYPE through buildMap and takes the first city building of that kind. This
        /// needs city to be set, the TYPE to be a key in buildMap, and at least one such building.
        /// </summary>
        public BuildingVO building { get { return city.FindBuildingsByType((int)buildMap[unitGDS.TYPE])[0]; } }

        public TroopTypeConstants TroopType
        {
            get { return (TroopTypeConstants)unitGDS.TYPE; }
        }


        public UnitsGDS unitGDS
        {
            get
            {
                if (_unitGDS == null)
                {
                    // Found on first read and then cached. Changing type_id later refreshes
                    // neither this row nor the parsed caches built from it.
                    _unitGDS = GDSManager.Instance.unitsGDS.Find(u => u.ID == type_id);
                }
                return _unitGDS;
            }
        }

        public TroopVO()
        {
            
        }

        #region GDS

        public int MaxTrainNum
        {
            get
            {
                // Base capacity comes from the building effects for TRAINING_VOLUME.
                var base_percent = BuildingProxy.Instance.GetBuildingsEffects(20, PropertyConstants.TRAINING_VOLUME);
                float extend_percent = 0;
                var extendType = PropertyConstants.NONE;
                switch (TroopType)
                { 
                    case TroopTypeConstants.BARRACKS:
                        extendType = PropertyConstants.INFANTRY_TRAINING_VOLUME;
                        break;
                    case TroopTypeConstants.RANGE:
                        extendType = PropertyConstants.ARCHER_TRAINING_VOLUME;
                        break;
                    case TroopTypeConstants.STABLES:
                        extendType = PropertyConstants.CAVALRY_TRAINING_VOLUME;
                        break;
                    case TroopTypeConstants.CHARIOT:
                        extendType = PropertyConstants.VEHICLE_TRAINING_VOLUME;
                        break;
                }
                // Infantry, archer, cavalry and vehicle types use their own volume buff. Any other
                // type falls back to the general TRAINING_VOLUME buff. In every case the buff is
                // applied to the base value.
                if (extendType != PropertyConstants.NONE)
                {
                    extend_percent += (float)PropertyProxy.Instance.GetBuff(extendType, base_percent);
                }
                else
                {
                    extend_percent += (float)PropertyProxy.Instance.GetBuff(PropertyConstants.TRAINING_VOLUME, base_percent);
                }
                // Base plus buff, truncated toward zero: a base of 10.0 with a buff of 2.5 gives
                // 12.
                return (int)(base_percent + extend_percent);
            }
        }

        public int TrainTime
        {
            get
            {
                return 0;
            }
        }

        public float Attack
        {
            get
            {
                return unitGDS.ATTACK;
            }
        }

        public float Speed
        {
            get
            {
                return unitGDS.SPEED;
            }
        }

        public float Defsense
        {
            get
            {
                return unitGDS.DEFENSE;
            }
        }

        public float Load
        {
            get
            {
                return unitGDS.LOAD;
            }
        }

        public int HP
        {
            get
            {
                return unitGDS.HP;
            }
        }

        public float Upkeep
        {
            get
            {
                return unitGDS.UPKEEP;
            }
        }

        public int Range
        {
            get
            {
                return unitGDS.RANGE;
            }
        }

        public int Power
        {
            get
            {
                return unitGDS.REWARD_POWER;
            }
        }

        public bool CanTrain { get; set; }

        public string TrainTip { get; set; }

        public int instantTrain
        {
            get
            {
                return unitGDS.INSTANT_TRAIN;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can override these. Here both come from the unit row.
        /// </summary>
        public virtual int Level
        {
            get { return unitGDS.LEVEL; }
        }
        public virtual int Type
        {
            get { return unitGDS.TYPE; }
        }

        public int count;
        public int totalCount;
        public int recommendMarchCount;
        public int settingCount;

        public int status;

        Dictionary<CostConstants, int> _cost;
        public Dictionary<CostConstants, int> cost
        {
            get
            {
                if (_cost == null)
                {
                    // Parsed once from the unit row and kept for the life of this object. require,
                    // reward and advantage follow the same pattern.
                    unitGDS.ParseCost(out _cost);
                }
                return _cost;
            }
        }

        RequireVO _require;
        public RequireVO require
        {
            get
            {
                if (_require == null)
                {
                    unitGDS.ParseRequire(out _require);
                }
                return _require;
            }
        }

        Dictionary<RewardConstatns, int> _reward;
        public Dictionary<RewardConstatns, int> reward
        {
            get
            {
                if (_reward == null)
                {
                    unitGDS.ParseReward(out _reward);
                }
                return _reward;
            }
        }
        
        /// <summary>
        /// 克制关系
        /// </summary>
        public Dictionary<TroopAdvantageType, List<int>> _advantage;
        public Dictionary<TroopAdvantageType, List<int>> advantage
        {
            get
            {
                if (_advantage == null)
                {
                    unitGDS.ParseAdvantage(out _advantage);
                }
                return _advantage;
            }
        }
        #endregion

        #region BFC
        /// <summary>
        /// Static and shared by all instances. The keys are unit TYPE values and building looks up
        /// with them, so a TYPE missing here cannot resolve a building.
        /// </summary>
        public static Dictionary<int, BuildingConstants> buildMap = new Dictionary<int, BuildingConstants>()
        {
            {1, BuildingConstants.BARRACKS},
            {3, BuildingConstants.STABLES},
            {2, BuildingConstants.RANGE},
            {4, BuildingConstants.CHARIOT},
            {10, BuildingConstants.WALLS}
        };
        #endregion
        public string name
        {
            // Not cached: the key troops.<type_id>.name is built and translated on every read.
            get { return SELSAVIO.I18N.I18n.T("troops." + type_id + ".name"); }
        }

        public string desc
        {
            get { return SELSAVIO.I18N.I18n.T("troops." + type_id + ".desc"); }
        }

        public string getTroopIcoPath()
        {
            return ResourceManager.getTroopIcoPath(type_id);
        }

        public string getTroopAvatarPath()
        {
            return ResourceManager.getTroopAvatarPath(type_id);
        }

        public float getTroopLoad()
        {
            // Applies the TROOP_LOAD property to the base load from the unit row.
            return PropertyProxy.Instance.GetProperty(PropertyConstants.TROOP_LOAD, Load);
        }

        /// <summary>
        /// 根据攻击力在同类部队中计算星级
        /// </summary>
        public int getAttackStars()
        {
            // Scans every unit row of the same TYPE, this one included, so minValue and maxValue
            // always bound curValue.
            List<UnitsGDS> unitGds = GDSManager.Instance.unitsGDS.FindAll(u => u.TYPE == unitGDS.TYPE);
            float minValue = float.MaxValue;
            float maxValue = float.MinValue;
            float curValue = unitGDS.ATTACK;
            foreach (UnitsGDS u in unitGds)
            {
                if (u.ATTACK <= minValue) minValue = u.ATTACK;
                if (u.ATTACK >= maxValue) maxValue = u.ATTACK;
            }
            // Splits the min to max range into 9 steps and returns 1 to 10. With min 10, max 100
            // and a current value of 55, (45/10) rounds up to 5, giving 6 stars. If every unit of
            // the type has the same value, the current value is the minimum and gets 1 star.
            if (maxValue <= minValue) return 1;
            return Mathf.CeilToInt((curValue - minValue) / ((maxValue - minValue) / 9)) + 1;
        }

        /// <summary>
        /// 根据防御力在同类部队中计算星级
        /// </summary>
        public int getDefenseStars()
        {
            List<UnitsGDS> unitGds = GDSManager.Instance.unitsGDS.FindAll(u => u.TYPE == unitGDS.TYPE);
            float minValue = float.MaxValue;
            float maxValue = float.MinValue;
            float curValue = unitGDS.DEFENSE;
            foreach (UnitsGDS u in unitGds)
            {
                if (u.DEFENSE <= minValue) minValue = u.DEFENSE;
                if (u.DEFENSE >= maxValue) maxValue = u.DEFENSE;
            }
            // Same scale as the attack stars, applied to DEFENSE.
            if (maxValue <= minValue) return 1;
            return Mathf.CeilToInt((curValue - minValue) / ((maxValue - minValue) / 9)) + 1;
        }

        /// <summary>
        /// 根据生命值在同类部队中计算星级
        /// </summary>
        public int getHPStars()
        {
            List<UnitsGDS> unitGds = GDSManager.Instance.unitsGDS.FindAll(u => u.TYPE == unitGDS.TYPE);
            float minValue = float.MaxValue;
            float maxValue = float.MinValue;
            float curValue = unitGDS.HP;
            foreach (UnitsGDS u in unitGds)
            {
                if (u.HP <= minValue) minValue = u.HP;
                if (u.HP >= maxValue) maxValue = u.HP;
            }
            // With HP from 100 to 1000, a unit at 1000 gives 900 / 100 = 9, plus 1, so 10 stars,
            // the top of the scale.
            if (maxValue <= minValue) return 1;
            return Mathf.CeilToInt((curValue - minValue) / ((maxValue - minValue) / 9)) + 1;
        }
    }

}
