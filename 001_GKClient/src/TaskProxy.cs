/*
 * Holds the player's client-side task state and turns each task's template into navigation,
 * description text and icon names. Server records come in through initPlayerTasks and
 * updatePlayerTasks for the main task list, and through the time-task methods for three further
 * lists chosen by a type code. Every TaskGDS template seen along the way is collected once into
 * taskGDS, where the completion toaster later looks them up. Readers pick one template per task
 * through getTaskGDS, which prefers the prize template for completed tasks. They then pass its
 * mission_type, type_target and count into taskGoto, getTaskDesc or getTaskIcoSpriteName, which
 * all switch on the same mission-type codes. Navigation ends in a slot notification, a dialog, a
 * map-cell lookup through NetProxy, or a switch to the map scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BUIDINGTYPE = BuildingConstants;
using MapObjType = MapTypeConstants;

public class TaskProxy : SELSAVIO.MVC.Proxy
{
    /// <summary>
    /// The same key is passed to the base constructor and used by Instance for the lookup, so the
    /// two must stay equal for Instance to find this proxy.
    /// </summary>
    public const string NAME = "TaskProxy";

    /// <summary>
    /// One value serves every time-task type, because updateTimeTaskRefreshTime and
    /// getTimeTaskRefreshTime both ignore their type argument.
    /// </summary>
    public int refreshTime = 0;

    /// <summary>
    /// Holds the cached result of getBaseRefreshMissionQuest, and zero is read as "not loaded yet",
    /// so a stored value of zero is fetched again on each call.
    /// </summary>
    private int baseRefreshMissionQuest = 0;

    //除了随机null，taskList，TimeTaskList初始化为空list.

    private List<GKClient.TaskVO> __taskList = null;
    /// <summary>
    /// This field and the next two are backing fields for the three time-task lists; each stays
    /// null until its property first creates it.
    /// </summary>
    private List<GKClient.AllianceTaskVO> __personalTaskList = null;
    private List<GKClient.AllianceTaskVO> __allianceTaskList = null;
    private List<GKClient.AllianceTaskVO> __vipTaskList = null;

    /// <summary>
    /// Public and possibly null; code outside that reads this field directly can see null, while
    /// the taskGDS property always creates the list first.
    /// </summary>
    public List<TaskGDS> _taskGDS = null; //相关的任务模板

    //外面强制设置推荐任务为xx，非t_claim_new_quest任务
    public GKClient.TaskVO RecommencedTaskOverride = null;

    private const bool isTimeQuest = false;

    public TaskProxy() : base(NAME)
    {
    }

    public override void OnRegister()
    {

    }

    public override void OnRemove()
    {

    }

    /// <summary>
    /// Looks up the proxy registered under NAME; the "as" cast yields null when the retrieved
    /// object is not a TaskProxy.
    /// </summary>
    public static TaskProxy Instance
    {
        get
        {
            return (SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as TaskProxy);
        }
    }

    //taskList
    private List<GKClient.TaskVO> _taskList
    {
        get
        {
            // Created lazily so that every reader of _taskList gets a list and never null.
            if (__taskList == null)
            {
                __taskList = new List<GKClient.TaskVO>();
            }
            return __taskList;
        }
    }

    //personalTimeTaskList
    private List<GKClient.AllianceTaskVO> _personalTaskList
    {
        get
        {
            // Same lazy creation as _taskList, which lets getTimeTaskList and the getPlayer*Tasks
            // accessors return a usable list before any data has arrived.
            if (__personalTaskList == null)
            {
                __personalTaskList = new List<GKClient.AllianceTaskVO>();
            }
            return __personalTaskList;
        }
    }

    //allianceTimeTaskList
    private List<GKClient.AllianceTaskVO> _allianceTaskList
    {
        get
        {
            if (__allianceTaskList == null)
            {
                __allianceTaskList = new List<GKClient.AllianceTaskVO>();
            }
            return __allianceTaskList;
        }
    }

    //vipTimeTaskList
    private List<GKClient.AllianceTaskVO> _vipTaskList
    {
        get
        {
            if (__vipTaskList == null)
            {
                __vipTaskList = new List<GKClient.AllianceTaskVO>();
            }
            return __vipTaskList;
        }
    }

    /// <summary>
    /// Shared registry of templates referenced by tasks; updateTaskGDS adds to it and
    /// showTaskCompleteToaster searches it by mission_id.
    /// </summary>
    public List<TaskGDS> taskGDS
    {
        get
        {
            if (_taskGDS == null)
            {
                _taskGDS = new List<TaskGDS>();
            }
            return _taskGDS;
        }
    }

    /**************** for all tasks ***********************/
    public void initPlayerTasks(List<GKServer.ApiTaskVO> datas)
    {
        // Appends to whatever _taskList already holds, and nothing is cleared here, so a second
        // call adds a second set of TaskVO objects. Both the current and the prize templates are
        // registered before the TaskVO is built.
        foreach (var data in datas)
        {
            if(data.current_gds != null)
            {
                updateTaskGDS(data.current_gds);
            }
            if(data.prize_gds != null)
            {
                updateTaskGDS(data.prize_gds);
            }
            _taskList.Add(new GKClient.TaskVO(data));
        }
    }

    // Only update the taskList to keep the old gds list;
    public void updatePlayerTasks(List<GKServer.ApiTaskVO> datas)
    {
        // Updates the list in place by position: entry i of datas reseeds the existing
        // _taskList[i], extra entries are appended, and surplus old entries are trimmed. For
        // example, with 5 stored tasks and 3 incoming, tasks 0 to 2 are reseeded, index ends at 3,
        // and RemoveRange(3, 2) drops the last two. With 7 incoming, 5 are reseeded and 2 are
        // added. Tasks are matched only by position, never by id or type.
        int index = 0;
        int taskSize = _taskList.Count;
        foreach (var data in datas)
        {
            if (data.current_gds != null)
            {
                updateTaskGDS(data.current_gds);
            }
            if (data.prize_gds != null)
            {
                updateTaskGDS(data.prize_gds);
            }

            if (index < taskSize)
            {
                _taskList[index].Seed(data);
            }
            else
            {
                _taskList.Add(new GKClient.TaskVO(data));
            }
            index += 1;
        }

        // Runs only when fewer records arrived than were stored; it drops the leftover tail so the
        // list length equals datas.Count.
        if (index < taskSize)
        {
            _taskList.RemoveRange(index, taskSize - index);
        }

        // Sent after the list has been fully reseeded and trimmed, so listeners see a consistent
        // list.
        SendNotification(new DefaultNotication("updateTaskListNotification"));
    }

    //only update the specialTask;
    public void updatePlayerTimeTask(GKServer.ApiTaskVO data)
    {
        // Matches on ApiTaskVO.type and touches only the first task with that type. Unlike
        // updatePlayerTasks, it registers no templates and sends no notification.
        var task = _taskList.Find(t => t.ApiTaskVO.type == data.type);
        if (task == null)
        {
            _taskList.Add(new GKClient.TaskVO(data));
        }
        else
        {
            task.Seed(data);
        }
    }

    private void updateTaskGDS(TaskGDS data)
    {
        // Contains relies on TaskGDS equality (reference equality unless the type overrides
        // Equals), so the same template object is never stored twice.
        if (!taskGDS.Contains(data))
        {
            taskGDS.Add(data);
        }
    }


    public List<GKClient.TaskVO> getPlayerTasks()
    {
        // Returns the live list rather than a copy, so changes made by callers alter the proxy's
        // state.
        return _taskList;
    }

    public GKClient.TaskVO getPlayerRecommendedTask(bool isTaskCompleted = false)
    {
        // An externally set override takes priority over the search below, whether or not it is
        // recommended and whatever its completion state.
        if (RecommencedTaskOverride != null)
        {
            return RecommencedTaskOverride;
        }

        GKClient.TaskVO taskVO = null;
        // Keeps only tasks whose current template is classified RECOMMEND; if none qualify, the
        // method returns null.
        var tasks = getPlayerTasks().FindAll(t => isRecommend(t.TaskGDS));
        if (tasks != null && tasks.Count > 0)
        {
            // Takes the first recommended task whose completion state equals the requested one,
            // keeping the list order.
            taskVO = tasks.Find(t => t.isTaskCompleted() == isTaskCompleted);
            if (isTaskCompleted && taskVO == null)
            {
                // When a completed task was requested but none exists, this falls back to the
                // first uncompleted task whose getCompletedTaskId() is positive.
                taskVO = tasks.Find(t => !t.isTaskCompleted() && t.getCompletedTaskId() > 0);
            }

            if (taskVO == null)
            {
                // Last resort: the first recommended task, whatever its state, so a non-empty
                // recommended list always produces a result.
                taskVO = tasks[0];
            }
        }
        return taskVO;
    }

    public string getTaskDesc(GKClient.TaskVO taskVO, bool isPrizeOptimize = true)
    {
        return getTaskDesc(getTaskGDS(taskVO, isPrizeOptimize));
    }

    public TaskGDS getTaskGDS(GKClient.TaskVO taskVO, bool isPrizeOptimize = true)
    {
        TaskGDS taskGDS = null;
        // The prize template is considered only when the caller allows it and the task reports
        // itself completed; otherwise the current template is used.
        if (isPrizeOptimize && taskVO.isTaskCompleted())
        {
            // isPrizedID requires 0 < prizeId < id, for example prizeId 3 and id 5. A null
            // PrizeTaskGDS then falls back to TaskGDS below.
            if (isPrizedID(taskVO))
            {
                taskGDS = taskVO.PrizeTaskGDS;
            }

            if (taskGDS == null)
            {
                taskGDS = taskVO.TaskGDS;
            }
        }
        else
        {
            taskGDS = taskVO.TaskGDS;
        }
        return taskGDS;
    }

    public void taskGoto(GKClient.TaskVO taskVO)
    {
        // The TASK_GOTO notification goes out before any navigation. Navigation uses the current
        // template, never the prize template.
        SendNotification(new TaskNotification(taskVO, "TASK_GOTO"));
        taskGoto(taskVO.TaskGDS.mission_type, taskVO.TaskGDS.type_target);
    }

    public void taskGoto(int mission_type, int target_type)
    {
        GKClient.BuildingVO buildingVO = null;
        BuildingGDS buildingGDS = null;
        int tText;

        // Dispatches on mission_type. Each case interprets target_type in its own way: a building
        // type, a unit id, a resource type, a monster or camp level, a store or item id, or a buff
        // id.
        switch (mission_type)
        {

            case (int)MissionTypeConstans.MISSION_TYPE_BUILDING:

                // isUpgrade is true only for an existing building above level 0; it selects
                // whether gotoBuilding opens the slot menu.
                buildingVO = CityProxy.Instance.City.FindHighLevelBuildingByType(target_type);

                var isUpgrade = buildingVO != null && buildingVO.level > 0;
                // When no built building exists, a busy building worker constructing this type
                // gives the slot. A placeholder BuildingVO with only that slot set is made so that
                // gotoBuilding jumps there with the menu shown.
                if (buildingVO == null)
                {
                    var workers = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
                    if (workers != null && workers.Count > 0)
                    {
                        var busyBuildingWorker = workers.Find(w => w.isBusy && w.buildingWorker != null && w.buildingWorker.b_type == target_type);
                        if (busyBuildingWorker != null)
                        {
                            buildingVO = new GKClient.BuildingVO(CityProxy.Instance.City);
                            buildingVO.slot = busyBuildingWorker.buildingWorker.slot;
                            isUpgrade = true;
                        }
                    }
                }
                // With buildingVO still null, gotoBuilding falls back to GetTargetSlot, which
                // looks for an empty slot that suits this building type.
                gotoBuilding(buildingVO, buildingGDS, target_type, isUpgrade);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_RECRUIT://招兵
            case 21:
                // The hundreds digit of the unit id picks the training building: for example 302
                // gives 3, which is compared with the SubTypeTroop values. Ids of 500 or more go
                // to the walls. A value below 5 that matches no case does nothing.
                tText = target_type / 100;

                if (tText < 5)
                {
                    switch (tText)
                    {


                        case (int)SubTypeTroop.INFANTRY:
                            buildingVO = CityProxy.Instance.City.FindBarracksBuilding();
                            gotoBuilding(buildingVO, buildingGDS, (int)BUIDINGTYPE.BARRACKS, true);
                            break;

                        case (int)SubTypeTroop.RANGE:
                            buildingVO = CityProxy.Instance.City.FindRangeBuilding();
                            gotoBuilding(buildingVO, buildingGDS, (int)BUIDINGTYPE.RANGE, true);
                            break;

                        case (int)SubTypeTroop.CAVALRY:
                            buildingVO = CityProxy.Instance.City.FindStablesBuilding();
                            gotoBuilding(buildingVO, buildingGDS, (int)BUIDINGTYPE.STABLES, true);
                            break;

                        case (int)SubTypeTroop.CATAPULT:
                            buildingVO = CityProxy.Instance.City.FindChariotBuilding();
                            gotoBuilding(buildingVO, buildingGDS, (int)BUIDINGTYPE.CHARIOT, true);
                            break;

                    }
                }
                else
                {
                    buildingVO = CityProxy.Instance.City.getWallsBuilding();
                    gotoBuilding(buildingVO, buildingGDS, (int)BUIDINGTYPE.WALLS, true);
                }
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_TECHNOLOGY://研究
            case 22:
                // Research missions always open the college, whatever target_type holds.
                buildingVO = CityProxy.Instance.City.FindCollegeBuilding();
                gotoBuilding(buildingVO, buildingGDS, (int)BUIDINGTYPE.COLLEGE, true);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_GETMONSTER://怪
                taskGotoMonster(target_type);
                break;

            // Hero missions have no navigation target; the call does nothing.
            case (int)MissionTypeConstans.MISSION_TYPE_HERO:
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_ATTACK_PLAYER://攻击玩家
                taskGotoMap();
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_WIN_REDFLAG://打下一个城市(红旗)
                taskGotoMap();
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_JOIN_AN_ALLIANCE://加入兵团
                Utils.PressAllianceButton();
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_MAKE_RESOURCE://制造资源
                // target_type is cast straight to ResourceConstants. If no production building is
                // found, slot 100 is used, which is the first farm index in m_SlotsMap.
                buildingVO = GetBuildingVObyResrouceType((ResourceConstants)target_type);
                if (buildingVO != null)
                {
                    gotoBuilding(buildingVO, buildingGDS, target_type);
                }
                else
                {
                    gotoSlot(100);
                }

                break;

            case (int)MissionTypeConstans.MISSION_TYPE_COLLECT_RESOURCE://采集资源
                taskGotoResource(target_type);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_WALL_DEFENSE://城墙防御
                buildingVO = CityProxy.Instance.City.getWallsBuilding();
                gotoBuilding(buildingVO, buildingGDS, (int)BUIDINGTYPE.WALLS);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_TICK_OFF_TIMES://踢所有狗头
                taskGotoMap();
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_CHOOSE_MONSTER://挑战怪
                taskGotoMonster(target_type);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_CAMP:
                taskGotoCamp(target_type);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_ALLIANCE_CAMP:
                taskGotoAllianceCamp(target_type);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_BUILD_UNIT://盖建筑
                // Forcing null makes gotoBuilding search for an empty slot instead of jumping to
                // an existing building.
                buildingVO = null;
                gotoBuilding(buildingVO, buildingGDS, target_type);
                break;
            case (int)MissionTypeConstans.MISSION_TYPE_SPEEDUP://加速
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_BUY_PRODUCT:

                // Requires a storeGDS entry whose ID equals target_type; its TAB picks the tab
                // that the dialog opens on.
                var storeTabNumber = GDSManager.Instance.storeGDS.Find(f => f.ID == target_type).TAB;
                GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", storeTabNumber, "popbigtabwindow");
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_OPEN_BUFF:
                GKFrameManager.Instance.Show("playerbuffdialog", "player_buff_sub", target_type, "popwindow");
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_WISH:
                SendNotification(new WishingTreeNotifaction("move_to_wishtree"));
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_USE_ITEM:
                // A player who owns the item gets the dialog with no tab argument; otherwise the
                // dialog opens on the store tab that sells the item.
                if (ItemProxy.Instance.getPlayerItemVO(target_type) != null)
                {
                    GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", null, "popbigtabwindow");
                }
                else
                {
                    GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation",
                        GDSManager.Instance.storeGDS.Find(f => f.ID == target_type).TAB, "popbigtabwindow");
                }
                break;
            // Mission types without a case here produce a localized notice instead of any
            // navigation.
            default:
                string content = SELSAVIO.I18N.I18n.T("alert.notice.task.no.type");
                GKAlert.Show(content, SELSAVIO.I18N.I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2);
                break;
        }

    }

    public void taskGotoMonster(int target_type)
    {
        // The callback receives a coordinate pair. A value of -999 in either slot means no cell
        // was found, and the player is sent to the map scene instead. A null result does nothing.
        NetProxy.Instance.FindEntityCell((arg) =>
        {
            if (arg != null)
            {
                if (arg[0] != -999 && arg[1] != -999)
                {
                    MapProxy.Instance.GoToMap(arg[0], arg[1]);
                }
                else
                {
                    taskGotoMap();
                }
            }
        }, (int)MapObjType.MONSTER, target_type);
    }

    public void taskGotoResource(int target_type)
    {
        // Stays -1 when target_type is none of the five resources listed, and -1 is then passed on
        // as it is.
        int mapObjType = -1;
        switch ((ResourceConstants)target_type)
        {
            case ResourceConstants.FOOD:
                mapObjType = (int)MapObjType.FOOD;
                break;
            case ResourceConstants.WOOD:
                mapObjType = (int)MapObjType.WOOD;
                break;
            case ResourceConstants.STONE:
                mapObjType = (int)MapObjType.STONE;
                break;
            case ResourceConstants.ORE:
                mapObjType = (int)MapObjType.ORE;
                break;
            case ResourceConstants.GOLD:
                mapObjType = (int)MapObjType.GOLD;
                break;
        }

        // Unlike the monster and camp lookups, this one passes 0 as the last argument instead of
        // target_type. The result handling is identical.
        NetProxy.Instance.FindEntityCell(
            (arg) =>
            {
                if (arg != null)
                {
                    if (arg[0] != -999 && arg[1] != -999)
                    {
                        MapProxy.Instance.GoToMap(arg[0], arg[1]);
                    }
                    else
                    {
                        taskGotoMap();
                    }
                }
            }
            ,
            mapObjType
            ,
            0
        );
    }

    /**
     * NOTE 跳到营地
     * @param target_type camp等级
     */
    public void taskGotoCamp(int target_type)
    {
        // Same -999 convention as taskGotoMonster, here searching campsite objects.
        NetProxy.Instance.FindEntityCell((arg) =>
        {
            if (arg != null)
            {
                if (arg[0] != -999 && arg[1] != -999)
                {
                    //跳到地图的位置
                    MapProxy.Instance.GoToMap(arg[0], arg[1]);
                }
                else
                {
                    taskGotoMap();
                }
            }
        }, (int)MapObjType.CAMPSITE, target_type);
    }

    public void taskGotoAllianceCamp(int target_type)
    {
        // Same as taskGotoCamp, but searches alliance campsites.
        NetProxy.Instance.FindEntityCell((arg) =>
        {
            if (arg != null)
            {
                if (arg[0] != -999 && arg[1] != -999)
                {
                    MapProxy.Instance.GoToMap(arg[0], arg[1]);
                }
                else
                {
                    taskGotoMap();
                }
            }
        }, (int)MapObjType.ALLIANCE_CAMPSITE, target_type);
    }

    public static bool IsBanGoto(int MissionType)
    {
        // Returns false only for speed-up missions and true for every other mission type.
        if (MissionType == (int)MissionTypeConstans.MISSION_TYPE_SPEEDUP)
        {
            return false;
        }
        return true;
    }

    public string getRewardIcoString(TaskRewardType type)
    {
        // CLAN shares the gold icon, and any unlisted reward type falls back to the food icon.
        switch (type)
        {
            case TaskRewardType.EXP:
                return "ico_xp";
            case TaskRewardType.FOOD:
                return "ico_food";
            case TaskRewardType.WOOD:
                return "ico_wood";
            case TaskRewardType.STONE:
                return "ico_stone";
            case TaskRewardType.ORE:
                return "ico_ore";
            case TaskRewardType.SILVER:
                return "ico_sliver";
            case TaskRewardType.GOLD:
                return "ico_gold";
            case TaskRewardType.CLAN:
                return "ico_gold";
            case TaskRewardType.ALLIANCE_GIFT:
                return "ico_store";
            case TaskRewardType.LOYALTY:
                return "common_sliver";
            case TaskRewardType.FUND:
                return "common_gold";
            default:
                return "ico_food";
        }
    }

    public string getTaskIcoSpriteName(GKClient.TaskVO taskVO, bool isPrizeOptimize = true)
    {
        return getTaskIconSpriteName(getTaskGDS(taskVO, isPrizeOptimize));
    }

    private string getTaskIconSpriteName(TaskGDS taskGDS)
    {
        // A missing template gets the building icon instead of reaching the mission-type switch.
        if (taskGDS == null)
        {
            return "ico_task_building";
        }

        return getTaskIcoSpriteName(taskGDS.mission_type);
    }

    public string getTaskIcoSpriteName(int miss_type)
    {
        string spriteName = null;
        // Many mission types share "ico_task_building"; codes not listed fall to
        // "write_recommend". Case 21 and case 22 mirror the groupings used in taskGoto.
        switch (miss_type)
        {

            case (int)MissionTypeConstans.MISSION_TYPE_BUILDING:

                spriteName = "ico_task_building";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_RECRUIT://招兵
            case 21:
                spriteName = "ico_task_troop";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_TECHNOLOGY://研究
            case 22:
                spriteName = "ico_task_research";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_GETMONSTER://怪
                spriteName = "ico_task_killmonster";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_HERO:
                spriteName = "ico_task_herolevel";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_ATTACK_PLAYER://攻击玩家
                spriteName = "ico_task_killenemy";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_WIN_REDFLAG://打下一个城市(红旗)
                spriteName = "ico_task_castlevictory";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_JOIN_AN_ALLIANCE://加入兵团
                spriteName = "ico_task_joinalliance";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_MAKE_RESOURCE://制造资源
                spriteName = "ico_task_resproduction";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_COLLECT_RESOURCE://采集资源
                spriteName = "ico_task_rescollect";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_WALL_DEFENSE://城墙防御
                spriteName = "ico_task_walldefense";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_TICK_OFF_TIMES://踢所有狗头
                spriteName = "ico_task_scottimes";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_CHOOSE_MONSTER://挑战怪
                spriteName = "ico_task_killmonster";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_BUILD_UNIT://盖建筑
                spriteName = "ico_task_building";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_SPEEDUP://加速
                spriteName = "ico_task_building";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_BUY_PRODUCT://购买
                spriteName = "ico_task_building";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_OPEN_BUFF://开buff
                spriteName = "ico_task_building";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_WISH://愿望
                spriteName = "ico_task_building";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_USE_ITEM://使用道具
                spriteName = "ico_task_building";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_CAMP:
                spriteName = "ico_task_camp";
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_ALLIANCE_CAMP:
                spriteName = "ico_task_alliance_camp";
                break;
            default:
                spriteName = "write_recommend";
                break;
        }
        return spriteName;
    }

    public string getTaskDesc(int MISSION_TYPE, int TYPE_TARGET, int COUNT)
    {
        BuildingGDS buildingGDS = null;
        UnitsGDS unitsGDS = null;
        ResearchGDS researchGDS = null;
        string desc = null;

        // Each case fills the named placeholders that its localization template expects. COUNT
        // means a level for building, research and hero missions, minutes for speed-up, defense
        // for walls, and a count elsewhere.
        Dictionary<string, object> tParams = new Dictionary<string, object>();

        switch (MISSION_TYPE)
        {
            case (int)MissionTypeConstans.MISSION_TYPE_BUILDING:
                buildingGDS = GDSManager.Instance.GetBuildingGDS(TYPE_TARGET);
                tParams["building"] = getBuildingName(buildingGDS);
                tParams["level"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.building", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_RECRUIT://招兵
            case 21:
                // Requires a units entry with this ID. The troop or trap wording follows the same
                // hundreds-digit rule as taskGoto, for example 502 gives 5 and selects
                // "task.desc.trap".
                unitsGDS = GDSManager.Instance.unitsGDS.Find(unit => unit.ID == TYPE_TARGET);
                tParams["count"] = COUNT;
                tParams["unitname"] = SELSAVIO.I18N.I18n.T("troops." + unitsGDS.ID + ".name");
                if (TYPE_TARGET / 100 < 5)
                {
                    desc = SELSAVIO.I18N.I18n.T("task.desc.troop", tParams);
                }
                else
                {
                    desc = SELSAVIO.I18N.I18n.T("task.desc.trap", tParams);
                }
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_TECHNOLOGY://研究
            case 22:
                // The research table is indexed by the id as a string, so the entry for
                // TYPE_TARGET must exist.
                researchGDS = GDSManager.Instance.researchGDS[TYPE_TARGET.ToString()];
                tParams["research"] = SELSAVIO.I18N.I18n.T(researchGDS.NAME);
                tParams["level"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.research", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_GETMONSTER://怪
                tParams["level"] = TYPE_TARGET;
                tParams["count"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.kill_monster", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_HERO:
                tParams["level"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.hero_level", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_ATTACK_PLAYER://攻击玩家
                tParams["count"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.kill_enemy", tParams);

                break;

            case (int)MissionTypeConstans.MISSION_TYPE_WIN_REDFLAG://打下一个城市(红旗)
                tParams["count"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.castle_victory", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_JOIN_AN_ALLIANCE://加入兵团
                desc = string.Format(SELSAVIO.I18N.I18n.T("task.desc.join_alliance"));

                break;

            case (int)MissionTypeConstans.MISSION_TYPE_MAKE_RESOURCE://制造资源
                tParams["building"] = Utils.getResourceTypeName(TYPE_TARGET);
                tParams["count"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.resource_production", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_COLLECT_RESOURCE://采集资源
                tParams["count"] = COUNT;
                tParams["resource"] = Utils.getResourceTypeName(TYPE_TARGET);

                desc = SELSAVIO.I18N.I18n.T("task.desc.resource_collect", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_WALL_DEFENSE://城墙防御
                tParams["defense"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.wall_defense", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_TICK_OFF_TIMES://踢所有狗头
                tParams["count"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.scout_times", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_CHOOSE_MONSTER://挑战怪
                tParams["level"] = TYPE_TARGET;
                tParams["count"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.attack_monster", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_BUILD_UNIT://盖建筑
                buildingGDS = GDSManager.Instance.GetBuildingGDS(TYPE_TARGET);
					
                tParams["building"] = getBuildingName(buildingGDS);
                tParams["count"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.build_building", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_SPEEDUP://加速
                // Some cases pass the count as a string and others as an int; the localization
                // call receives whichever is stored.
                tParams["minute"] = COUNT.ToString();

                desc = SELSAVIO.I18N.I18n.T("task.desc.speed_up", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_BUY_PRODUCT://购买
                tParams["count"] = COUNT.ToString();
                tParams["item"] = ItemProxy.Instance.getGdsItemVO(TYPE_TARGET).name;

                desc = SELSAVIO.I18N.I18n.T("task.desc.buy_item", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_OPEN_BUFF://开buff
                tParams["buff"] = BuffProxy.Instance.getBuffName(TYPE_TARGET);
                desc = SELSAVIO.I18N.I18n.T("task.desc.open_buff", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_WISH://愿望
                tParams["count"] = COUNT.ToString();
                desc = SELSAVIO.I18N.I18n.T("task.desc.wish", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_USE_ITEM://使用道具
                tParams["count"] = COUNT.ToString();
                tParams["item"] = ItemProxy.Instance.getGdsItemVO(TYPE_TARGET).name;
                desc = SELSAVIO.I18N.I18n.T("task.desc.use_item", tParams);
                break;

            case (int)MissionTypeConstans.MISSION_TYPE_CAMP:
                tParams["level"] = TYPE_TARGET;
                tParams["count"] = COUNT;

                desc = SELSAVIO.I18N.I18n.T("task.desc.camp", tParams);
                break;
            default:
                // Mission types with no case here, including ALLIANCE_CAMP, produce a plain
                // "error" string built from the target and count.
                desc = string.Format("error {0}--{1}", TYPE_TARGET, COUNT);
                break;
        }
        return desc;
    }

    public string getTaskDesc(TaskGDS taskGDS)
    {
        if (taskGDS == null)
        {
            // Returned when no template is available, for example when getTaskGDS found neither a
            // prize nor a current template.
            return "Error Quest";
        }
        return getTaskDesc(taskGDS.mission_type, taskGDS.type_target, taskGDS.count);
    }

    public void taskGotoBuilding(int slot, bool isShowMenu = false)
    {
        // Showing the menu uses GotoSlotNotication. Otherwise MoveSlotNotication moves to the slot
        // with argument 1 and an empty completion callback.
        if (isShowMenu)
        {
            SendNotification(new GotoSlotNotication(slot));
        }
        else
        {
            SendNotification(new MoveSlotNotication(slot, 1, () =>
            {
            }));
        }
    }

    public void showTaskCompleteToaster(int mission_finish_id, bool isSpecialTask = false, int type = 1)
    {
        Dictionary<string, object> tParams = new Dictionary<string, object>();
        // The template is looked up in the collected taskGDS registry through Instance. If none
        // matches mission_finish_id, the time-task label from isSpecialTask and type is used
        // instead.
        var tGDS = Instance.taskGDS.Find(t => t.mission_id == mission_finish_id);
        if (tGDS != null)
        {
            tParams["quest"] = getTaskDesc(tGDS);
        }
        else
        {
            tParams["quest"] = getTimeTaskType(isSpecialTask, type);
        }
        // Both branches above set "quest", so this check always passes.
        if (tParams.Count > 0)
        {
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.quest.quest_finished", tParams), "ico_quest");
        }
    }


    public void taskGotoMap(){
        SceneProxy.Instance.ChangeScene(SceneState.MAP);
    }

    public void gotoBuilding(GKClient.BuildingVO buildingVO, BuildingGDS buildingGDS, int type_id, bool isShowMenu = false)
    {
        // An existing building is reached through its own slot. Otherwise GetTargetSlot is called
        // with isUpgrade false, which looks for slots whose building type_id is -1.
        if (buildingVO != null)
        {
            taskGotoBuilding(buildingVO.slot, isShowMenu);
        }
        else
        {
            Slot slot = GetTargetSlot(type_id);
            if (slot != null)
            {
                int slotId = slot.Id;
                // Only moves to the slot and never opens the menu; if no slot is found, nothing
                // happens.
                SendNotification(new MoveSlotNotication(slotId, 1, () =>
                {
                }));
            }
        }
    }

    private void gotoSlot(int slotIndex)
    {
        // Moves to a raw slot index with no check that a Slot with that id exists.
        SendNotification(new MoveSlotNotication(slotIndex, 1, () =>
        {
        }));
    }


    public Slot GetTargetSlot(int buildingType, bool isUpgrade = false)
    {
        // buildingTypeToSearch is the real type when upgrading and -1 otherwise, so a non-upgrade
        // search matches only slots whose building type_id is -1.
        string buildingName = BuildingQuestTutorialTask.GetBuildingNameFromGDS(buildingType);
        var buildingTypeToSearch = isUpgrade ? buildingType : -1;
        // First throws when no group contains buildingName, so the name must be one of the
        // m_SlotsMap keys. The group found bounds the search: for "farm" the valid indexes are 100
        // to 119 and the preferred ones are 100 to 104.
        var slotsMaps = m_SlotsMap.First(arg => arg.ContainsKey(buildingName));
        var validSlotIndexes = slotsMaps.Values.SelectMany(arg => arg);
        var recommendedSlotIndexes = slotsMaps[buildingName];

        // Scans every Slot object in the scene. It keeps those whose GameObject name parses as an
        // integer, whose building type matches, and whose index lies in the group. The query is
        // lazy and runs only when FirstOrDefault enumerates it.
        var matchingSlots = MonoBehaviour
                .FindObjectsOfType(typeof(Slot))
                .Cast<Slot>()
                .Where(arg => Utils.IsInt(arg.name) && arg.Building.type_id == buildingTypeToSearch && validSlotIndexes.Contains(int.Parse(arg.name)));
        // Takes the first matching slot in one of the preferred indexes. Quarry and mine have
        // empty preferred lists, so they always reach the fallback below.
        var chosenSlot = matchingSlots.FirstOrDefault(arg => recommendedSlotIndexes.Contains(int.Parse(arg.name
        )));

        // Fallback when no preferred slot fits. Inner-city names (0) take the first ground slot
        // with Id below 100, and outer names (1) the first ground slot with Id 100 or more. Names
        // not in the table leave the result null.
        if (chosenSlot == null && buildingName != null)
        {
            var slotsSearchParam = new Dictionary<string, int>
            {
                { "castle", 0 },
                { "walls", 0 },
                { "watchtower", 0 },
                { "drillgrounds", 0 },
                { "chariot", 0 },
                { "range", 0 },
                { "barracks", 0 },
                { "market", 0 },
                { "blacksmith", 0 },
                { "depot", 0 },
                { "college", 0 },
                { "hospital", 0 },
                { "stables", 0 },
                { "embassy", 0 },
                { "hallofwar", 0 },
                { "miracle", 0 },

                { "farm", 1 },
                { "loggingcamp", 1 },
                { "quarry", 1 },
                { "mine", 1 },
                { "militarytent", 1 },
                { "medicaltent", 1 },
            };
            int findType;
            if (slotsSearchParam.TryGetValue(buildingName, out findType))
            {
                switch (findType)
                {
                    case 0:
                        {
                            chosenSlot = MainGame.Instance.city.Slots.Find(s => s.Id < 100 && s.isGround);
                            break;
                        }
                    case 1:
                        {
                            chosenSlot = MainGame.Instance.city.Slots.Find(s => s.Id >= 100 && s.isGround);
                            break;
                        }
                }

            }
        }

        return chosenSlot;
    }

    /// <summary>
    /// Two groups: inner-city buildings, each with a single index from 0 to 15, and outer resource
    /// and tent buildings sharing indexes 100 to 119. Keys must match the names returned by
    /// GetBuildingNameFromGDS.
    /// </summary>
    private readonly static List<Dictionary<string, List<int>>> m_SlotsMap = new List<Dictionary<string, List<int>>>
    {
        new Dictionary<string,List<int>>
        {
            { "castle",new List<int> {0} },
            { "walls",new List<int> {1} },
            { "watchtower",new List<int> {2} },
            { "drillgrounds",new List<int> {3} },
            { "chariot",new List<int> {4} },
            { "range",new List<int> {5} },
            { "barracks",new List<int> {6} },
            { "market",new List<int> {7} },
            { "blacksmith",new List<int> {8} },
            { "depot",new List<int> {9} },
            { "college",new List<int> {10} },
            { "hospital",new List<int> {11} },
            { "stables",new List<int> {12} },
            { "embassy",new List<int> {13} },
            { "hallofwar",new List<int> {14} },
            { "miracle",new List<int> {15} },
        },
        new Dictionary<string,List<int>>
        {
            { "farm", new List<int> {100,101,102,103,104} },
            { "loggingcamp", new List<int> {110,111,112,113,114} },
            { "quarry", new List<int> {} },
            { "mine", new List<int> {} },
            { "militarytent", new List<int> {105,106,107,108,109} },
            { "medicaltent", new List<int> {115,116,117,118,119} },
        }
    };

    private string getBuildingName(BuildingGDS buildingGDS)
    {
        // Builds the localization key from the template's TYPE in lower case; the template must be
        // non-null.
        return SELSAVIO.I18N.I18n.T("building." + buildingGDS.TYPE.ToLower() + ".name");
    }

    public GKClient.BuildingVO GetBuildingVObyResrouceType(ResourceConstants type)
    {
        GKClient.BuildingVO buildingVO = null;
        // Types other than the five cases, for example GOLD, return null, and taskGoto then moves
        // to slot 100.
        switch (type)
        {
            case ResourceConstants.WOOD:
                buildingVO = CityProxy.Instance.City.FindBuildingVOByType((int)BUIDINGTYPE.LOGGINGCAMP);
                break;
            case ResourceConstants.FOOD:
                buildingVO = CityProxy.Instance.City.FindBuildingVOByType((int)BUIDINGTYPE.FARM);
                break;
            case ResourceConstants.STONE:
                buildingVO = CityProxy.Instance.City.FindBuildingVOByType((int)BUIDINGTYPE.QUARRY);
                break;
            case ResourceConstants.ORE:
                buildingVO = CityProxy.Instance.City.FindBuildingVOByType((int)BUIDINGTYPE.MINE);
                break;
            case ResourceConstants.ANY:
                // ANY tries logging camp, farm, quarry and mine in that order and returns the
                // first building found.
                buildingVO = CityProxy.Instance.City.FindBuildingVOByType((int)BUIDINGTYPE.LOGGINGCAMP);
                if (buildingVO == null)
                {
                    buildingVO = CityProxy.Instance.City.FindBuildingVOByType((int)BUIDINGTYPE.FARM);
                    if (buildingVO == null)
                    {
                        buildingVO = CityProxy.Instance.City.FindBuildingVOByType((int)BUIDINGTYPE.QUARRY);
                        if (buildingVO == null)
                        {
                            buildingVO = CityProxy.Instance.City.FindBuildingVOByType((int)BUIDINGTYPE.MINE);
                        }
                    }
                }
                break;
        }
        return buildingVO;
    }

    // 每日联盟任务相关接口

    public void initPlayerTimeTasks(List<GKServer.ApiAllianceTaskVO> datas, List<GKServer.GDSAllianceTaskVO> gds_list, int type)
    {
        // An unknown type code gives a null list and a silent return.
        var timeTaskList = getTimeTaskList(type);
        if (timeTaskList == null)
        {
            return;
        }
        int size = datas.Count;
        // Pairs datas[i] with gds_list[i], so gds_list must be at least as long as datas. Items
        // are appended without clearing, sorting or sending a notification.
        for (int index = 0; index < size; ++index)
        {
            var data = datas[index];
            var gds = gds_list[index];
            timeTaskList.Add(new GKClient.AllianceTaskVO(data, gds));
        }
    }

    public void updatePlayerTimeTasks(List<GKServer.ApiAllianceTaskVO> datas, List<GKServer.GDSAllianceTaskVO> gds_list, int type)
    {
        var timeTaskList = getTimeTaskList(type);
        if (timeTaskList == null)
        {
            return;
        }
        int size = datas.Count;
        GKClient.AllianceTaskVO tmpVO = null;
        int index = 0;
        // bkindex is a write cursor: every non-collected record claims the next position, and
        // whatever remains past the cursor is trimmed at the end.
        int bkindex = 0;
        int tindex = 0;
        for (; index < size; ++index)
        {
            var data = datas[index];
            // Collected records are skipped, so their tasks are never moved into the kept prefix
            // and are removed by the trim, unless another record's placement brings them into it.
            if (data.status == (int)TimeTaskState.COLLECTED)
            {
                continue;
            }

            var gds = gds_list == null ? null : gds_list[index];

            // An existing task with the same pos is swapped into the cursor position and reseeded.
            // For example, with [A pos1, B pos2, C pos3] and records for pos3 then pos1, C is
            // swapped to the front, A is swapped to index 1, and the trim leaves [C, A].
            tindex = timeTaskList.FindIndex(t => t.pos == data.pos);
            if (tindex >= 0)
            {
                if (bkindex != tindex)
                {
                    tmpVO = timeTaskList[bkindex];
                    timeTaskList[bkindex] = timeTaskList[tindex];
                    timeTaskList[tindex] = tmpVO;
                }
                timeTaskList[bkindex].Seed(data, gds);
            }
            else
            {
                // A new pos without a template is not inserted, yet the cursor still advances, so
                // the object already at that position is kept.
                if (gds != null)
                {
                    tmpVO = new GKClient.AllianceTaskVO(data, gds);
                    if (bkindex >= timeTaskList.Count)
                    {
                        timeTaskList.Add(tmpVO);
                    }
                    else
                    {
                        timeTaskList.Insert(bkindex, tmpVO);
                    }
                }
            }
            bkindex++;
        }
        if (bkindex < timeTaskList.Count)
        {
            timeTaskList.RemoveRange(bkindex, timeTaskList.Count - bkindex);
        }
        // Sorted only after trimming, and the notification follows so listeners see the final
        // order.
        sortPlayerTimeTasks(timeTaskList);
        SendNotification(new DefaultNotication("updateAllianceTaskListNotification"));
    }

    public void updatePlayerTimeTask(GKServer.ApiAllianceTaskVO data, GKServer.GDSAllianceTaskVO gds, int type)
    {
        var timeTaskList = getTimeTaskList(type);
        if (timeTaskList == null)
        {
            return;
        }
        var vo = timeTaskList.Find(t => t.pos == data.pos);
        // A collected record removes the task, a new pos adds it, and an existing pos is reseeded.
        // Unlike the bulk update, no notification is sent.
        if (data.status == (int)TimeTaskState.COLLECTED)
        {
            if (vo != null)
            {
                timeTaskList.Remove(vo);
            }
        }
        else if (vo == null)
        {
            timeTaskList.Add(new GKClient.AllianceTaskVO(data, gds));
        }
        else
        {
            vo.Seed(data, gds);
        }
        sortPlayerTimeTasks(timeTaskList);
    }

    public void updateTimeTaskRefreshTime(int time, int type)
    {
        // type is not used; every list shares the single refreshTime field.
        refreshTime = time;
    }
    public int getTimeTaskRefreshTime(int type)
    {
        return refreshTime;
    }

    public void sortPlayerTimeTasks(List<GKClient.AllianceTaskVO> timeTaskList)
    {
        // Order: opened tasks before closing tasks. Among opened tasks with the same status,
        // completed ones come first, then lower pos. Among closing tasks with the same status,
        // special before normal, then higher limit_help, then lower pos. Other pairs compare as 0,
        // and List.Sort is not stable, so their relative order may change.
        timeTaskList.Sort(delegate (GKClient.AllianceTaskVO t1, GKClient.AllianceTaskVO t2)
          {
              if (t1.isTaskOpened() && t2.isTaskClosing())
              {
                  return -1;
              }
              else if (t1.isTaskClosing() && t2.isTaskOpened())
              {
                  return 1;
              }
              else if (t1.Api.status == t2.Api.status)
              {
                  if (t1.isTaskOpened() && t2.isTaskOpened())
                  {
                      if (t1.isTaskCompleted() && !t2.isTaskCompleted())
                      {
                          return -1;
                      }
                      else if (!t1.isTaskCompleted() && t2.isTaskCompleted())
                      {
                          return 1;
                      }
                      else
                      {
                          if (t1.pos < t2.pos)
                          {
                              return -1;
                          }
                          else if (t1.pos > t2.pos)
                          {
                              return 1;
                          }
                      }
                  }
                  if (t1.isTaskClosing() && t2.isTaskClosing())
                  {
                      if (t1.isSpecialTask() && t2.isNormalTask())
                      {
                          return -1;
                      }
                      else if (t1.isNormalTask() && t2.isSpecialTask())
                      {
                          return 1;
                      }
                      else
                      {
                          if (t1.Gds.limit_help > t2.Gds.limit_help)
                          {
                              return -1;
                          }
                          else if (t1.Gds.limit_help < t2.Gds.limit_help)
                          {
                              return 1;
                          }
                          else
                          {
                              if (t1.pos < t2.pos)
                              {
                                  return -1;
                              }
                              else if (t1.pos > t2.pos)
                              {
                                  return 1;
                              }
                          }
                      }
                  }
              }
              return 0;
          });
    }

    public List<GKClient.AllianceTaskVO> getTimeTaskList(int type)
    {
        List<GKClient.AllianceTaskVO> timeTaskList = null;
        // Maps the PERSONAL, ALLIANCE and PREMIUM codes to the three lists; any other code returns
        // null, which every caller here checks.
        if (type == (int)AllianceTaskDailyRewardsType.PERSONAL)
        {
            timeTaskList = _personalTaskList;
        }
        else if (type == (int)AllianceTaskDailyRewardsType.ALLIANCE)
        {
            timeTaskList = _allianceTaskList;
        }
        else if (type == (int)AllianceTaskDailyRewardsType.PREMIUM)
        {
            timeTaskList = _vipTaskList;
        }
        return timeTaskList;
    }

    public List<GKClient.AllianceTaskVO> getPlayerPersonalTasks()
    {
        // Returns the live list, created on first access, for direct reads by callers.
        return _personalTaskList;
    }

    public List<GKClient.AllianceTaskVO> getPlayerAllianceTasks()
    {
        return _allianceTaskList;
    }

    public List<GKClient.AllianceTaskVO> getPlayerVipTasks()
    {
        return _vipTaskList;
    }

    public string getTimeTaskType(GKClient.AllianceTaskVO taskVO)
    {
        // Without a template there is no type to name, so a fixed error label is returned.
        if (taskVO.Gds == null)
        {
            return "Error Quest";
        }
        return getTimeTaskType(taskVO.isSpecialTask(), taskVO.Gds.type);
    }

    #region 战役任务

    private string getTimeTaskType(bool isSpecialTask, int type)
    {
        if (isSpecialTask)
        {
            return SELSAVIO.I18N.I18n.T("common.special_quest");
        }
        // The key is "common." plus the enum member name in lower case. A code that is not a
        // defined member makes ToString return the number, which then becomes part of the key.
        return SELSAVIO.I18N.I18n.T("common." +((AllianceTaskType)type).ToString().ToLower());
    }

    public string getTimeTaskIcoSpriteName(GKClient.AllianceTaskVO taskVO)
    {
        if (taskVO.Gds == null)
        {
            return "ico_task_base_quest";
        }
        return getTimeTaskIconSpriteName(taskVO.Gds.type);
    }

    private string getTimeTaskIconSpriteName(int type)
    {
        // Builds the icon name the same way: the enum name in lower case, appended to "ico_task_".
        return "ico_task_" + ((AllianceTaskType)type).ToString().ToLower();
    }

    public string getTimeTaskBorderSpriteName(GKClient.AllianceTaskVO taskVO)
    {
        if (taskVO.Gds == null)
        {
            return "ico_task_bg_common";
        }
        // Special tasks get their own border; tasks without a template get the common border.
        return taskVO.isSpecialTask() ? "ico_task_bg_special" : "ico_task_bg_common";
    }

    #endregion

    public int getBaseRefreshMissionQuest()
    {
        // Reads the config once and caches it. A missing key gives 100. A value that fails to
        // parse leaves 0, because TryParse writes 0 on failure, so the lookup and the log message
        // repeat on the next call.
        if (baseRefreshMissionQuest == 0)
        {
            // 101010
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigConstants.TASK_REFRESH_ACTION))
            {
                if (!int.TryParse(GDSManager.Instance.gameconfigGDS[GameConfigConstants.TASK_REFRESH_ACTION], out baseRefreshMissionQuest))
                {
                    UnityEngine.Debug.Log("-----Get Base Refresh Mission Quest error!");
                }
            }
            else
            {
                baseRefreshMissionQuest = 100;
            }
        }
        return baseRefreshMissionQuest;
    }

    public bool HaveClaimTask {
        get{
            bool tHaveClaimTask = false;
            // True when any main task is completed. Only when none is, the alliance time-task list
            // is checked; the personal and premium lists are never consulted.
            var vo = getPlayerTasks().Find(t => t.isTaskCompleted());
            tHaveClaimTask = vo != null;
            if (vo == null) {
                var tVo = getPlayerAllianceTasks().Find(t => t.isTaskCompleted());
                tHaveClaimTask = tVo != null;
            }
            return tHaveClaimTask;
        }
    }

    public bool isTaskCompleted(GKClient.TaskVO taskVO)
    {
        // A task counts as completed when its prize id qualifies, even if its status is not
        // COMPLETED.
        return isPrizedID(taskVO) || taskVO.ApiTaskVO.status == (int)TaskState.COMPLETED;
    }

    public int getCompletedTaskId(GKClient.TaskVO taskVO)
    {
        return getCompletedTaskId(taskVO.prizeId, taskVO.id);
    }

    public int getCompletedTaskId(int prizeId, int id)
    {
        // For example, prizeId 7 and id 9 give 7, while prizeId 0 gives id.
        return isPrizedID(prizeId, id) ? prizeId : id;
    }

    public bool isPrizedID(GKClient.TaskVO taskVO)
    {
        return isPrizedID(taskVO.prizeId, taskVO.id);
    }

    public bool isPrizedID(int prizeId, int id)
    {
        // Requires prizeId strictly between 0 and id: prizeId 9 with id 9 gives false.
        return (prizeId > 0 && prizeId < id);
    }

    public bool isRecommend(TaskGDS taskGDS)
    {
        // A null template is never recommended, so tasks without a current template are left out
        // of getPlayerRecommendedTask.
        return taskGDS != null && taskGDS.classification == (int)TaskClassificationType.RECOMMEND;
    }
}
