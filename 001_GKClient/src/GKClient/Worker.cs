/*
 * Tracks one timed job slot, such as construction, research, training, healing, crafting, marching
 * or a quest. Seed copies a server job record into the fields and keeps the duration that progress
 * is measured against. It also turns the job's content dictionary into the typed object for its
 * type, through a JSON round trip. The timing getters compare Settings.ServerTime with start_time
 * and end_time to give progress, time left and finish state. Idle clears the slot. The small
 * classes after Worker are the content shapes that Parse fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GKServer;
using UnityEngine;

namespace GKClient
{
    public class Worker : GKClientVO
    {
        public WorkerType type;
        public int sub_type;
        public int playerId;
        public long allianceId;
        public long id;
        public int forHelp;
        public int maxHelpCount;
        public int helpCount;
        public int start_time;
        public int end_time;
        /// <summary>
        /// The duration Progress and percent measure against. Seed sets it from the first job it
        /// sees, and it stays until Idle or a finished job resets it to 0.
        /// </summary>
        public int resDuration;
        public int life_time;
        //jw_channel 0为免费加速 >0付费加速
        public int jw_channel;

        public BuildingWorker buildingWorker;
        public ResearchWorker researchWorker;
        public AllianceResearchWorker allianceResearchWorker;
        public TroopWorker troopWorker;
        public MarchWorker marchWorker;
        public HospitalWorker hospitalWorker;
        public EquipWorker equipWorker;
        public HealTroops healTroops;
        public ApiAllianceTaskVO timeTaskWorker;


        #region 状态相关属性

        private WorkerStatus _previousStatus;
        public WorkerStatus previousStatus
        {
            get { return _previousStatus; }
        }

        private WorkerStatus _currentStatus;
        /// <summary>
        /// 工人状态只能通过该属性设置
        /// </summary>
        public WorkerStatus status
        {
            get
            {
                return _currentStatus;
            }
            set
            {
                // Every assignment moves the old value into previousStatus, even when the new
                // value is the same. Setting BUSY twice leaves both values BUSY.
                _previousStatus = _currentStatus;
                _currentStatus = value;
            }
        }

        public bool isBusy
        {
            get { return status == WorkerStatus.BUSY; }
        }
        #endregion

        //用来UI里好做check
        private string _uid;
        /// <summary>
        /// Built at the end of Seed from id, type name and sub_type. For example, id 42 with
        /// BUILDING and sub_type 2 gives "42_BUILDING_2". It is null before the first Seed.
        /// </summary>
        public string uid
        {
            get
            {
                return _uid;
            }
        }

        /// <summary>
        /// Icon names by worker type. There is no entry for types such as ALLIANCE_RESEARCH or the
        /// quest types.
        /// </summary>
        private Dictionary<WorkerType, string> picLib = new Dictionary<WorkerType, string>()
        {
            {WorkerType.BUILDING,"ico_building"},
            {WorkerType.BARRACKS,"ico_bu_training"},
            {WorkerType.RANGE,"ico_gong_training"},
            {WorkerType.STABLES,"ico_qi_training"},
            {WorkerType.CHAIOT,"ico_che_training"},
            {WorkerType.TRAP,"ico_trap_training"},
            {WorkerType.RESEARCH,"ico_researching"},
            {WorkerType.HOSPITAL,"ico_healing"},
            {WorkerType.EQUIPMENT,"ico_crafting"},
            {WorkerType.MARCH,string.Empty},
        };

        public string workerico
        {
            get
            {
                // Building jobs with sub_type 2 use ico_upgrading. Every other case reads picLib,
                // and a type missing from it makes the indexer throw KeyNotFoundException.
                if (type == WorkerType.BUILDING)
                {
                    if (sub_type == 2)
                        return "ico_upgrading";
                    else
                        return picLib[type];
                }
                else if (type == WorkerType.MARCH)
                {
                    return picLib[type];
                }
                else
                {
                    return picLib[type];
                }
            }
        }

        public Worker()
        {

        }

        public void Seed(ApiJobVO job)
        {
            type = (WorkerType)job.type;
            sub_type = job.sub_type;
            playerId = job.player_id;
            allianceId = job.alliance_id;
            id = job.id;
            start_time = job.start_time;
            end_time = job.end_time;
            forHelp = job.for_help;
            helpCount = job.help_count;
            maxHelpCount = job.max_help_count;
            // Status is set before the IsFinish check below, because that check reads it along
            // with end_time.
            status = (WorkerStatus)job.status;
            jw_channel = job.jw_channel;
            life_time = job.life_time;
            // Only a zero resDuration is recomputed, so a later Seed of a running job keeps the
            // length from the first one. For example, start 100 and end 400 give 300.
            if (resDuration == 0)
            {
                resDuration = end_time - start_time;
            }
            // A finished job drops resDuration to 0, so the next job recomputes it.
            if (IsFinish)
            {
                resDuration = 0;
            }
            // Missing or empty content clears the typed objects instead of parsing.
            if (job.content != null && job.content.Count > 0)
            {
                Parse(job.content);
            }
            else
            {
                ClearContent();
            }
            _uid = id + "_" + type + "_" + sub_type;
        }

        /// <summary>
        /// Sets the building, research, alliance research, troop and march objects to null. The
        /// hospital troops and heal lists are emptied in place, and equipWorker and timeTaskWorker
        /// keep their values.
        /// </summary>
        private void ClearContent()
        {
            buildingWorker = null;
            researchWorker = null;
            allianceResearchWorker = null;
            troopWorker = null;
            marchWorker = null;
            if (hospitalWorker != null)
            {
                hospitalWorker.troops.Clear();
            }
            if (healTroops != null)
            {
                healTroops.troop_list.Clear();
            }
        }

        private void Parse(Dictionary<string, object> content)
        {
            switch (type)
            {
                case WorkerType.BUILDING:
                    buildingWorker = GetContent<BuildingWorker>(content);
                    // If no city building sits in the job's slot, one built from the job content
                    // is added, at the level before the upgrade.
                    var buildVO = CityProxy.Instance.City.Buildings.Find(b => b.slot == buildingWorker.slot);
                    if (buildVO == null)
                    {
                        CityProxy.Instance.City.AddBuildings(buildingWorker.Building);
                    }
                    break;
                case WorkerType.RESEARCH:
                    researchWorker = GetContent<ResearchWorker>(content);
                    break;
                case WorkerType.ALLIANCE_RESEARCH:
                    allianceResearchWorker = GetContent<AllianceResearchWorker>(content);
                    break;
                case WorkerType.MARCH:
                    if (content != null)
                    {
                        marchWorker = GetContent<MarchWorker>(content);
                    }
                    break;
                case WorkerType.BARRACKS:
                case WorkerType.RANGE:
                case WorkerType.STABLES:
                case WorkerType.CHAIOT:
                case WorkerType.TRAP:
                    if (content != null)
                    {
                        troopWorker = GetContent<TroopWorker>(content);
                    }
                    break;
                case WorkerType.HOSPITAL:
                    if (content != null)
                    {
                        hospitalWorker = GetContent<HospitalWorker>(content);
                        // When the hospital content has no troops map, an empty map is created and
                        // the same content is parsed again as HealTroops.
                        if (hospitalWorker.troops == null)
                        {
                            hospitalWorker.troops = new Dictionary<string, int>();
                            healTroops = GetContent<HealTroops>(content);
                        }
                    }

                    break;
                // The three quest job types share one content shape.
                case WorkerType.ALLIANCE_QUEST:
                case WorkerType.PERSONAL_QUEST:
                case WorkerType.VIP_QUEST:
                    if (content != null)
                    {
                        timeTaskWorker = GetContent<ApiAllianceTaskVO>(content);
                    }
                    break;
                case WorkerType.EQUIPMENT:
                    if (content != null)
                    {
                        equipWorker = GetContent<EquipWorker>(content);
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// 陷阱建设者 没有数据只能这样判断
        /// </summary>
        public bool isTrapWorker
        {
            get
            {
                return type == WorkerType.TRAP;
            }
        }

        public bool isTroopWorker
        {
            get
            {
                return type == WorkerType.BARRACKS || type == WorkerType.CHAIOT || type == WorkerType.RANGE || type == WorkerType.STABLES;
            }
        }

        public T GetContent<T>(Dictionary<string, object> content)
        {
            // Converts by serializing the dictionary to JSON and reading it back as T, so the keys
            // in content must match T's field names.
            return JsonUtil.ToObject<T>(JsonUtil.ToJson(content));
        }
        public float Progress
        {
            get
            {
                if (IsFinish) return 100f;
                // Percent of resDuration that has passed, counted back from end_time. With
                // resDuration 300, end 1000 and now 850: (850 + 300 - 1000) * 100 / 300 = 50.
                return (Settings.ServerTime + resDuration - end_time) * 100f / resDuration;
            }
        }



        /// <summary>
        /// 征服世界行军部队等待时长
        /// </summary>
        public int RallyLefttime
        {
            get
            {
                // Remaining rally time, clamped between 0 and rally_duration. It requires
                // marchWorker to be set.
                return Mathf.Max(0, Mathf.Min(marchWorker.rally_duration, marchWorker.rally_end_time - Settings.ServerTime));
            }
        }

        public int Lefttime
        {
            get
            {
                // Clamped between 0 and duration: with end 1000 and now 1100, the result is 0.
                return Mathf.Max(0, Mathf.Min(duration, end_time - Settings.ServerTime));
            }
        }
        /// <summary>
        /// 进度百分比
        /// </summary>
        public float percent
        {
            get
            {
                // Same ratio as Progress but on a 0 to 1 scale. It returns 1 when resDuration is 0
                // rather than divide by it.
                if (IsFinish || resDuration == 0) return 1f;
                return (float)(Settings.ServerTime + resDuration - end_time) / (float)resDuration;
            }
        }

        /// <summary>
        /// Requires both a passed end_time and an IDLE status, so a BUSY job past its end does not
        /// count as finished.
        /// </summary>
        public bool IsFinish
        {
            get
            {
                //在endtime之后获得完成 是为了发放建筑物升级完成广播 以免切图顺序错乱
                return Settings.ServerTime > end_time && status == WorkerStatus.IDLE;
            }
        }

        public bool ReachEndTime
        {
            get
            {
                // Requiring end_time above 0 keeps an idled slot, whose times are 0, from counting
                // as reached.
                return end_time > 0 && Settings.ServerTime > end_time;
            }
        }

        public bool IsIdle
        {
            get
            {
                return status == WorkerStatus.IDLE;
            }
        }

        public int duration
        {
            get
            {
                return end_time - start_time;
            }
        }

        public void Idle()
        {
            // Zeroes the times and resDuration so the next Seed recomputes the duration. Status
            // goes through the setter, so previousStatus keeps the prior state. The hospital,
            // equip, march and quest objects are left as they were.
            start_time = end_time = 0;
            buildingWorker = null;
            researchWorker = null;
            allianceResearchWorker = null;
            troopWorker = null;
            status = WorkerStatus.IDLE;
            resDuration = 0;
        }

        public bool isPayBuildingWorker
        {
            // A building worker counts as paid when jw_channel is above 0.
            get { return jw_channel > 0 && type == WorkerType.BUILDING; }
        }
    }

    public class BuildingWorker
    {
        public long b_id;
        public int b_type;
        public int to_level;
        public int slot;

        public BuildingWorker()
        {

        }

        private BuildingVO _build;
        public BuildingVO Building
        {
            get
            {
                // Created once on first read as a BuildingVO at to_level - 1, the level before the
                // upgrade, with its collection values zeroed. For example, to_level 5 gives a
                // level 4 building.
                if (_build == null)
                {
                    _build = new BuildingVO(CityProxy.Instance.City);
                    _build.Seed(new ApiBuildingVO()
                    {
                        building_id = b_id,
                        type_id = b_type,
                        level = to_level - 1,
                        slot = slot,
                        last_collect_count = 0,
                        collect_time = 0,
                        status = 0
                    }, false);
                }
                return _build;
            }
        }
    }

    /// <summary>
    /// Filled by GetContent from job content, so its field names must match the JSON keys. The same
    /// holds for the other content classes below.
    /// </summary>
    public class ResearchWorker
    {
        public int t_id;
        public int to_level;

        public ResearchWorker()
        {

        }
    }

    public class AllianceResearchWorker
    {
        public int r_id;
        public int to_level;

        public AllianceResearchWorker()
        {

        }
    }

    public class EquipWorker
    {
        public int equip_type;
        public List<CraftMaterial> material_list;

        public EquipWorker()
        {

        }
    }

    public  class TroopWorker
    {
        public int t_type;
        public int t_count;

        public TroopWorker()
        {
            
        }
    }
}
