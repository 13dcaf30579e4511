/*
 * Summarises the city's helper work slots by category and sends the player somewhere an idle
 * category can be used. GetHelperWorkers walks every category from BUILDING to TRAP, skips those
 * IsFilterHelper hides, and pairs a busy count, taken from the city's busy helper-type workers,
 * with a total slot count and a lock flag before sorting usable entries first. GetAvaliableCount
 * and GetFreeHelperWorkers reuse the same counts, and Goto picks a building or scene per category.
 * Everything is read live from CityProxy and other proxies on each call.
 */
using SELSAVIO;
using GKClient;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;
using System;
using GKServer;
using System.Linq;
using GKView;
using BestHTTP;

public class HelperProxy : SELSAVIO.MVC.Proxy
{
    public new const string NAME = "HelperProxy";
    public HelperProxy() : base(NAME) { }

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

    public static HelperProxy Instance
    {
        get { return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as HelperProxy; }
    }

    /// <summary>
    /// Minimum player level for the helper, read from game config with 3 as the fallback when the
    /// key is absent; Convert.ToInt32 throws on a stored value it cannot convert.
    /// </summary>
    public static int GetOpenLevel()
    {
        if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.OPEN_HELPER_LEVEL))
        {
            return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.OPEN_HELPER_LEVEL]);
        }
        return 3;
    }

    /// <summary>
    /// Same config pattern for the adviser time, falling back to 120.
    /// </summary>
    public static int GetAdviserTime()
    {
        if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.ADVISER_TIME))
        {
            return System.Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.ADVISER_TIME]);
        }
        return 120;
    }

    public List<HelperVO> GetHelperWorkers()
    {
        // Only busy workers of the ten helper-related types are kept; every busy count below is
        // taken from this list.
        List<Worker> busyWorkers = CityProxy.Instance.City.workers.FindAll(worker =>
        {
            return IsMatchHelperType(worker.type) && worker.isBusy;
        });

        List<HelperVO> list = new List<HelperVO>();
        // Each integer from BUILDING through TRAP inclusive is cast to a category, so entries
        // start in the enum's numeric order within that range.
        for (int i = (int)HelperConstants.BUILDING; i < (int)HelperConstants.TRAP + 1; i++)
        {
            if (IsFilterHelper(i))
            {
                continue;
            }
            // isLimit is not assigned here; the sort and GetFreeHelperWorkers read whatever
            // HelperVO derives for it.
            list.Add(new HelperVO()
            {
                type = i,
                busyCount = GetWorkerBusyCount((HelperConstants)i, busyWorkers),
                totalCount = GetWorkerCount((HelperConstants)i),
                isLock = IsLock(i),
            });
        }
        // Entries neither limited nor locked come first, then locked ones, then limited ones, each
        // group ordered by type. For types 1 free, 2 limited, 3 locked and 4 free the result is 1,
        // 4, 3, 2.
        list.Sort((x, y) =>
        {
            if ((x.isLimit && y.isLimit) || (x.isLock && y.isLock))
            {
                return x.type - y.type;
            }
            if (x.isLimit && y.isLock)
            {
                return 1;
            }
            if (x.isLock && y.isLimit)
            {
                return -1;
            }
            if (x.isLimit || x.isLock)
            {
                return 1;
            }
            if (y.isLimit || y.isLock)
            {
                return -1;
            }
            return x.type - y.type;
        });
        return list;
    }

    /// <summary>
    /// Sums total minus busy over the same categories GetHelperWorkers lists; BUILDING with 2
    /// workers and 1 busy plus RESEARCH with 1 slot and none busy gives 2. Locked and limited
    /// categories are not skipped, so a category whose busy count exceeds its total lowers the sum.
    /// </summary>
    public int GetAvaliableCount()
    {
        List<Worker> busyWorkers = CityProxy.Instance.City.workers.FindAll(worker =>
        {
            return IsMatchHelperType(worker.type) && worker.isBusy;
        });
        int avacount = 0;
        for (int i = (int)HelperConstants.BUILDING; i < (int)HelperConstants.TRAP + 1; i++)
        {
            if (IsFilterHelper(i))
            {
                continue;
            }
            avacount += GetWorkerCount((HelperConstants)i) - GetWorkerBusyCount((HelperConstants)i, busyWorkers);
        }
        return avacount;
    }

    /// <summary>
    /// Keeps the sorted order of GetHelperWorkers, dropping locked and limited entries.
    /// </summary>
    public List<HelperVO> GetFreeHelperWorkers()
    {
        List<HelperVO> workers = GetHelperWorkers();
        return workers.FindAll(worker =>
        {
            return !worker.isLock && !worker.isLimit;
        });
    }

    /// <summary>
    /// Categories with no case, such as NONE, do nothing.
    /// </summary>
    public void Goto(int helptype)
    {
        switch ((HelperConstants)helptype)
        {
            case HelperConstants.BUILDING:
                {
                    TaskVO taskvo = TaskProxy.Instance.getPlayerRecommendedTask(false);
                    // A recommended task with mission_type 1 is followed through the task's own
                    // navigation; any other type picks a building directly.
                    if (taskvo.TaskGDS.mission_type == 1)
                    {
                        TaskProxy.Instance.taskGoto(taskvo);
                    }
                    else
                    {
                        //try find not built first
                        List<BuildingVO> allAvaliableBuilding = CityProxy.Instance.City.Buildings.FindAll(f => f.CheckRequirements());
                        // Candidates are buildings whose requirements pass and that no worker is
                        // currently in; the one with the smallest buildTime is chosen, so a
                        // building taking 60 beats one taking 300.
                        List<BuildingVO> buildingNotBuilt = allAvaliableBuilding.FindAll(f => null == CityProxy.Instance.HaveWorkerInBuilding(f));
                        if (null != buildingNotBuilt && buildingNotBuilt.Count != 0)
                        {
                            buildingNotBuilt.Sort((x, y) =>
                            {
                                return x.buildTime - y.buildTime;
                            });
                            BuildingVO building = buildingNotBuilt[0];
                            TaskProxy.Instance.taskGotoBuilding(building.slot);
                        }
                        else
                        {
                            //last try to max building
                            List<BuildingVO> buildingNotPlazaMax = CityProxy.Instance.City.Buildings.FindAll(f => f.type_id != (int)BuildingConstants.PLAZA);
                            List<BuildingVO> buildingRes = new List<BuildingVO>(buildingNotPlazaMax);
                            // Fallback when every candidate is occupied: all non-plaza buildings
                            // sorted by level, lowest first, so among levels 3, 1 and 5 the
                            // level-1 building is opened. The toaster shows only when no such
                            // building exists.
                            buildingRes.Sort((x, y) =>
                            {
                                return x.level - y.level;
                            });
                            if (0 != buildingRes.Count)
                            {
                                TaskProxy.Instance.taskGotoBuilding(buildingRes[0].slot);
                            }
                            else
                            {
                                ToasterProxy.Instance.ShowToaster(I18n.T("toaster.helper.building.disable"), "common_tanhao");
                            }
                        }
                    }
                }
                break;
            case HelperConstants.TRAIN:
                {
                    List<BuildingVO> highLevelTrainBuildings = CityProxy.Instance.City.Buildings.FindAll(f => f.type_id == (int)BuildingConstants.BARRACKS || f.type_id == (int)BuildingConstants.RANGE || f.type_id == (int)BuildingConstants.STABLES || f.type_id == (int)BuildingConstants.CHARIOT);
                    List<Worker> workers = CityProxy.Instance.City.workers.FindAll(f => f.type == WorkerType.BARRACKS || f.type == WorkerType.RANGE || f.type == WorkerType.STABLES || f.type == WorkerType.CHAIOT || f.type == WorkerType.BUILDING);
                    Worker buildworker = workers.Find(f => f.type == WorkerType.BUILDING);
                    // A training building qualifies only when no busy worker of its training type
                    // exists and the first BUILDING worker is not upgrading a building of the same
                    // type. Matching is by type, so one busy barracks worker excludes every
                    // barracks. Nothing happens when no building qualifies.
                    List<BuildingVO> notOpenTrainBuildings = highLevelTrainBuildings.FindAll(arg =>
                    {
                        Worker worker = workers.Find(f => f.type == GetWorkerType((BuildingConstants)arg.type_id) && f.isBusy);
                        if (null == worker)
                        {
                            if (null != buildworker && null != buildworker.buildingWorker && buildworker.buildingWorker.b_type == arg.type_id)
                            {
                                return false;
                            }
                            return true;
                        }
                        return false;
                    });
                    if (null != notOpenTrainBuildings && notOpenTrainBuildings.Count != 0)
                    {
                        // The integer overload excludes the upper bound, so the index runs from 0
                        // to Count minus 1.
                        int random = UnityEngine.Random.Range(0, notOpenTrainBuildings.Count);
                        BuildingVO building = notOpenTrainBuildings[random];
                        TaskProxy.Instance.taskGotoBuilding(building.slot);
                    }
                }
                break;
            case HelperConstants.RESEARCH:
                {
                    // Research, equipment, hospital and trap help each go straight to the single
                    // building that serves them.
                    BuildingVO building = CityProxy.Instance.City.FindCollegeBuilding();
                    TaskProxy.Instance.taskGotoBuilding(building.slot);
                }
                break;
            case HelperConstants.EQUIPMENT:
                {
                    BuildingVO building = CityProxy.Instance.City.FindBlackSmithBuilding();
                    TaskProxy.Instance.taskGotoBuilding(building.slot);
                }
                break;   
             case HelperConstants.HOSPITAL:
                {
                    BuildingVO building = CityProxy.Instance.City.FindHospitalBuilding();
                    TaskProxy.Instance.taskGotoBuilding(building.slot);
                }
                break;
            case HelperConstants.TRAP:
                {
                    BuildingVO building = CityProxy.Instance.City.getWallsBuilding();
                    TaskProxy.Instance.taskGotoBuilding(building.slot);
                }
                break;
            case HelperConstants.MARCH:
                // March help switches to the map scene instead of opening a building.
                SendNotification(new SwitchSceneNotication(SceneState.MAP));
                break;
        }
    }

    /// <summary>
    /// TRAP is hidden once traps reach capacity, for example 500 of 500, or while RESEARCHID_4101
    /// is missing from city defence research; HOSPITAL is shown only while hospitalTroops is
    /// non-empty; every other category stays. Capacity is truncated to int before the comparison.
    /// </summary>
    private bool IsFilterHelper(int type)
    {
        if (type == (int)HelperConstants.TRAP)
        {
            int trapCapacity = (int)CityProxy.Instance.getTotalTrapCapacity();
            int totalTrap = CityProxy.Instance.getTotalCityTrap();
            if (totalTrap >= trapCapacity || !ResearchProxy.Instance.getCityDefResearchs().ContainsKey(ResearchGDSConstants.RESEARCHID_4101))
            {
                return true;
            }
        }
        else if (type == (int)HelperConstants.HOSPITAL)
        {
            if (HospitalProxy.Instance.hospitalTroops.Count > 0)
            {
                return false;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// TRAIN locks when the city has none of the four training building types, EQUIPMENT locks
    /// without a DEPOT and RESEARCH without a COLLEGE; other categories never lock.
    /// </summary>
    private bool IsLock(int type)
    {
        if (type == (int)HelperConstants.TRAIN)
        {
            if (GetTrainTypeBuilding() == 0)
            {
                return true;
            }
        }
        else if (type == (int)HelperConstants.EQUIPMENT)
        {
            return !CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.DEPOT);
        }
        else if (type == (int)HelperConstants.RESEARCH)
        {
            return !CityProxy.Instance.City.FindBuildingByType((int)BuildingConstants.COLLEGE);
        }

        return false;
    }

    /// <summary>
    /// Folds the four training worker types into TRAIN; worker types without a category give NONE.
    /// </summary>
    private HelperConstants GetHelpType(WorkerType type)
    {
        switch (type)
        {
            case WorkerType.BUILDING: return HelperConstants.BUILDING;
            case WorkerType.RESEARCH: return HelperConstants.RESEARCH;
            case WorkerType.BARRACKS: case WorkerType.RANGE: case WorkerType.STABLES: case WorkerType.CHAIOT: return HelperConstants.TRAIN;
            case WorkerType.TRAP: return HelperConstants.TRAP;
            case WorkerType.MARCH: return HelperConstants.MARCH;
            case WorkerType.EQUIPMENT: return HelperConstants.EQUIPMENT;
            case WorkerType.HOSPITAL: return HelperConstants.HOSPITAL;
        }

        return HelperConstants.NONE;
    }

    /// <summary>
    /// Maps each training building type to its worker type; any other building type yields
    /// BUILDING.
    /// </summary>
    private WorkerType GetWorkerType(BuildingConstants type)
    {
        switch (type)
        {
            case BuildingConstants.BARRACKS: return WorkerType.BARRACKS;
            case BuildingConstants.CHARIOT: return WorkerType.CHAIOT;
            case BuildingConstants.RANGE: return WorkerType.RANGE;
            case BuildingConstants.STABLES: return WorkerType.STABLES;
        }
        return WorkerType.BUILDING;
    }

    /// <summary>
    /// Ten worker types count as helper work; any other type returns false.
    /// </summary>
    private bool IsMatchHelperType(WorkerType type)
    {
        switch (type)
        {
            case WorkerType.BARRACKS:
            case WorkerType.RANGE:
            case WorkerType.STABLES:
            case WorkerType.CHAIOT:
            case WorkerType.TRAP:
            case WorkerType.HOSPITAL:
            case WorkerType.BUILDING:
            case WorkerType.RESEARCH:
            case WorkerType.MARCH:
            case WorkerType.EQUIPMENT:
                return true;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Counts busy entries of a category in a list that already holds only busy helper-type
    /// workers. BUILDING and MARCH count every worker mapped to them. RESEARCH, TRAP, HOSPITAL and
    /// EQUIPMENT give 0 or 1: 1 when a worker of that category is busy or a building worker is
    /// upgrading the category's own building. Categories without a case give 0.
    /// </summary>
    private int GetWorkerBusyCount(HelperConstants type, List<Worker> workerlist)
    {
        switch (type)
        {
            case HelperConstants.BUILDING:
                {
                    // Every busy builder counts here, so one upgrading the college is busy under
                    // both BUILDING and RESEARCH.
                    List<Worker> tempworkerlist = workerlist.FindAll(f => GetHelpType(f.type) == type);
                    return tempworkerlist.Count;
                }
            case HelperConstants.RESEARCH:
                {
                    List<Worker> tempworkerlist = workerlist.FindAll(f => GetHelpType(f.type) == type || f.type == WorkerType.BUILDING);
                    if (null == tempworkerlist)
                    {
                        return 0;
                    }
                    // Stops at the first match, so the result never exceeds 1.
                    foreach (Worker t in tempworkerlist)
                    {
                        if (t.type == WorkerType.BUILDING)
                        {
                            if (t.buildingWorker.b_type == (int)BuildingConstants.COLLEGE)
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    return 0;
                }
            case HelperConstants.MARCH:
                {
                    List<Worker> tempworkerlist = workerlist.FindAll(f => GetHelpType(f.type) == type);
                    return (null != tempworkerlist ? tempworkerlist.Count : 0);
                }
            case HelperConstants.TRAIN:
                {
                    // TRAIN counts every busy training worker plus each builder upgrading a
                    // training building; one busy barracks worker, one busy stables worker and a
                    // builder upgrading a range give 3.
                    List<Worker> tempworkerlist = workerlist.FindAll(f => f.type == WorkerType.BARRACKS || f.type == WorkerType.RANGE || f.type == WorkerType.STABLES || f.type == WorkerType.CHAIOT || f.type == WorkerType.BUILDING);
                    if (null == tempworkerlist)
                    {
                        return 0;
                    }
                    int busybudding = 0;
                    for (int i = 0; i < tempworkerlist.Count; i++)
                    {
                        if (tempworkerlist[i].type == WorkerType.BUILDING)
                        {
                            if (tempworkerlist[i].buildingWorker.b_type == (int)BuildingConstants.BARRACKS || tempworkerlist[i].buildingWorker.b_type == (int)BuildingConstants.RANGE || tempworkerlist[i].buildingWorker.b_type == (int)BuildingConstants.STABLES || tempworkerlist[i].buildingWorker.b_type == (int)BuildingConstants.CHARIOT)
                            {
                                busybudding++;
                            }
                        }
                        else
                        {
                            busybudding++;
                        }
                    }
                    return busybudding;
                }
            case HelperConstants.TRAP:
                {
                    // Same 0-or-1 rule as RESEARCH, with WALLS as the building whose upgrade
                    // counts.
                    List<Worker> tempworkerlist = workerlist.FindAll(f => GetHelpType(f.type) == type || f.type == WorkerType.BUILDING);
                    if (null == tempworkerlist)
                    {
                        return 0;
                    }
                    foreach (Worker t in tempworkerlist)
                    {
                        if (t.type == WorkerType.BUILDING)
                        {
                            if (t.buildingWorker.b_type == (int)BuildingConstants.WALLS)
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    return 0;
                }
            case HelperConstants.HOSPITAL:
                {
                    // Same rule, with the HOSPITAL building.
                    List<Worker> tempworkerlist = workerlist.FindAll(f => GetHelpType(f.type) == type || f.type == WorkerType.BUILDING);
                    if (null == tempworkerlist)
                    {
                        return 0;
                    }
                    foreach (Worker t in tempworkerlist)
                    {
                        if (t.type == WorkerType.BUILDING)
                        {
                            if (t.buildingWorker.b_type == (int)BuildingConstants.HOSPITAL)
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    return 0;
                }
            case HelperConstants.EQUIPMENT:
                {
                    // Same rule, with the DEPOT building.
                    List<Worker> tempworkerlist = workerlist.FindAll(f => GetHelpType(f.type) == type || f.type == WorkerType.BUILDING);
                    if (null == tempworkerlist)
                    {
                        return 0;
                    }
                    foreach (Worker t in tempworkerlist)
                    {
                        if (t.type == WorkerType.BUILDING)
                        {
                            if (t.buildingWorker.b_type == (int)BuildingConstants.DEPOT)
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    return 0;
                }
        }
        return 0;
    }

    /// <summary>
    /// Total slots per category: the city's building workers, 1 for research or equipment only when
    /// the college or blacksmith exists, march slots, one per training building, and a fixed 1 for
    /// TRAP and HOSPITAL. Categories without a case give 0.
    /// </summary>
    private int GetWorkerCount(HelperConstants type)
    {
        switch (type)
        {
            case HelperConstants.BUILDING:
                {
                    return CityProxy.Instance.GetWorkers(WorkerType.BUILDING).Count;
                }
            case HelperConstants.RESEARCH:
                {
                    return CityProxy.Instance.City.FindCollegeBuilding() == null ? 0 : 1;
                }
            case HelperConstants.MARCH:
                {
                    // The MARCH_SLOTS buff and the building effect queried with 13 are each
                    // truncated to int before adding, so values of 2 and 1 give 3 slots.
                    return (int)PropertyProxy.Instance.GetBuff(PropertyConstants.MARCH_SLOTS) + (int)BuildingProxy.Instance.GetBuildingsEffects(13, PropertyConstants.MARCH_SLOTS);
                }
            case HelperConstants.TRAIN:
                {
                    return GetTrainTypeBuilding();
                }
            case HelperConstants.TRAP:
                {
                    return 1;
                }
            case HelperConstants.HOSPITAL:
                {
                    return 1;
                }
            case HelperConstants.EQUIPMENT:
                {
                    return CityProxy.Instance.City.FindBlackSmithBuilding() == null ? 0 : 1;
                }

        }
        return 0;
    }

    /// <summary>
    /// Counts barracks, range, stables and chariot buildings; the result is both TRAIN's total and
    /// its lock test, so two barracks and one stables give 3.
    /// </summary>
    private int GetTrainTypeBuilding()
    {
        List<BuildingVO> trainTypeBuildings = CityProxy.Instance.City.Buildings.FindAll(f => f.type_id == (int)BuildingConstants.BARRACKS || f.type_id == (int)BuildingConstants.RANGE || f.type_id == (int)BuildingConstants.STABLES || f.type_id == (int)BuildingConstants.CHARIOT);
        return null == trainTypeBuildings ? 0 : trainTypeBuildings.Count;
    }
}
