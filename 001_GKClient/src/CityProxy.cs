/*
 * Keeps the player's city model (a single CityVO, created on first read) and is where server data
 * enters it: the Seed methods merge jobs, troops, traps, buildings, city info and city states into
 * that model and then send notifications for the views. Workers live in City.workers and are
 * looked up by WorkerType. Some FindIdleWorkers overloads take an idle worker, mark it busy and
 * set its start and end time locally before sending "worker_start". The periodic Check methods
 * compare model state and resend cached notification objects. A large group of per-resource
 * helpers adds up building base income and the bonuses that PropertyProxy reports for research,
 * skills, items, equipment, titles, rune sets and dragon skills.
 */
using System;
using GKClient;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Collections.Generic;
using GKServer;
using System.Linq;
using UnityEngine;

/// <summary>
/// Code reaches it through the static Instance, which looks it up in the Facade by NAME on every
/// access, so the proxy has to be registered before any caller uses Instance.
/// </summary>
public class CityProxy : Proxy
{
    /// <summary>
    /// Hides the base NAME constant. The same string is the registration key that Instance uses to
    /// retrieve this proxy.
    /// </summary>
    public new const string NAME = "CityProxy";
    /// <summary>
    /// Backing field for City, which creates it on first read. Seed assigns to this field directly,
    /// but it reads City.xCoord first, and that read creates the object before the assignments run.
    /// </summary>
    private CityVO currentCity;
    public bool isShowCastleFire = false;
    /// <summary>
    /// Server-driven refresh counter for the merchant flag. -1 makes CheckPeddlerFlag do nothing, 0
    /// lets the flag appear, and any other value hides it.
    /// </summary>
    public int peddlerRefreshCount = -1;

    /// <summary>
    /// Created once by CheckResources and reused; only its buildList is replaced before each send.
    /// </summary>
    private ShowResourceNotification resourceNotification;
    /// <summary>
    /// Created on the first CheckWorkers call that finds workers, then sent unchanged for every
    /// busy worker that has not reached its end time.
    /// </summary>
    private DefaultNotication doingWorkerNoti;
    /// <summary>
    /// Created in the repair branch of CheckDefense; its s_Time carries the remaining repair
    /// seconds, or -1 to report that no repair is running.
    /// </summary>
    private WallDefenseNotification wallNoti;
    /// <summary>
    /// Instantiated merchant flag in the city UI; null whenever the flag is not shown.
    /// </summary>
    private CollectionFlag peddlerFlag;
    /// <summary>
    /// Set when the player taps the merchant flag, so the next CheckPeddlerFlag call removes the
    /// flag even while the refresh count is still 0.
    /// </summary>
    private bool isTouchedPeddlerFlag;
    /// <summary>
    /// Separate flag instance for the airship merchant, controlled only by CheckBigshipPeddlerFlag.
    /// </summary>
    private CollectionFlag shipPeddlerFlag;
    public CityProxy()
        : base(CityProxy.NAME)
    {
        
    }

    public override void OnRegister()
    {
        
    }

    public override void OnRemove()
    {
        
    }
    /// <summary>
    /// The as cast gives null when the object registered under NAME is not a CityProxy.
    /// </summary>
    public static CityProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(CityProxy.NAME) as CityProxy;
        }
    }
    /// <summary>
    /// Lazily creates an empty CityVO, so callers get a usable object before any Seed call has
    /// filled it.
    /// </summary>
    public CityVO City
    {
        get
        {
            if (currentCity == null) {
                currentCity = new CityVO();
            }
            return currentCity;
        }
    }

    /// <summary>
    /// A positive to_world_id marks the city as currently placed in another world; Seed sets that
    /// field from server data.
    /// </summary>
    public bool isCrossKVK() {
        return City.to_world_id > 0;
    }

    /// <summary>
    /// Fog is shown only when three things hold: the city is cross-world, CrossKVKProxy reports the
    /// cross as open for the current kid, and the world the city came from is not the current kid.
    /// </summary>
    public bool canShowFog() {
        return isCrossKVK() && CrossKVKProxy.Instance.IsOpenCross(GKGameVO.CurrentKid) && !(City.from_world_id == GKGameVO.CurrentKid);
    }

    /// <summary>
    /// Reads the game config entry keyed 145000 and converts it with Convert.ToInt32, so a
    /// non-numeric value throws. When the key is absent the value is 8.
    /// </summary>
    public static int OpenCrossLevel {
        get {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(145000))
            {
                return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[145000]);
            }
            return 8;
        }
    }

    /// <summary>
    /// 是否有资源达到 满载90%
    /// </summary>
    public void CheckResources()
    {
        // CheckFoods returns a list, and the wood, store and ore results are appended to that same
        // list in place, giving one combined list of building ids.
        List<long> buildList = City.CheckFoods();
        buildList.AddRange(City.CheckWoods());
        buildList.AddRange(City.CheckStores());
        buildList.AddRange(City.CheckOres());
        // Nothing is sent when no building qualifies, so views keep whatever they showed last.
        if (buildList.Count > 0) {
            if (resourceNotification == null) {
                resourceNotification = new ShowResourceNotification(buildList);
            }
            // Reassigned on every call, because the cached notification would otherwise still
            // carry the list from its first creation.
            resourceNotification.buildList = buildList;
            SendNotification(resourceNotification);
        }
    }

    /// <summary>
    /// 检测建造中的工人
    /// </summary>
    public void CheckWorkers()
    {
        // Skips the whole scan when the Workers count is zero or negative.
        if (City.Workers > 0) {
            if (doingWorkerNoti == null) {
                doingWorkerNoti = new DefaultNotication("worker_doing");
            }
            // Each worker is tested against three independent conditions, so one call can send
            // several notifications, for example one "worker_doing" per busy worker whose time has
            // not run out.
            City.ForWorkers((Worker worker) => {
                // Detects the busy-to-idle transition through previousStatus and announces it as
                // "finishworker".
                if (worker.previousStatus == WorkerStatus.BUSY && worker.status == WorkerStatus.IDLE)
                {
                    SendNotification(new WorkerNotication("finishworker", worker));
                    worker.status = WorkerStatus.IDLE;
                }

                // Repeats on every CheckWorkers call for as long as the worker stays busy after
                // its end time, until something else changes its status.
                if (worker.status == WorkerStatus.BUSY && worker.ReachEndTime)
                {
                    SendNotification(new WorkerNotication(WorkerNotication.WORKER_REACH_ENDTIME, worker));
                }

                if (worker.status == WorkerStatus.BUSY && !worker.ReachEndTime)
                {
                    SendNotification(doingWorkerNoti);
                }
            });
        }
    }

    /// <summary>
    /// 检测城墙防御情况
    /// </summary>
    public void CheckDefense()
    {
        // The wall counts as full when defence minus total capacity is exactly zero. In that case
        // an active repair is closed and s_Time -1 is sent once, because isRepairWall is cleared
        // at the same time.
        if ((City.defence - getTotalCityDefenseCapacity()) == 0)
        {
            if (City.isRepairWall)
            {
                City.isRepairWall = false;
                wallNoti.s_Time = -1;
                SendNotification(wallNoti);
            }
        }
        else {
            if (wallNoti == null) {
                wallNoti = new WallDefenseNotification("repair_defense_time", 0);
            }

            // Remaining repair time from the city model. A value of 120, for example, sets
            // isRepairWall, puts 120 into s_Time and sends the notification.
            var totleSecond = City.getRepairWallLeftTime();
            if (totleSecond > 0)
            {
                City.isRepairWall = true;
                wallNoti.s_Time = totleSecond;
                SendNotification(wallNoti);
            }
            else if (City.isRepairWall && totleSecond <= 0)
            {
                City.isRepairWall = false;
                wallNoti.s_Time = -1;
                SendNotification(wallNoti);
            }
        }

    }

    /// <summary>
    /// True when any entry in the city's state list equals 3. A null list gives false.
    /// </summary>
    public bool HaveProtection() { 
        bool have = false;
        var states = Instance.City.states;
		if (states != null) {
            foreach (var item in states) {
                if (item == 3) {
                    have = true;
                    break;
                }
            }
        }
        return have;
    }

    /// <summary>
    /// 找到一个空闲的工人
    /// </summary>
    public Worker FindIdleWorkers(BuildingVO build, bool isDestory = false)
    {
        // Takes the first idle BUILDING worker in list order. When none is idle it returns null
        // and sends no notification.
        List<Worker> workers = Instance.GetWorkers(WorkerType.BUILDING);
        Worker worker = workers.Find((w) => { return w.status == WorkerStatus.IDLE; });
        if (worker != null)
        {
            // Sub-type 3 for demolition, 1 for a building below level 1 (for example level 0), and
            // 2 for anything else (for example level 3).
            worker.sub_type = isDestory ? 3 : (build.level < 1 ? 1 : 2);
            worker.start_time = Settings.ServerTime;
            // The end time is the server time plus the building's time cost. With ServerTime 1000
            // and a cost of 300 it becomes 1300.
            worker.end_time = Settings.ServerTime + Convert.ToInt32(build.cost[CostConstants.COST_TIME]);
            worker.status = WorkerStatus.BUSY;
            worker.buildingWorker = new BuildingWorker();
            worker.buildingWorker.b_id = build.id;
            worker.buildingWorker.b_type = build.type_id;
            // Copies the level exactly as it is on the passed building; no increment happens here.
            worker.buildingWorker.to_level = build.level;
            worker.buildingWorker.slot = build.slot;
            SendNotification(new DefaultNotication("worker_start"));
        }
        return worker;
    }

    /// <summary>
    /// 找到一个空闲的工人
    /// </summary>
    public Worker FindIdleWorkers(TroopVO troop, int trainNum)
    {
        // The worker pool is picked by the troop's category through GetWorkerTypeByTroop. A worker
        // that is finished but still marked busy counts as free here, unlike in the building
        // overload.
        WorkerType workerType = GetWorkerTypeByTroop(troop.TroopType);
        List<Worker> workers = Instance.GetWorkers(workerType);
        Worker worker = workers.Find((w) => { return w.status == WorkerStatus.IDLE || w.IsFinish; });
        if (worker == null)
        {
            return null;
        }
        worker.type = workerType;
        worker.sub_type = 0;
        worker.start_time = Settings.ServerTime;
        //如果有研究可以减少训练时间,按研究加成处理
        float trainTime = getTroopTrainTime(troop, trainNum); 
        // The buffed training time is floored to whole seconds, so 95.7 adds 95 seconds to the
        // server time.
        worker.end_time = Settings.ServerTime + Mathf.FloorToInt(trainTime);
        worker.status = WorkerStatus.BUSY;
        worker.troopWorker = new TroopWorker();
        worker.troopWorker.t_type = troop.type_id;
        worker.troopWorker.t_count = trainNum;
        SendNotification(new DefaultNotication("worker_start"));
        return worker;
    }

    /// <summary>
    /// The hospital uses a single worker, the first one of type HOSPITAL. A null or empty troop
    /// list, or a worker that is busy and not finished, gives null with no side effects.
    /// </summary>
    public Worker FindIdleWorkers(List<HospitalTroopVO> hospitalTroops)
    {
        if (hospitalTroops == null || hospitalTroops.Count==0)
        {
            return null;
        }
        Worker hospitalWorker = getHospitalWorker();
        if (hospitalWorker == null || (hospitalWorker.status != WorkerStatus.IDLE && !hospitalWorker.IsFinish))
        {
            Debug.Log("-----FindIdleWorkers no worker!");
            return null;
        }
        hospitalWorker.sub_type = 0;
        hospitalWorker.start_time = Settings.ServerTime;

        // The total heal time sums each entry's per-unit heal time times its cure count. Entries
        // of 10×5 and 20×3 give 110 seconds.
        hospitalWorker.end_time = Settings.ServerTime + hospitalTroops.Sum(t => t.cost_time_heal * t.cure_count);
        hospitalWorker.status = WorkerStatus.BUSY;
        // Reuses the existing troop dictionary when possible, creating or clearing it as needed,
        // so the worker only holds this batch.
        if (hospitalWorker.hospitalWorker == null)
        {
            hospitalWorker.hospitalWorker = new HospitalWorker();
            hospitalWorker.hospitalWorker.troops = new Dictionary<string, int>();
        }
        else if (hospitalWorker.hospitalWorker.troops == null)
        {
            hospitalWorker.hospitalWorker.troops = new Dictionary<string, int>();
        }
        else
        {
            hospitalWorker.hospitalWorker.troops.Clear();
        }
        // Entries with a cure count of zero or less are left out. Keys are the type id as a
        // string, and Dictionary.Add throws if the same type id appears twice in the list.
        foreach (HospitalTroopVO vo in hospitalTroops)
        {
            if (vo.cure_count > 0)
            {
                hospitalWorker.hospitalWorker.troops.Add(vo.type_id + "", vo.cure_count);
            }
        }
        SendNotification(new DefaultNotication("worker_start"));
        return hospitalWorker;
    }

    /// <summary>
    /// True when HospitalProxy reports at least one wounded troop.
    /// </summary>
    public bool isHospitalTroops() { 
        return HospitalProxy.Instance.getWoundedTroops() > 0;
    }

    /// <summary>
    /// Like the hospital overload, but for the first RESEARCH worker. The end time is the server
    /// time plus the research's costTime, and nothing about which research is running is stored on
    /// the worker.
    /// </summary>
    public Worker FindIdleWorkers(ResearchVO researchVO)
    {
        if (researchVO == null)
        {
            return null;
        }
        Worker work = GetCollegeWorker();
        if (work == null || (work.status != WorkerStatus.IDLE && !work.IsFinish))
        {
            Debug.Log("-----FindIdleWorkers no worker!");
            return null;
        }
        work.sub_type = 0;
        work.start_time = Settings.ServerTime;

        work.end_time = Settings.ServerTime + researchVO.costTime;
        work.status = WorkerStatus.BUSY;

        SendNotification(new DefaultNotication("worker_start"));
        return work;
    }

    public bool HaveBuildingWorker(BuildingVO buildVO)
    {
        return false;
    }

    /// <summary>
    /// Rebuilds the hospital worker's troop dictionary from the given list without touching its
    /// status or times. A null list leaves the dictionary empty, and with no hospital worker the
    /// method does nothing.
    /// </summary>
    public void initHospitalWorkers(List<HospitalTroopVO> hospitalTroops)
    {
        Worker hospitalWorker = getHospitalWorker();
        if (hospitalWorker == null)
        {
            return;
        }
        if (hospitalWorker.hospitalWorker == null)
        {
            hospitalWorker.hospitalWorker = new HospitalWorker();
            hospitalWorker.hospitalWorker.troops = new Dictionary<string, int>();
        }
        else if (hospitalWorker.hospitalWorker.troops == null)
        {
            hospitalWorker.hospitalWorker.troops = new Dictionary<string, int>();
        }
        else
        {
            hospitalWorker.hospitalWorker.troops.Clear();
        }
        if (hospitalTroops != null)
        {
            foreach (HospitalTroopVO vo in hospitalTroops)
            {
                if (vo.cure_count > 0)
                {
                    hospitalWorker.hospitalWorker.troops.Add(vo.type_id + "", vo.cure_count);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first HOSPITAL worker, or null when there is none.
    /// </summary>
    public Worker getHospitalWorker()
    {
        List<Worker> workers = Instance.GetHospitalWorkers();
        if (workers != null && workers.Count > 0)
        {
            return workers[0];
        }
        return null;
    }

    /// <summary>
    /// Maps troop categories to worker pools one to one. Any category not listed in the switch
    /// falls back to BARRACKS.
    /// </summary>
    public WorkerType GetWorkerTypeByTroop(TroopTypeConstants troopType)
    {
        WorkerType workType = WorkerType.BARRACKS;
        switch (troopType)
        {
            case TroopTypeConstants.BARRACKS:
                workType = WorkerType.BARRACKS;
                break;
            case TroopTypeConstants.RANGE:
                workType = WorkerType.RANGE;
                break;
            case TroopTypeConstants.STABLES:
                workType = WorkerType.STABLES;
                break;
            case TroopTypeConstants.CHARIOT:
                workType = WorkerType.CHAIOT;
                break;
            case TroopTypeConstants.TRAP:
                workType = WorkerType.TRAP;
                break;
        }
        return workType;
    }

    /// <summary>
    /// 该建筑当前正在进行练兵
    /// </summary>
    public bool IsTroopBuilding(TroopWorker troop, BuildingVO buildVO)
    {
        // The building's type id is cast to BuildingConstants and compared with the building type
        // derived from the troop id.
        BuildingConstants needBuildType = (BuildingConstants)buildVO.type_id;
        if (needBuildType == GetBuildingTypeByTroopId(troop.t_type))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The category comes from integer division by 100. For example 305 / 100 = 3 gives STABLES and
    /// 1203 / 100 = 12 gives WALLS; categories not listed give NONE.
    /// </summary>
    public BuildingConstants GetBuildingTypeByTroopId(int troopId)
    {
        BuildingConstants needBuildType = BuildingConstants.NONE;
        switch (troopId / 100)
        {
            case 1:
                needBuildType = BuildingConstants.BARRACKS;
                break;
            case 2:
                needBuildType = BuildingConstants.RANGE;
                break;
            case 3:
                needBuildType = BuildingConstants.STABLES;
                break;
            case 4:
                needBuildType = BuildingConstants.CHARIOT;
                break;
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
                needBuildType = BuildingConstants.WALLS;
                break;
        }
        return needBuildType;
    }

    public TroopVO GetTroopByTroopId(int troopId)
    {
        // Ids in categories 1 to 4 are looked up among troops and all others among traps. For
        // example 1105 gives category 11, which is looked up with FindTrapById.
        int troopType = troopId / 100;
        TroopVO result = null;
        switch (troopType)
        {
            case 1:
            case 2:
            case 3:
            case 4:
                result = City.FindTroopById(troopId);
                break;

            default:
                result = City.FindTrapById(troopId);
                break;
        }
        return result;
    }


    /// <summary>
    /// 根据 工人类型获取工人
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<Worker> GetWorkers(WorkerType type)
    {
        // FindAll builds a new list on every call, so callers can change the list without
        // affecting City.workers, while the Worker objects in it are shared.
        return City.workers.FindAll((w) => { return w.type == type; });
    }

    /// <summary>
    /// 获取所有训练工人
    /// </summary>
    /// <returns></returns>
    public List<Worker> GetTrainWorkers()
    {
        // Training workers are the five troop-producing types, the same set that
        // GetWorkerTypeByTroop can return.
        return City.workers.FindAll((w) => {
            return w.type == WorkerType.BARRACKS || w.type == WorkerType.RANGE || w.type == WorkerType.STABLES || w.type == WorkerType.CHAIOT || w.type == WorkerType.TRAP;
        });
    }

    /// <summary>
    /// 获取处理伤兵的工人。通常只有一个。
    /// </summary>
    /// <returns></returns>
    public List<Worker> GetHospitalWorkers()
    {
        return City.workers.FindAll((w) => { return w.type == WorkerType.HOSPITAL; });
    }

    /// <summary>
    /// 获取处理装备制作的工人。通常有两个。
    /// </summary>
    /// <returns></returns>
    public List<Worker> GetEquipCraftWorkers()
    {
        return City.workers.FindAll((w) => { return w.type == WorkerType.EQUIPMENT; });
    }

    public Worker GetIdleMarchWorker()
    {
        return new Worker();
    }

    /// <summary>
    /// Returns the first EQUIPMENT worker, or null.
    /// </summary>
    public Worker getEquipCraftWorker()
    {
        List<Worker> workers = Instance.GetEquipCraftWorkers();
        if (workers != null && workers.Count > 0)
        {
            return workers[0];
        }
        return null;
    }

    /// <summary>
    /// 获取处理陷阱的工人。通常只有一个。
    /// </summary>
    /// <returns></returns>
    public Worker getTrapWorker()
    {
        // List.Find returns the first TRAP worker in list order, or null when there is none.
        return City.workers.Find((w) => { return w.type == WorkerType.TRAP; });
    }

    /// <summary>
    /// 获取科研中心工人
    /// </summary>
    public Worker GetCollegeWorker()
    {
        // Returns the first RESEARCH worker or null; FindIdleWorkers(ResearchVO) relies on this.
        List<Worker> workers = City.workers.FindAll((w) => { return w.type == WorkerType.RESEARCH; });
        if (workers != null && workers.Count > 0)
        {
            return workers[0];
        }
        return null;
    }

    /// <summary>
    /// 获取主城火炬燃烧工人
    /// </summary>
    public Worker GetCastleFireWorker()
    {
        return City.workers.Find((w) => { return w.type == WorkerType.CASTLE_FIRE; });
    }

    /// <summary>
    /// 获取VIP点燃蜡烛工人
    /// </summary>
    public Worker GetVIPWorker()
    {
        return City.workers.Find((w) => { return w.type == WorkerType.VIP; });
    }

    /// <summary>
    /// 根据类型返回加速任务
    /// </summary>
    /// <param name="type"></param>
    public Worker GetTimeQuestWorker(int type)
    {
        // Quest type codes as used here: 1 selects the alliance worker, 2 the personal worker and
        // 3 the VIP worker. Any other value gives null.
        Worker worker = null;
        if (type == 2)
        {
            worker = this.GetPersonalQuestWorker();
        }
        else if (type == 1)
        {
            worker = this.GetAllianceQuestWorker();
        }
        else if (type == 3) {
            worker = this.GetVipQuestWorker();
        }
        return worker;
    }

    /// <summary>
    /// 返回个人任务工作器
    /// </summary>
    public Worker GetPersonalQuestWorker()
    {
        return City.workers.Find((w) => { return w.type == WorkerType.PERSONAL_QUEST; });
    }

    /// <summary>
    /// 返回联盟任务工作器
    /// </summary>
    public Worker GetAllianceQuestWorker()
    {
        return City.workers.Find((w) => { return w.type == WorkerType.ALLIANCE_QUEST; });
    }

    /// <summary>
    /// 返回VIP任务工作器
    /// </summary>
    public Worker GetVipQuestWorker()
    {
        return City.workers.Find((w) => { return w.type == WorkerType.VIP_QUEST; });
    }

    /// <summary>
    /// 获取城外的工人
    /// </summary>
    public List<Worker> GetOutsideWorkers()
    {
        return City.workers.FindAll((w) => { return w.type == WorkerType.MARCH; });
    }

    public Worker GetWorkerByBuilding(BuildingVO buildVO)
    {
        // Busy building workers are matched by slot, not by building id, so the worker is found
        // through the slot the building occupies.
        List<Worker> wokers = City.workers.FindAll((w) => { return w.type == WorkerType.BUILDING && w.isBusy; });
        foreach (Worker worker in wokers) {
            if (worker.buildingWorker != null && worker.buildingWorker.slot == buildVO.slot) {
                return worker;
            }
        }
        return null;
    }

    public Worker getWorkerByID(long id)
    {
        return City.workers.Find((w) => { return w.id == id; });
    }

    /// <summary>
    /// 该建筑内部是否有正在倒计时的工人
    /// </summary>
    public Worker HaveWorkerInBuilding(BuildingVO buildVO)
    {
        //基础建筑建造
        List<Worker> works = City.workers.FindAll((w) => { return w.type == WorkerType.BUILDING && w.isBusy; });
        foreach (Worker worker in works)
        {
            if (worker.buildingWorker != null && worker.buildingWorker.slot == buildVO.slot)
            {
                return worker;
            }
        }

        //获取兵营工人
        works = GetTrainWorkers();
        foreach (Worker worker in works)
        {
            // Only training workers that are busy and have a troop job count, and the troop's
            // category must map to this building's type.
            if (worker.isBusy && worker.troopWorker != null && IsTroopBuilding(worker.troopWorker, buildVO))
            {
                return worker; ;
            }
        }

        //获取医院工人
        works = City.workers.FindAll((w) => { return w.type == WorkerType.HOSPITAL && w.isBusy; });
        foreach (Worker worker in works)
        {
            // For the hospital, research and blacksmith buildings any busy worker of the matching
            // type counts, because these jobs carry no slot to compare.
            if (worker.hospitalWorker != null && buildVO.type_id == (int)(BuildingConstants.HOSPITAL))
            {
                return worker;
            }
        }

        //获取研究院工人
        works = City.workers.FindAll((w) => { return w.type == WorkerType.RESEARCH && w.isBusy; });
        foreach (Worker worker in works)
        {
            if (buildVO.type_id == (int)(BuildingConstants.COLLEGE))
            {
                return worker;
            }
        }

        //获取装备制作工人
        works = City.workers.FindAll((w) => { return w.type == WorkerType.EQUIPMENT && w.isBusy; });
        foreach (Worker worker in works)
        {
            if (buildVO.type_id == (int)(BuildingConstants.BLACKSMITH))
            {
                return worker;
            }
        }

        return null;
    }

    /// <summary>
    /// 获取城内士兵总数
    /// </summary>
    public int getTotalCityTroop()
    {
        // Adds up the count of every troop stack kept in the city; marching troops are counted
        // separately by getTotalMarchTroop.
        int totalTroop = 0;
        foreach (TroopVO troop in City.troops)
        {
            totalTroop += troop.count;
        }
        return totalTroop;
    }

    /// <summary>
    /// 获取城外士兵总数
    /// </summary>
    public int getTotalMarchTroop()
    {
        // Only busy MARCH workers are counted, and each one adds the values of its
        // marchWorker.troops dictionary.
        List<Worker> marchWokers = Instance.GetWorkers(WorkerType.MARCH);
        List<Worker> usedMarchWorkers = marchWokers.FindAll((w) => { return w.isBusy; });
        int totalTroop = 0;
        foreach (Worker worker in usedMarchWorkers)
        {
            foreach (int count in worker.marchWorker.troops.Values)
            {
                totalTroop += count;
            }
        }
        return totalTroop;
    }

    /// <summary>
    /// 城内陷阱总数
    /// </summary>
    public int getTotalCityTrap()
    {
        // Adds up trap counts in the same way as troops.
        int totalTrap = 0;
        foreach (TroopVO trap in City.traps)
        {
            totalTrap += trap.count;
        }
        return totalTrap;
    }

    //单支部队的士兵带领上限(基础值)
    public float getMaxTroopsPerMarchBase()
    {
        // Base march capacity is the drill ground's MARCH_CAPACITY effect, or 0 when the building
        // has no such effect.
        BuildingVO drillGround = Instance.City.FindDrillGroundsBuilding();
        float result = 0;
        if (drillGround.effects.ContainsKey(PropertyConstants.MARCH_CAPACITY))
        {
            result = drillGround.effects[PropertyConstants.MARCH_CAPACITY];
        }
        return result;
    }

    //单支部队的士兵带领上限(BUFF加成)
    public float getMaxTroopsPerMarchBuff(float value)
    {
        // Passes the given value to PropertyProxy.GetAbsBuff for MARCH_CAPACITY and returns its
        // result.
        return PropertyProxy.Instance.GetAbsBuff(PropertyConstants.MARCH_CAPACITY, value);
    }

    //部队部署上限(基础值)
    public float getMarchSlotBase()
    {
        // Base number of march slots, read from the drill ground's MARCH_SLOTS effect the same way
        // as the capacity.
        BuildingVO drillGround = Instance.City.FindDrillGroundsBuilding();
        float result = 0;
        if (drillGround.effects.ContainsKey(PropertyConstants.MARCH_SLOTS))
        {
            result = drillGround.effects[PropertyConstants.MARCH_SLOTS];
        }
        return result;
    }

    public float getMarchSlotBuff(float value)
    {
        return PropertyProxy.Instance.GetAbsBuff(PropertyConstants.MARCH_SLOTS, value);
    }



    /// <summary>
    /// 获取兵力消耗
    /// </summary>
    public float getTotalUpKeep()
    {
        // Upkeep is count times per-unit Upkeep for troops and traps in the city. Marching troops
        // are added through their unitsGDS entry, found by parsing the dictionary key to an id;
        // keys without a matching entry are skipped.
        float totalUpKeep = 0;
        foreach (TroopVO troop in City.troops)
        {
            totalUpKeep += troop.count * troop.Upkeep;
        }
        foreach (TroopVO troop in City.traps)
        {
            totalUpKeep += troop.count * troop.Upkeep;
        }
        List<Worker> marchWokers = Instance.GetWorkers(WorkerType.MARCH);
        List<Worker> usedMarchWorkers = marchWokers.FindAll((w) => { return w.isBusy; });
        foreach (Worker worker in usedMarchWorkers)
        {
            foreach (KeyValuePair<string, int> troop in worker.marchWorker.troops)
            {
                UnitsGDS findGds = GDSManager.Instance.unitsGDS.Find((UnitsGDS u) => { return u.ID == Convert.ToInt32(troop.Key); });
                if (findGds != null)
                {
                    totalUpKeep += troop.Value * findGds.UPKEEP;
                }
            }
        }

        // The raw sum passes through PropertyProxy.GetProperty for TROOP_UPKEEP, so the result is
        // whatever that call makes of the raw total.
        totalUpKeep = PropertyProxy.Instance.GetProperty(PropertyConstants.TROOP_UPKEEP, totalUpKeep);
        return totalUpKeep;
    }


    /// <summary>
    /// 城堡每小时食物生产(食物基础产量)
    /// </summary>
    public int getTotalFoodBaseIncome()
    {
        // Base hourly food is the sum of each farm's FOOD_INCOME effect.
        List<BuildingVO> farms = Instance.City.Farms;
        int totalFood = 0;
        foreach (BuildingVO food in farms)
        {
            totalFood += food.effects[PropertyConstants.FOOD_INCOME];
        }
        return totalFood;
    }

    /// <summary>
    /// 科技增加的食物产量
    /// </summary>
    public int getFoodScienceBonus()
    {
        // The parameterless bonus overloads compute the base income first and then call the
        // overload that takes it, so every bonus is figured against the same base.
        return getFoodScienceBonus(getTotalFoodBaseIncome());
    }

    /// <summary>
    /// 主动技能增加的食物产量
    /// </summary>
    public int getFoodSkillBonus()
    {
        return getFoodSkillBonus(getTotalFoodBaseIncome());
    }

    /// <summary>
    /// buff道具增加的食物产量
    /// </summary>
    public int getFoodItemBonus()
    {
        return getFoodItemBonus(getTotalFoodBaseIncome());
    }

    /// <summary>
    /// 联盟科技增加的食物产量
    /// </summary>
    public int getFoodAllianceResearchBonus()
    {
        return getFoodAllianceResearchBonus(getTotalFoodBaseIncome());
    }

    /// <summary>
    /// 科技增加的食物产量
    /// </summary>
    public int getFoodScienceBonus(int baseValue)
    {
        // Each resource research id and level is passed to getSourceAppointBuff. Fractions are
        // added as floats and cut only once at the end, so 12.6 + 7.7 = 20.3 becomes 20.
        float totalBonus = 0;
        Dictionary<string, int> resourceResearchs = ResearchProxy.Instance.getResourceResearchs();
        foreach (KeyValuePair<string, int> item in resourceResearchs)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(item.Key), item.Value, PropertySourceConstants.RESEARCH, PropertyConstants.FOOD_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    public int getFoodAllianceResearchBonus(int baseValue)
    {
        float totalBonus = 0;
        // Alliance research of the RESOURCE type is keyed by int id and supplies its own level to
        // the buff lookup.
        Dictionary<int, ApiAllianceResearchVO> resourceResearchs = AllianceResearchProxy.Instance.getResearchsByType((int)AllianceResearchConstants.RESOURCE);
        foreach (KeyValuePair<int, ApiAllianceResearchVO> item in resourceResearchs)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH, PropertyConstants.FOOD_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    /// <summary>
    /// 主动技能增加的食物产量
    /// </summary>
    public int getFoodSkillBonus(int baseValue)
    {
        float totalBonus = 0;
        // Skill ids come as string keys and are converted to int; the value is the skill level.
        Dictionary<string, int> skills = SkillProxy.Instance.getPlayerNormalSkills();
        foreach (KeyValuePair<string, int> item in skills)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(item.Key), item.Value, PropertySourceConstants.SKILL, PropertyConstants.FOOD_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    /// <summary>
    /// buff道具增加的食物产量
    /// </summary>
    public int getFoodItemBonus(int baseValue)
    {
        float totalBonus = 0;
        List<BuffVO> buffVOs = BuffProxy.Instance.getAllPlayerBuffs();
        foreach (BuffVO item in buffVOs)
        {
            // A buff counts only with a positive itemId, IN_EFFECT status and a sub-type that
            // BuffProxy treats as a property-source buff. It is always passed at level 1.
            if (item.itemId > 0 && item.status == BuffConstants.IN_EFFECT && BuffProxy.Instance.isPropertySourceBuff(item.subType))   //有效时长 且 是调整属性类型 有效Buff
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.BUFF, PropertyConstants.FOOD_INCOME, baseValue);
            }
        }
        return (int)totalBonus;
    }

    public int getFoodEquipBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<long, EquipVO> equips = EquipProxy.Instance.playerEquips;

        // Some properties have a related property whose bonuses also apply to food. It is looked
        // up once and added only when it is not NONE.
        PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.FOOD_INCOME);

        foreach (KeyValuePair<long, EquipVO> item in equips)
        {
            // Only equipped items contribute. The equipment key is the item's own long id, and the
            // level is always 1.
            if (item.Value.isEquiped)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, 1, PropertySourceConstants.EQUITMENT, PropertyConstants.FOOD_INCOME, baseValue);

                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, 1, PropertySourceConstants.EQUITMENT, relevance, baseValue);
                }
            }
        }

        // Equipment set bonuses come from EquipProxy and are added once on top of the per-item
        // sum, for both the main and the related property.
        totalBonus += EquipProxy.Instance.getEquipSetAppointBuff(PropertyConstants.FOOD_INCOME, baseValue);
        if (relevance != PropertyConstants.NONE)
        {
            totalBonus += EquipProxy.Instance.getEquipSetAppointBuff(relevance, baseValue);
        }

        return (int)totalBonus;
    }

    public int getFoodTitleBonus(int baseValue)
    {
        float totalBonus = 0;
        List<BuffVO> buffVOs = BuffProxy.Instance.getAllPlayerBuffs();
        foreach (BuffVO item in buffVOs)
        {
            // Titles are read from the same buff list as items, but filtered by
            // isPropertySourceTitle and looked up with the TITLE source.
            if (item.itemId > 0 && item.status == BuffConstants.IN_EFFECT && BuffProxy.Instance.isPropertySourceTitle(item.subType))   //有效时长 且 是调整属性类型 有效Buff
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.TITLE, PropertyConstants.FOOD_INCOME, baseValue);

                PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.FOOD_INCOME);
                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.TITLE, relevance, baseValue);
                }
            }
        }
        return (int)totalBonus;
    }

    public int getFoodRuneBonus(int baseValue)
    {
        float totalBonus = 0;
        // Only the rune set whose id equals the player's activeRuneID counts, and only while runes
        // are active. With no matching set the bonus is 0.
        if (RuneProxy.Instance.isPlayerRuneActive)
        {
            RuneSet runeSet = RuneProxy.Instance.runeSetList.Find(s => s.id == PlayerProxy.Instance.playerVO.activeRuneID);
            if (runeSet != null)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(runeSet.id, runeSet.level, PropertySourceConstants.RUNE_SET, PropertyConstants.FOOD_INCOME, baseValue);

                PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.FOOD_INCOME);
                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(runeSet.id, runeSet.level, PropertySourceConstants.RUNE_SET, relevance, baseValue);
                }
            }
        }

        return (int)totalBonus;
    }

    /// <summary>
    /// 当前龙技能加成
    /// </summary>
    public int getFoodDragonSkillBonus(int baseValue)
    {
        float totalBonus = 0;
        // Uses the default dragon's skill map, with the skill id as key and its level as value.
        // Each entry adds its FOOD_INCOME bonus and, when one exists, the related property's
        // bonus.
        DragonVO dragonVO = DragonProxy.Instance.getDefaultDragon();
        Dictionary<int, int> dragonSkills = dragonVO.skillBonusDic;
        foreach (var singleDragonSkill in dragonSkills)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(singleDragonSkill.Key, singleDragonSkill.Value, PropertySourceConstants.DRAGON_SKILL, PropertyConstants.FOOD_INCOME, baseValue);

            PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.FOOD_INCOME);
            if (relevance != PropertyConstants.NONE)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(singleDragonSkill.Key, singleDragonSkill.Value, PropertySourceConstants.DRAGON_SKILL, relevance, baseValue);
            }
        }
        return (int)totalBonus;
    }



    /// <summary>
    /// 采木场每小时木材产量(木材基础产量)
    /// </summary>
    public int getTotalWoodBaseIncome()
    {
        // Base hourly wood is the sum of each logging building's WOOD_INCOME effect. The wood
        // methods below repeat the food pattern with WOOD_INCOME.
        List<BuildingVO> Woods = Instance.City.Woods;
        int totalWood = 0;
        foreach (BuildingVO wood in Woods)
        {
            totalWood += wood.effects[PropertyConstants.WOOD_INCOME];
        }
        return totalWood;
    }

    /// <summary>
    /// 科技增加的木材产量
    /// </summary>
    public int getWoodScienceBonus()
    {
        // Computes the base wood income first and passes it on, as the food wrapper does.
        return getWoodScienceBonus(getTotalWoodBaseIncome());
    }

    /// <summary>
    /// 主动技能增加的木材产量
    /// </summary>
    public int getWoodSkillBonus()
    {
        return getWoodSkillBonus(getTotalWoodBaseIncome());
    }

    /// <summary>
    /// buff道具增加的木材产量
    /// </summary>
    public int getWoodItemBonus()
    {
        return getWoodItemBonus(getTotalWoodBaseIncome());
    }

    /// <summary>
    /// 联盟科技增加的木材产量
    /// </summary>
    public int getWoodAllianceResearchBonus()
    {
        return getWoodAllianceResearchBonus(getTotalWoodBaseIncome());
    }

    /// <summary>
    /// 科技增加的木材产量
    /// </summary>
    public int getWoodScienceBonus(int baseValue)
    {
        // Adds up research bonuses for WOOD_INCOME and truncates the float total to int once at
        // the end.
        float totalBonus = 0;
        Dictionary<string, int> resourceResearchs = ResearchProxy.Instance.getResourceResearchs();
        foreach (KeyValuePair<string, int> item in resourceResearchs)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(item.Key), item.Value, PropertySourceConstants.RESEARCH, PropertyConstants.WOOD_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    public int getWoodAllianceResearchBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<int, ApiAllianceResearchVO> resourceResearchs = AllianceResearchProxy.Instance.getResearchsByType((int)AllianceResearchConstants.RESOURCE);
        foreach (KeyValuePair<int, ApiAllianceResearchVO> item in resourceResearchs)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH, PropertyConstants.WOOD_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    /// <summary>
    /// 主动技能增加的木材产量
    /// </summary>
    public int getWoodSkillBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<string, int> skills = SkillProxy.Instance.getPlayerNormalSkills();
        foreach (KeyValuePair<string, int> item in skills)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(item.Key), item.Value, PropertySourceConstants.SKILL, PropertyConstants.WOOD_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    /// <summary>
    /// buff道具增加的木材产量
    /// </summary>
    public int getWoodItemBonus(int baseValue)
    {
        float totalBonus = 0;
        List<BuffVO> buffVOs = BuffProxy.Instance.getAllPlayerBuffs();
        foreach (BuffVO item in buffVOs)
        {
            // The same buff filter as for food: positive itemId, IN_EFFECT, and a property-source
            // sub-type.
            if (item.itemId > 0 && item.status == BuffConstants.IN_EFFECT && BuffProxy.Instance.isPropertySourceBuff(item.subType))   //有效时长 且 是调整属性类型 有效Buff
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.BUFF, PropertyConstants.WOOD_INCOME, baseValue);
            }
        }
        return (int)totalBonus;
    }


    public int getWoodEquipBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<long, EquipVO> equips = EquipProxy.Instance.playerEquips;

        // The related property for wood is resolved once and applies both to each equipped item
        // and to the set bonus.
        PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.WOOD_INCOME);

        foreach (KeyValuePair<long, EquipVO> item in equips)
        {
            if (item.Value.isEquiped)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, 1, PropertySourceConstants.EQUITMENT, PropertyConstants.WOOD_INCOME, baseValue);

                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, 1, PropertySourceConstants.EQUITMENT, relevance, baseValue);
                }
            }
        }

        totalBonus += EquipProxy.Instance.getEquipSetAppointBuff(PropertyConstants.WOOD_INCOME, baseValue);
        if (relevance != PropertyConstants.NONE)
        {
            totalBonus += EquipProxy.Instance.getEquipSetAppointBuff(relevance, baseValue);
        }

        return (int)totalBonus;
    }


    public int getWoodTitleBonus(int baseValue)
    {
        float totalBonus = 0;
        List<BuffVO> buffVOs = BuffProxy.Instance.getAllPlayerBuffs();
        foreach (BuffVO item in buffVOs)
        {
            if (item.itemId > 0 && item.status == BuffConstants.IN_EFFECT && BuffProxy.Instance.isPropertySourceTitle(item.subType))   //有效时长 且 是调整属性类型 有效Buff
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.TITLE, PropertyConstants.WOOD_INCOME, baseValue);

                PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.WOOD_INCOME);
                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.TITLE, relevance, baseValue);
                }
            }
        }
        return (int)totalBonus;
    }

    public int getWoodRuneBonus(int baseValue)
    {
        float totalBonus = 0;
        // Counts only the active rune set that matches the player's activeRuneID.
        if (RuneProxy.Instance.isPlayerRuneActive)
        {
            RuneSet runeSet = RuneProxy.Instance.runeSetList.Find(s => s.id == PlayerProxy.Instance.playerVO.activeRuneID);
            if (runeSet != null)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(runeSet.id, runeSet.level, PropertySourceConstants.RUNE_SET, PropertyConstants.WOOD_INCOME, baseValue);

                PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.WOOD_INCOME);
                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(runeSet.id, runeSet.level, PropertySourceConstants.RUNE_SET, relevance, baseValue);
                }
            }
        }

        return (int)totalBonus;
    }

    /// <summary>
    /// 当前龙技能加成
    /// </summary>
    public int getWoodDragonSkillBonus(int baseValue)
    {
        float totalBonus = 0;
        // Adds dragon skill bonuses for WOOD_INCOME and its related property for each skill entry.
        DragonVO dragonVO = DragonProxy.Instance.getDefaultDragon();
        Dictionary<int, int> dragonSkills = dragonVO.skillBonusDic;
        foreach (var singleDragonSkill in dragonSkills)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(singleDragonSkill.Key, singleDragonSkill.Value, PropertySourceConstants.DRAGON_SKILL, PropertyConstants.WOOD_INCOME, baseValue);

            PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.WOOD_INCOME);
            if (relevance != PropertyConstants.NONE)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(singleDragonSkill.Key, singleDragonSkill.Value, PropertySourceConstants.DRAGON_SKILL, relevance, baseValue);
            }
        }
        return (int)totalBonus;
    }


    /// <summary>
    /// 石矿场每小时石材产量(石材基础产量)
    /// </summary>
    public int getTotalStoneBaseIncome()
    {
        // Base hourly stone is the sum of each quarry's STONE_INCOME effect. The stone methods
        // that follow match the food ones with STONE_INCOME.
        List<BuildingVO> stones = Instance.City.Stones;
        int totalStone = 0;
        foreach (BuildingVO stone in stones)
        {
            totalStone += stone.effects[PropertyConstants.STONE_INCOME];
        }
        return totalStone;
    }

    /// <summary>
    /// 科技增加的石材产量
    /// </summary>
    public int getStoneScienceBonus()
    {
        return getStoneScienceBonus(getTotalStoneBaseIncome());
    }

    /// <summary>
    /// 主动技能增加的石材产量
    /// </summary>
    public int getStoneSkillBonus()
    {
        return getStoneSkillBonus(getTotalStoneBaseIncome());
    }

    /// <summary>
    /// buff道具增加的石材产量
    /// </summary>
    public int getStoneItemBonus()
    {
        return getStoneItemBonus(getTotalStoneBaseIncome());
    }

    /// <summary>
    /// 联盟科技增加的石材产量
    /// </summary>
    public int getStoneAllianceResearchBonus()
    {
        return getStoneAllianceResearchBonus(getTotalStoneBaseIncome());
    }

    /// <summary>
    /// 科技增加的石材产量
    /// </summary>
    public int getStoneScienceBonus(int baseValue)
    {
        // Adds up research bonuses for STONE_INCOME as a float and truncates once at the end.
        float totalBonus = 0;
        Dictionary<string, int> resourceResearchs = ResearchProxy.Instance.getResourceResearchs();
        foreach (KeyValuePair<string, int> item in resourceResearchs)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(item.Key), item.Value, PropertySourceConstants.RESEARCH, PropertyConstants.STONE_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    public int getStoneAllianceResearchBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<int, ApiAllianceResearchVO> resourceResearchs = AllianceResearchProxy.Instance.getResearchsByType((int)AllianceResearchConstants.RESOURCE);
        foreach (KeyValuePair<int, ApiAllianceResearchVO> item in resourceResearchs)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH, PropertyConstants.STONE_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    /// <summary>
    /// 主动技能增加的石材产量
    /// </summary>
    public int getStoneSkillBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<string, int> skills = SkillProxy.Instance.getPlayerNormalSkills();
        foreach (KeyValuePair<string, int> item in skills)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(item.Key), item.Value, PropertySourceConstants.SKILL, PropertyConstants.STONE_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    /// <summary>
    /// buff道具增加的石材产量
    /// </summary>
    public int getStoneItemBonus(int baseValue)
    {
        float totalBonus = 0;
        List<BuffVO> buffVOs = BuffProxy.Instance.getAllPlayerBuffs();
        foreach (BuffVO item in buffVOs)
        {
            // Only active, positive-id property-source buffs add stone income, each at level 1.
            if (item.itemId > 0 && item.status == BuffConstants.IN_EFFECT && BuffProxy.Instance.isPropertySourceBuff(item.subType))   //有效时长 且 是调整属性类型 有效Buff
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.BUFF, PropertyConstants.STONE_INCOME, baseValue);
            }
        }
        return (int)totalBonus;
    }

    public int getStoneEquipBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<long, EquipVO> equips = EquipProxy.Instance.playerEquips;

        // Related property for stone, resolved once and applied to equipped items and to set
        // bonuses.
        PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.STONE_INCOME);

        foreach (KeyValuePair<long, EquipVO> item in equips)
        {
            if (item.Value.isEquiped)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, 1, PropertySourceConstants.EQUITMENT, PropertyConstants.STONE_INCOME, baseValue);

                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, 1, PropertySourceConstants.EQUITMENT, relevance, baseValue);
                }
            }
        }

        totalBonus += EquipProxy.Instance.getEquipSetAppointBuff(PropertyConstants.STONE_INCOME, baseValue);
        if (relevance != PropertyConstants.NONE)
        {
            totalBonus += EquipProxy.Instance.getEquipSetAppointBuff(relevance, baseValue);
        }

        return (int)totalBonus;
    }

    public int getStoneTitleBonus(int baseValue)
    {
        float totalBonus = 0;
        List<BuffVO> buffVOs = BuffProxy.Instance.getAllPlayerBuffs();
        foreach (BuffVO item in buffVOs)
        {
            if (item.itemId > 0 && item.status == BuffConstants.IN_EFFECT && BuffProxy.Instance.isPropertySourceTitle(item.subType))   //有效时长 且 是调整属性类型 有效Buff
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.TITLE, PropertyConstants.STONE_INCOME, baseValue);

                PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.STONE_INCOME);
                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.TITLE, relevance, baseValue);
                }
            }
        }
        return (int)totalBonus;
    }

    public int getStoneRuneBonus(int baseValue)
    {
        float totalBonus = 0;
        if (RuneProxy.Instance.isPlayerRuneActive)
        {
            // Stone bonus from the active rune set, both main and related property.
            RuneSet runeSet = RuneProxy.Instance.runeSetList.Find(s => s.id == PlayerProxy.Instance.playerVO.activeRuneID);
            if (runeSet != null)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(runeSet.id, runeSet.level, PropertySourceConstants.RUNE_SET, PropertyConstants.STONE_INCOME, baseValue);

                PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.STONE_INCOME);
                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(runeSet.id, runeSet.level, PropertySourceConstants.RUNE_SET, relevance, baseValue);
                }
            }
        }

        return (int)totalBonus;
    }

    /// <summary>
    /// 当前龙技能加成
    /// </summary>
    public int getStoneDragonSkillBonus(int baseValue)
    {
        float totalBonus = 0;
        // Stone bonus from each of the default dragon's skills.
        DragonVO dragonVO = DragonProxy.Instance.getDefaultDragon();
        Dictionary<int, int> dragonSkills = dragonVO.skillBonusDic;
        foreach (var singleDragonSkill in dragonSkills)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(singleDragonSkill.Key, singleDragonSkill.Value, PropertySourceConstants.DRAGON_SKILL, PropertyConstants.STONE_INCOME, baseValue);

            PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.STONE_INCOME);
            if (relevance != PropertyConstants.NONE)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(singleDragonSkill.Key, singleDragonSkill.Value, PropertySourceConstants.DRAGON_SKILL, relevance, baseValue);
            }
        }
        return (int)totalBonus;
    }

    /// <summary>
    /// 铁匠铺每小时铁矿产量(铁矿基础产量)
    /// </summary>
    public int getTotalOreBaseIncome()
    {
        // Base hourly ore is the sum of each building's ORE_INCOME effect. The ore methods below
        // follow the same pattern as the other three resources.
        List<BuildingVO> Ores = Instance.City.Ores;
        int totalOre = 0;
        foreach (BuildingVO ore in Ores)
        {
            totalOre += ore.effects[PropertyConstants.ORE_INCOME];
        }
        return totalOre;
    }

    /// <summary>
    /// 科技增加的铁矿产量
    /// </summary>
    public int getOreScienceBonus()
    {
        return getOreScienceBonus(getTotalOreBaseIncome());
    }

    /// <summary>
    /// 主动技能增加的铁矿产量
    /// </summary>
    public int getOreSkillBonus()
    {
        return getOreSkillBonus(getTotalOreBaseIncome());
    }

    /// <summary>
    /// buff道具增加的铁矿产量
    /// </summary>
    public int getOreItemBonus()
    {
        return getOreItemBonus(getTotalOreBaseIncome());
    }

    /// <summary>
    /// 联盟科技增加的铁矿产量
    /// </summary>
    public int getOreAllianceResearchBonus()
    {
        return getOreAllianceResearchBonus(getTotalOreBaseIncome());
    }

    /// <summary>
    /// 科技增加的铁矿产量
    /// </summary>
    public int getOreScienceBonus(int baseValue)
    {
        // Adds up research bonuses for ORE_INCOME as a float and truncates once at the end.
        float totalBonus = 0;
        Dictionary<string, int> resourceResearchs = ResearchProxy.Instance.getResourceResearchs();
        foreach (KeyValuePair<string, int> item in resourceResearchs)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(item.Key), item.Value, PropertySourceConstants.RESEARCH, PropertyConstants.ORE_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    public int getOreAllianceResearchBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<int, ApiAllianceResearchVO> resourceResearchs = AllianceResearchProxy.Instance.getResearchsByType((int)AllianceResearchConstants.RESOURCE);
        foreach (KeyValuePair<int, ApiAllianceResearchVO> item in resourceResearchs)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, item.Value.level, PropertySourceConstants.ALLIANCE_RESEARCH, PropertyConstants.ORE_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    /// <summary>
    /// 主动技能增加的铁矿产量
    /// </summary>
    public int getOreSkillBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<string, int> skills = SkillProxy.Instance.getPlayerNormalSkills();
        foreach (KeyValuePair<string, int> item in skills)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(Convert.ToInt32(item.Key), item.Value, PropertySourceConstants.SKILL, PropertyConstants.ORE_INCOME, baseValue);
        }
        return (int)totalBonus;
    }

    /// <summary>
    /// buff道具增加的铁矿产量
    /// </summary>
    public int getOreItemBonus(int baseValue)
    {
        float totalBonus = 0;        
        List<BuffVO> buffVOs = BuffProxy.Instance.getAllPlayerBuffs();
        foreach (BuffVO item in buffVOs)
        {
            // The same active property-source buff filter applied to ore.
            if (item.itemId > 0 && item.status == BuffConstants.IN_EFFECT && BuffProxy.Instance.isPropertySourceBuff(item.subType))   //有效时长 且 是调整属性类型 有效Buff
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.BUFF, PropertyConstants.ORE_INCOME, baseValue);
            }
        }
        return (int)totalBonus;
    }

    public int getOreEquipBonus(int baseValue)
    {
        float totalBonus = 0;
        Dictionary<long, EquipVO> equips = EquipProxy.Instance.playerEquips;

        // Related property for ore, used for both equipped items and set bonuses.
        PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.ORE_INCOME);

        foreach (KeyValuePair<long, EquipVO> item in equips)
        {
            if (item.Value.isEquiped)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, 1, PropertySourceConstants.EQUITMENT, PropertyConstants.ORE_INCOME, baseValue);

                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.Key, 1, PropertySourceConstants.EQUITMENT, relevance, baseValue);
                }
            }
        }

        totalBonus += EquipProxy.Instance.getEquipSetAppointBuff(PropertyConstants.ORE_INCOME, baseValue);
        if (relevance != PropertyConstants.NONE)
        {
            totalBonus += EquipProxy.Instance.getEquipSetAppointBuff(relevance, baseValue);
        }

        return (int)totalBonus;
    }

    public int getOreTitleBonus(int baseValue)
    {
        float totalBonus = 0;
        List<BuffVO> buffVOs = BuffProxy.Instance.getAllPlayerBuffs();
        foreach (BuffVO item in buffVOs)
        {
            if (item.itemId > 0 && item.status == BuffConstants.IN_EFFECT && BuffProxy.Instance.isPropertySourceTitle(item.subType))   //有效时长 且 是调整属性类型 有效Buff
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.TITLE, PropertyConstants.ORE_INCOME, baseValue);

                PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.ORE_INCOME);
                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(item.itemId, 1, PropertySourceConstants.TITLE, relevance, baseValue);
                }
            }
        }
        return (int)totalBonus;
    }

    public int getOreRuneBonus(int baseValue)
    {
        float totalBonus = 0;
        if (RuneProxy.Instance.isPlayerRuneActive)
        {
            // Ore bonus from the active rune set.
            RuneSet runeSet = RuneProxy.Instance.runeSetList.Find(s => s.id == PlayerProxy.Instance.playerVO.activeRuneID);
            if (runeSet != null)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(runeSet.id, runeSet.level, PropertySourceConstants.RUNE_SET, PropertyConstants.ORE_INCOME, baseValue);

                PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.ORE_INCOME);
                if (relevance != PropertyConstants.NONE)
                {
                    totalBonus += PropertyProxy.Instance.getSourceAppointBuff(runeSet.id, runeSet.level, PropertySourceConstants.RUNE_SET, relevance, baseValue);
                }
            }
        }

        return (int)totalBonus;
    }

    /// <summary>
    /// 当前龙技能加成
    /// </summary>
    public int getOreDragonSkillBonus(int baseValue)
    {
        float totalBonus = 0;
        // Ore bonus from the default dragon's skills.
        DragonVO dragonVO = DragonProxy.Instance.getDefaultDragon();
        Dictionary<int, int> dragonSkills = dragonVO.skillBonusDic;
        foreach (var singleDragonSkill in dragonSkills)
        {
            totalBonus += PropertyProxy.Instance.getSourceAppointBuff(singleDragonSkill.Key, singleDragonSkill.Value, PropertySourceConstants.DRAGON_SKILL, PropertyConstants.ORE_INCOME, baseValue);

            PropertyConstants relevance = PropertyProxy.Instance.getRelevantProperty(PropertyConstants.ORE_INCOME);
            if (relevance != PropertyConstants.NONE)
            {
                totalBonus += PropertyProxy.Instance.getSourceAppointBuff(singleDragonSkill.Key, singleDragonSkill.Value, PropertySourceConstants.DRAGON_SKILL, relevance, baseValue);
            }
        }
        return (int)totalBonus;
    }

    public float getTotalTrapCapacity()
    {
        // Trap capacity is the player's TRAP_CAPACITY buff plus the TRAP_CAPACITY effects of all
        // military buildings.
        return PropertyProxy.Instance.GetBuff(PropertyConstants.TRAP_CAPACITY) + BuildingProxy.Instance.GetBuildingsEffects(BuildingCategoryConstants.MILITARY,PropertyConstants.TRAP_CAPACITY);
    }

    public float getBuildTrapNumber()
    {
        // Number of traps per build, taken only from military building effects; no buff is added.
        return BuildingProxy.Instance.GetBuildingsEffects(BuildingCategoryConstants.MILITARY, PropertyConstants.TRAP_BUILD_NUMBER);
    }

    public float getTotalCityDefenseCapacity()
    {
        // Full wall defence is the CITY_DEFENSE buff plus the military buildings' CITY_DEFENSE
        // effects. CheckDefense compares City.defence with this value.
        return PropertyProxy.Instance.GetBuff(PropertyConstants.CITY_DEFENSE) + BuildingProxy.Instance.GetBuildingsEffects(BuildingCategoryConstants.MILITARY, PropertyConstants.CITY_DEFENSE); ;
    }

    public int getBuildingTotalExp()
    {
        // Adds up rewardXp over every building in the city.
        List<BuildingVO> buildings = Instance.City.Buildings;
        int totalExps = 0;
        foreach (BuildingVO building in buildings)
        {
            totalExps += building.rewardXp;
        }
        return totalExps;
    }

    public int getBuildingTotalPower()
    {
        // Adds up rewardPower over every building in the city.
        List<BuildingVO> buildings = Instance.City.Buildings;
        int totalPowers = 0;
        foreach (BuildingVO building in buildings)
        {
            totalPowers += building.rewardPower;
        }
        return totalPowers;
    }
    public void UpdateCityState()
    {
        bool haveMonster = false;
        CityStatesConstants state = CityStatesConstants.NONE;
        // The first filtered state that is WARNING, REINFORCE_TROOPS or REINFORCE_RES decides the
        // watchtower glow. When none matches, the hide message carries NONE.
        foreach (var item in City.filteredStates)
        {
            CityStatesConstants stateItem = (CityStatesConstants)item;
            if (stateItem == CityStatesConstants.WARNING ||
                stateItem == CityStatesConstants.REINFORCE_TROOPS ||
                stateItem == CityStatesConstants.REINFORCE_RES)
            {
                state = stateItem;
                haveMonster = true;
                break;
            }
        }
        if (haveMonster)
        {
            SendNotification(new CityStateNotification("show_watch_tower_glow", state));
        }
        else
        {
            SendNotification(new CityStateNotification("hide_watch_tower_glow", state));
        }
        // Sent after either glow message, so listeners refresh on every state update, whether or
        // not the glow changed.
        SendNotification(new DefaultNotication("cityStateUpdate"));
    }

    public Texture2D loadTroopIcoTexture(TroopVO troopVO)
    {
        // Loads the troop's icon from Resources and falls back to the default icon path when it
        // cannot be loaded.
        Texture2D texture = Resources.Load<Texture2D>(troopVO.getTroopIcoPath());
        if (texture == null)
        {
            texture = Resources.Load<Texture2D>(this.DefaultTroopIco);
        }
        return texture;
    }
    public Texture2D loadTroopAvatarTexture(TroopVO troopVO)
    {
        // The same fallback for the troop avatar, using DefaultTroopAvatar.
        Texture2D texture = Resources.Load<Texture2D>(troopVO.getTroopAvatarPath());
        if (texture == null)
        {
            texture = Resources.Load<Texture2D>(DefaultTroopAvatar);
        }
        return texture;
    }
    public Texture2D loadTroopIcoTexture(int type_id)
    {
        // Icon lookup by type id through ResourceManager, with the same default fallback.
        Texture2D texture = Resources.Load<Texture2D>(ResourceManager.getTroopIcoPath(type_id));
        if (texture == null)
        {
            texture = Resources.Load<Texture2D>(DefaultTroopIco);
        }
        return texture;
    }
    /// <summary>
    /// 获取找不到士兵图标时默认的图片名称
    /// </summary>
    public string DefaultTroopIco
    {
        // A fixed Resources path used when a troop icon cannot be loaded.
        get { return "Textures/troop/ico/troop_ico_101"; }
    }
    public string DefaultTroopAvatar
    {
        get { return "Textures/troop/avatar/troop_avatar_101"; }
    }

    /// <summary>
    /// 采集资源是否显示
    /// </summary>
    public bool IsResDisplay(ResourceConstants type)
    {
        // A gathering resource is shown once the castle level reaches the UNLOCK_LEVEL configured
        // for that resource. For example, castle 5 against unlock 6 hides it.
        int cityLevel = City.getCastleBuilding().level;
        int unLockLev = GDSManager.Instance.gatheringResource[type].UNLOCK_LEVEL;
        return cityLevel >= unLockLev;
    }

    public bool IsResDisplay(int cityLevel,ResourceConstants type)
    {
        // The same test, but with a caller-supplied level instead of the castle's, for checking a
        // level other than the current one.
        int unLockLev = GDSManager.Instance.gatheringResource[type].UNLOCK_LEVEL;
        return cityLevel >= unLockLev;
    }
    public void UnLockSlot(int slotId)
    {
        // Only forwards the slot id to NetProxy; the city model is not changed here.
        NetProxy.Instance.UnLockSlot(slotId);
    }

    public void PressFreeJob(Worker worker)
    {
        // The free-job button and the builder entry are removed before the server replies. On
        // success the removal is finished; on an error the callback shows the free button again.
        MainGame.Instance.city.cityUI.RemoveFree(worker.id);
        MainGame.Instance.chrome.RemoveBuilderWorker(worker);
        // The worker's remaining time is sent along with the request.
        NetProxy.Instance.OnInstantJob(worker, worker.Lefttime, 0,
            () => {
                MainGame.Instance.city.cityUI.RemoveFreeFinal(worker.id);
            },
            (SELSAVIO.Net.ServerPacket.Error receive) => {
                MainGame.Instance.city.cityUI.ShowFreeFinal(worker.id);
            });
    }

    public void RemoveFreeJob(Worker worker) {
        // Finishes removing the free button and the builder entry without any server call, unlike
        // PressFreeJob.
        MainGame.Instance.city.cityUI.RemoveFreeFinal(worker.id);
        MainGame.Instance.chrome.RemoveBuilderWorker(worker);
    }
    public bool isRemoveCollectContains(long id) {
        return MainGame.Instance.city.cityUI.isRemoveCollectContains(id);
    }
    public void RemoveHelpJobFinal(long workerID) {
        MainGame.Instance.city.cityUI.RemoveHelpFinal(workerID);
    }

    public void ShowHelpJobFinal(long workerID) { 
        MainGame.Instance.city.cityUI.ShowHelpFinal(workerID);
    }

    public void RemoveHelpJob(long workerID)
    {
        MainGame.Instance.city.cityUI.RemoveHelp(workerID);
    }

    public int IsTrackCastleLevel6
    {
        // Stored in PlayerPrefs under a key with the player id appended, so each player on the
        // device has a separate flag; 0 means not yet set.
        get { return PlayerPrefs.GetInt("TrackCastleLevel6_" + PlayerProxy.Instance.playerId, 0); }
        set { PlayerPrefs.SetInt("TrackCastleLevel6_" + PlayerProxy.Instance.playerId, value); }
    }

    public Dictionary<int, int> getAllTroops()
    {
        Dictionary<int, int> res = new Dictionary<int, int>();
        // Builds a type-id-to-count map of the city troops. Dictionary.Add throws if two stacks
        // share a type id.
        foreach (TroopVO troop in CityProxy.Instance.City.troops)
        {
            res.Add(troop.type_id, troop.count);
        }
        return res;
    }

    public Dictionary<int, int> getAllTraps()
    {
        Dictionary<int, int> res = new Dictionary<int, int>();
        // The same map for traps.
        foreach (TroopVO troop in CityProxy.Instance.City.traps)
        {
            res.Add(troop.type_id, troop.count);
        }
        return res;
    }

    public void ShakeCollect()
    {
        // Collects farms, quarries, mines and logging camps; only those for which the city UI
        // shows a collect flag get a collect notification.
        List<BuildingVO> list = City.Buildings.FindAll(f => f.type_id == (int)BuildingConstants.FARM ||
                                                             f.type_id == (int)BuildingConstants.QUARRY ||
                                                             f.type_id == (int)BuildingConstants.MINE ||
                                                             f.type_id == (int)BuildingConstants.LOGGINGCAMP);
        List<BuildingVO> haveCollect = list.FindAll(f=> {
            // When the city UI is not yet built, no building counts as collectable, so nothing is
            // sent.
            if (MainGame.Instance != null && MainGame.Instance.city != null && MainGame.Instance.city.cityUI != null)
            {
                return MainGame.Instance.city.cityUI.HaveCollectFlag(f);
            }
            else { return false; }
        });
        for (int i = 0; i < haveCollect.Count; i++) {
            SendNotification(new ResBuildingNotication("RES_BUILDING_COLLECT", haveCollect[i]));
        }
    }

    /// <summary>
    /// 获取某类型兵营训练部队每个部队的训练时间
    /// </summary>
    /// <param name="troop"></param>
    /// <param name="trainNum"></param>
    /// <returns></returns>
    public float getTroopTrainTime(TroopVO troop, int trainNum)
    {
        // The base time is the per-unit time cost times the count; 30 seconds × 10 units gives
        // 300.
        int baseTime = troop.cost[CostConstants.COST_TIME] * trainNum;
        // The general TRAINING_SPEED bonus applies to every troop. A type-specific bonus is added
        // for the four troop categories, while traps and other categories get only the general
        // one.
        float bufferTrain = PropertyProxy.Instance.getEffectTotalValue(PropertyConstants.TRAINING_SPEED, 0);
        PropertyConstants type = PropertyConstants.NONE;
        switch (troop.TroopType)
        {
            case TroopTypeConstants.BARRACKS:
                type = PropertyConstants.INFANTRY_TRAINING_SPEED;
                break;
            case TroopTypeConstants.RANGE:
                type = PropertyConstants.ARCHER_TRAINING_SPEED;
                break;
            case TroopTypeConstants.STABLES:
                type = PropertyConstants.CAVALRY_TRAINING_SPEED;
                break;
            case TroopTypeConstants.CHARIOT:
                type = PropertyConstants.VEHICLE_TRAINING_SPEED;
                break;
        }
        if (type != PropertyConstants.NONE) {
            bufferTrain += PropertyProxy.Instance.getEffectTotalValue(type, 0);
        }
        // PropertyProxy.timeCalculate turns the base time and the summed speed bonus into the
        // final float time, which FindIdleWorkers floors.
        return PropertyProxy.Instance.timeCalculate(baseTime, bufferTrain);
    }

    #region 索林的商人
    /// <summary>
    /// 每天 刷新次数为0 即刷新出该功能
    /// <para>点击行商图标之后负责隐藏 - 当前生效期间 不会刷新</para>
    /// </summary>
    public void CheckPeddlerFlag()
    {
        // -1 stops all handling, including removal of an existing flag.
        if (peddlerRefreshCount == -1)
        {
            return;
        } 
        // With a count of 0 the flag is created until the player taps it, and removed after that.
        if (peddlerRefreshCount == 0)
        {
            if (!isTouchedPeddlerFlag)
            {
                CreatePeddlerFlag();
            }
            else
            {
                DestroyPeddlerFlag();
            }
        }
        else
        {
            // A non-zero count clears the tapped state and removes the flag, so the flag can show
            // again the next time the count reaches 0.
            ReadyShowPeddlerFlag();
            DestroyPeddlerFlag();
        }
    }

    public void ReadyHidePeddlerFlag()
    {
        // Called when the player taps the flag; the next CheckPeddlerFlag call then destroys it.
        isTouchedPeddlerFlag = true;
    }

    private void ReadyShowPeddlerFlag()
    {
        isTouchedPeddlerFlag = false;
    }

    /// <summary>
    /// 销毁 每天的行商小图标
    /// </summary>
    private void DestroyPeddlerFlag()
    {
        if (peddlerFlag != null)
        {
            // DestroyImmediate removes the object at once, and the field is cleared so
            // CreatePeddlerFlag can make a new one.
            GameObject.DestroyImmediate(peddlerFlag.gameObject);
            peddlerFlag = null;
        }
    }

    /// <summary>
    /// 创建行商小图标
    /// </summary>
    private void CreatePeddlerFlag()
    {
        // The null check keeps repeated calls from creating a second flag.
        if (peddlerFlag == null)
        {
            // Cloned from the flag template held by the city UI and parented under the city UI
            // transform.
            peddlerFlag = GameObject.Instantiate(MainGame.Instance.city.cityUI.flag.peddlerFlag);
            peddlerFlag.gameObject.name = "MerchantPeddler";
            peddlerFlag.transform.parent = MainGame.Instance.city.cityUI.transform;
            peddlerFlag.transform.localRotation = Quaternion.identity;
            peddlerFlag.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
            peddlerFlag.transform.position = MainGame.Instance.city.merchantBuilding.transform.position;
            // The local position is set to fixed values on all three axes after the world position
            // has been assigned.
            Vector3 pos = peddlerFlag.transform.localPosition;
            pos.x = 25.14f;
            pos.y = 4.22f;
            pos.z = 4.9f;
            peddlerFlag.transform.localPosition = pos;
            peddlerFlag.gameObject.SetActive(true);
        }
    }
    #endregion

    #region 飞船行商

    /// <summary>
    /// 小图标显示控制
    /// </summary>
    /// <param name="isShow"></param>
    public void CheckBigshipPeddlerFlag(bool isShow)
    {
        // Shows or removes the airship merchant flag directly from the caller's boolean; there is
        // no counter or tap state as for the merchant flag.
        if (isShow)
        {
            CreateBigshipPeddlerFlag();
        }
        else
        {
            DestroyBigshipPeddlerFlag();
        }
    }

    /// <summary>
    /// 销毁飞船小图标
    /// </summary>
    private void DestroyBigshipPeddlerFlag()
    {
        if (shipPeddlerFlag != null)
        {
            // Removed at once and cleared so a later show creates a new instance.
            GameObject.DestroyImmediate(shipPeddlerFlag.gameObject);
            shipPeddlerFlag = null;
        }
    }

    /// <summary>
    /// 创建飞船小图标
    /// </summary>
    private void CreateBigshipPeddlerFlag()
    {
        if (shipPeddlerFlag == null)
        {
            // Uses the same flag template as the merchant flag but with its own name.
            shipPeddlerFlag = GameObject.Instantiate(MainGame.Instance.city.cityUI.flag.peddlerFlag);
            shipPeddlerFlag.gameObject.name = "BigShipPeddler";
            // The BoxCollider is turned off on this copy, unlike the merchant flag.
            shipPeddlerFlag.transform.GetComponent<BoxCollider>().enabled = false;
            shipPeddlerFlag.transform.parent = MainGame.Instance.city.cityUI.transform;
            // The transform is reset before the airship position and the fixed local offset are
            // applied.
            shipPeddlerFlag.transform.Reset();
            shipPeddlerFlag.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
            shipPeddlerFlag.transform.position = MainGame.Instance.city.bigShip.transform.position;
            Vector3 pos = shipPeddlerFlag.transform.localPosition;
            pos.x = 10.93f;
            pos.y = 11.47f;
            pos.z = 4.9f;
            shipPeddlerFlag.transform.localPosition = pos;
            shipPeddlerFlag.gameObject.SetActive(true);
        }
    }
    #endregion

    public void SeedWorkers(List<ApiJobVO> jobs)
    {
        // Passes each job to SeedWorker with no notification flag.
        foreach (ApiJobVO job in jobs)
        {
            SeedWorker(job);
        }
    }

    public void SeedWorker(ApiJobVO job, bool shouldNotification = false)
    {
        // && binds tighter than ||, so a job is skipped when it is null, belongs to another player
        // (positive player_id that differs) or to another alliance (positive alliance_id that
        // differs). Zero ids are accepted.
        if (job == null || job.player_id > 0 && job.player_id != PlayerProxy.Instance.playerId || job.alliance_id > 0 && job.alliance_id != PlayerProxy.Instance.allianceID)
        {
            return;
        }
        // Workers are matched by job id. An unknown job creates and adds a new worker before
        // seeding, so repeated jobs update one object.
        Worker worker = City.FindWorker(job.id);
        if (worker == null)
        {
            worker = new Worker();
            City.AddWorker(worker);
        }
        worker.Seed(job);
        // Each seed refreshes the worker's timer push notification and the fog viewpoint it may
        // add.
        PushNotificationProxy.Instance.AddWorkerTimerNotification(worker);
        MapFogProxy.Instance.SeedViewPoint(worker);
        // Sends "worker_pay" whenever the seeded worker reports isPayBuildingWorker.
        if (worker.isPayBuildingWorker) {
            SendNotification(new WorkerNotication("worker_pay", worker));
        }
    }

    /// <summary>
    /// Counts are overwritten, not added. Troop types missing from the dictionary keep their old
    /// counts, and a null dictionary returns before any notification.
    /// </summary>
    public void SeedTroops(Dictionary<string, int> troops)
    {
        if (troops == null)
        {
            return;
        }
        foreach (KeyValuePair<string, int> kv in troops)
        {
            // Keys are troop ids as strings. A type not found in the city creates a new TroopVO
            // linked back to the city.
            TroopVO troop = City.FindTroopById(Convert.ToInt32(kv.Key));
            if (troop == null)
            {
                troop = new TroopVO();
                troop.city = City;
                City.AddTroops(troop);
            }
            troop.type_id = Convert.ToInt32(kv.Key);
            troop.count = kv.Value;
        }
        SendNotification(new DefaultNotication("updateTroops"));
    }

    public void SeedTraps(Dictionary<string, int> traps)
    {
        if (traps == null)
        {
            return;
        }
        foreach (KeyValuePair<string, int> kv in traps)
        {
            // Same upsert as SeedTroops, but against the trap list.
            TroopVO trap = City.FindTrapById(Convert.ToInt32(kv.Key));
            if (trap == null)
            {
                trap = new TroopVO();
                trap.city = City;
                City.AddTraps(trap);
            }
            trap.type_id = Convert.ToInt32(kv.Key);
            trap.count = kv.Value;
        }
        SendNotification(new DefaultNotication("updateTraps"));
    }

    public void SeedBuildings(List<ApiBuildingVO> buildings)
    {
        // Skips empty or null lists; each building goes through SeedBuilding without the collect
        // flag.
        if (buildings != null && buildings.Count > 0)
        {
            foreach (ApiBuildingVO building in buildings)
            {
                SeedBuilding(building);
            }
        }

    }

    /// <summary>
    /// 设置建筑信息
    /// </summary>
    /// <param name="building"></param>
    public void SeedBuilding(ApiBuildingVO building, bool fromCollect = false)
    {

        if (building == null)
        {
            return;
        }
        // Buildings are matched by building_id. A new building is seeded, added and has its effect
        // registered at its level; an existing one is only re-seeded here.
        BuildingVO buildingVO = City.FindBuildingById(building.building_id);
        if (buildingVO == null)
        {
            buildingVO = new BuildingVO(City);
            buildingVO.Seed(building, fromCollect);
            City.AddBuildings(buildingVO);
            PropertyProxy.Instance.addUpdateEffect(building.building_id, building.level, PropertySourceConstants.BUILDING);

        }
        else
        {
            buildingVO.Seed(building, fromCollect);
        }

        // The collect-resource push notification is refreshed for every seeded building, whatever
        // happens next.
        PushNotificationProxy.Instance.AddCollectResourceNotification();

        // A DESTROY status removes the building's effect and the building itself, notifies the
        // views, shows a toast and stops, so the level-change handling below does not run.
        if (buildingVO.status == BuildingStatusConstants.DESTROY)
        {
            PropertyProxy.Instance.removeEffect(building.building_id, building.level, PropertySourceConstants.BUILDING);
            City.RemoveBuilding(buildingVO);
            SendNotification(new UpdateBuildingNotication(buildingVO));

            // The toast text comes from the "toaster.building.destory" key with the building's
            // localized name filled in.
            ToasterProxy.Instance.ShowToaster(I18n.T("toaster.building.destory", new Dictionary<string, object>()
                {
                    {"building_name", I18n.T("building."+buildingVO.type_name+".name")}
                }), "common_tanhao");
            return;
        }

        // On a level change the building effect is updated at the new level before views are told,
        // so views read the updated properties.
        if (buildingVO.IsLevelChange)
        {
            PropertyProxy.Instance.addUpdateEffect(building.building_id, building.level, PropertySourceConstants.BUILDING);
            SendNotification(new UpdateBuildingNotication(buildingVO));

            // Only the castle reports level events. The level-6 event is sent at most once per
            // player, because the PlayerPrefs flag is set right after it.
            if (buildingVO.type_id == (int)BuildingConstants.CASTLE)
            {
                if (buildingVO.level == 6 && CityProxy.Instance.IsTrackCastleLevel6 == 0)
                {
                    GKPlatform.Instance.TrackCastleLevel6Event(building.level, PlayerProxy.Instance.CurrentExp);
                    CityProxy.Instance.IsTrackCastleLevel6 = 1;
                }
                GKPlatform.Instance.TrackCastleLevelEvent(building.level);                
            }

            return;
        }
        // Reached when the building was neither destroyed nor changed level; views are still told
        // about the update.
        SendNotification(new UpdateBuildingNotication(buildingVO));
    }
    /// <summary>
    /// 设置城市信息
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="isShowTeleportAni">是否显示城市传送出发的特效，只针对移城并且是跨kvk展示</param>
    public void Seed(ReceiveInitCityVO obj, bool isShowTeleportAni = false)
    {
        if (obj == null)
        {
            return;
        }
        // The new cell is built with CurrentKid and the old one with kid. The city counts as moved
        // only when their world coordinates differ.
        MapCellVO newCell = new MapCellVO(obj.xCoord,obj.yCoord, GKGameVO.CurrentKid);
        MapCellVO oldCell = new MapCellVO(City.xCoord, City.yCoord, GKGameVO.kid);
        if (newCell.worldx != oldCell.worldx || newCell.worldy != oldCell.worldy)
        {
            MapCellVO newMapCellNew = MapProxy.Instance.MapVO.GetCell(newCell.worldx, newCell.worldy);
            // The cell at the new position becomes this player's city and the old cell is cleared
            // before the views get both cells.
            newMapCellNew.obj_type = (int)MapCellTypeConstants.OWN_CITY;
            newMapCellNew.playerId = PlayerProxy.Instance.playerId;
            newMapCellNew.isShowTeleportAni = isShowTeleportAni;
            MapCellVO oldMapCellNew = MapProxy.Instance.MapVO.GetCell(oldCell.worldx, oldCell.worldy);
            oldMapCellNew.obj_type = (int)MapCellTypeConstants.NONE;
            oldMapCellNew.playerId = 0;
            SendNotification(new UpdateCityNotification(oldMapCellNew, newMapCellNew));
            // Move reason 1 also jumps the map to the new coordinates.
            if (obj.move_city_reason == 1)//跨kvk相关
            {
                MapProxy.Instance.GoToMap(obj.xCoord, obj.yCoord, -1, true);
            }
        }
        // Basic city fields are copied straight from the server object, replacing any earlier
        // values.
        currentCity.id = obj.city_id;
        currentCity.name = obj.name;
     
        currentCity.xCoord = obj.xCoord;
        currentCity.yCoord = obj.yCoord;
        currentCity.level = obj.level;
        currentCity.filteredStates = obj.filtered_states;
        currentCity.states = obj.states;
        currentCity.lockSlots = obj.lock_slot;
        currentCity.isLockRune = obj.rune_is_lock;
        currentCity.isLockEquipSet = obj.equip_class_is_lock;
        // Compared before to_world_id is overwritten below. A city that was in another world and
        // now reports 0 triggers CrossBackServer; swapping the order would lose that transition.
        if (currentCity.to_world_id > 0 && obj.to_world_id == 0) {
            NetProxy.Instance.CrossBackServer(obj);
        }
        if (obj.to_world_id > 0)
        {
            // A positive target world sets both kid values, so later lookups use that world.
            GKGameVO.CurrentKid = GKGameVO.kid = obj.to_world_id;
        }
        currentCity.from_world_id = obj.from_world_id;
        currentCity.to_world_id = obj.to_world_id;
        
        // Defence and city state go last, so the notifications they send see the fields already
        // updated.
        updateCityDefence(obj);
        UpdateCityState();
    }

    public void SeedWall(ReceiveInitCityVO obj)
    {
        // Updates only the wall fields, for messages that carry just defence data.
        updateCityDefence(obj);
    }


    private void updateCityDefence(ReceiveInitCityVO obj) {
        // Stores defence and update_time, which the model uses for the remaining repair time that
        // CheckDefense reads.
        City.defence = obj.defence;
        City.update_time = obj.update_time;

        SendNotification(new DefaultNotication("update_city_defense"));
    }

    public void SeedCityStates(ApiCityState city_states)
    {
        // The watchtower glow preference is set even when no states arrive; the states and the
        // glow update only happen for a non-null payload.
        GKPrefs.SetIsWatchTowerGlow(true);
        if (city_states != null)
        {
            City.filteredStates = city_states.filtered_states;
            City.states = city_states.states;
            UpdateCityState();
        }
    }

    public void SeedAllianceCommentList(ApiAllianceCommentVo obj)
    {
        if (obj == null)
        {
            return;
        }
        // Every comment record becomes an AllianceComment; inblacklist goes through
        // Convert.ToBoolean. The total count is sent along with the list.
        List<AllianceComment> comments = new List<AllianceComment>();
        foreach (AllianceCommentVO vo in obj.comment_list)
        {
            AllianceComment ac = new AllianceComment(vo.allianceid, vo.from_allianceid, vo.badge, vo.content, vo.playerid, vo.from_alliance_tag, vo.playername, vo.sendtime, Convert.ToBoolean(vo.inblacklist), vo.id);
            comments.Add(ac);
        }
        SendNotification(new AllianceCommentNotification("alliance_comment_list",comments,obj.commentTotal));
    }

    public void SeedAllianceComment(AllianceCommentVO data)
    {
        // A single changed comment, converted the same way and sent as "alliance_change_comment".
        AllianceComment comment = new AllianceComment(data.allianceid, data.from_allianceid, data.badge, data.content, data.playerid, data.from_alliance_tag, data.playername, data.sendtime, Convert.ToBoolean(data.inblacklist), data.id);
        SendNotification(new AllianceCommentNotification("alliance_change_comment", comment));
    }

    public void SeedAllianceBlackList(ApiBlackListAlliance obj)
    {
        // Forwards the player and alliance parts of the payload unchanged in one notification.
        SendNotification(new BlackListNotification("GET_ALLIANCE_BLACK_LIST", obj.player, obj.alliance));
    }

    public void SeedEmbassyReinforceList(ApiEmbassyReinforceList obj) {
        List<EmbassyReinforceVO> newList = new List<EmbassyReinforceVO>();
        EmbassyReinforceVO reinforce = null;
        // A null list still sends an empty list, so the embassy view is cleared rather than left
        // stale.
        if (obj.list != null) {
            foreach (var item in obj.list)
            {
                reinforce = new EmbassyReinforceVO();
                reinforce.job_id = item.job_id;
                reinforce.march_id = item.march_id;
                reinforce.march_type = item.march_type;
                reinforce.player_icon = item.player_icon;
                reinforce.player_id = item.player_id;
                reinforce.player_name = item.player_name;
                reinforce.troops = item.troops;
                newList.Add(reinforce);
            }
        }       
        SendNotification(new EmbassyNotification("UPDATE_REINFORCE_LIST", newList));
    }
}
