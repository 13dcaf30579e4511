/*
 * Decides when to start step-by-step tutorial highlights that lead the player to a quest, and
 * defines the task classes that hold those steps. The mediator reacts to two inactivity events
 * from its QuestTutorialMonitor view and to notifications. Each path first checks that the castle
 * level is low, the quest panel is shown, no window, city menu or quick window is open, and no
 * tutorial task is running. CheckIfStartTutorial picks a quest and keeps its TaskGDS in
 * m_CurrentTaskGDS. It skips the quest while the matching workers are busy, otherwise builds the
 * mapped task class by reflection and passes it to TutorialProxy.StartTask.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine.Purchasing;

public class QuestTutorialMonitorMediator : Mediator {

  public new const string NAME = "questTutorialMonitor";
	/// <summary>
	/// Maps a quest mission_type to its tutorial task class; types not listed get no tutorial.
	/// Every class here needs a (TaskGDS, bool) constructor, because instances come from
	/// Activator.CreateInstance with those two arguments. Keys 21 and 22 share the troop and
	/// research classes and are tested beside the recruit and technology types below.
	/// </summary>
	static private readonly Dictionary<int, System.Type> m_QuestTutorialTaskClassMap = new Dictionary<int, Type> {
		{ (int)MissionTypeConstans.MISSION_TYPE_BUILDING, typeof(BuildingQuestTutorialTask) },
    { (int)MissionTypeConstans.MISSION_TYPE_RECRUIT, typeof(TroopQuestTutorialTask) },
    { (int)MissionTypeConstans.MISSION_TYPE_TECHNOLOGY, typeof(ResearchQuestTutorialTask) },
    { (int)MissionTypeConstans.MISSION_TYPE_BUILD_UNIT, typeof(BuildingQuestTutorialTask) },
    { 21, typeof(TroopQuestTutorialTask) },
    { 22, typeof(ResearchQuestTutorialTask) },
  };

  /// <summary>
  /// Set by CheckIfStartTutorial whenever it picks a quest, even if it then starts nothing;
  /// OnInitBuildingSlotMarker reads it later to find the slot to mark.
  /// </summary>
  private TaskGDS m_CurrentTaskGDS = null;
  /// <summary>
  /// Task from the latest "TASK_GOTO" notification; it stays set after use.
  /// </summary>
  private TaskVO m_CurrentTaskVO = null;
	/// <summary>
	/// Kept so the next marker request can destroy it before adding another.
	/// </summary>
	private TutorialSlotTargetMarker m_CurrentMarker = null;

  public QuestTutorialMonitorMediator(QuestTutorialMonitor monitor) : base( NAME, monitor ) {}

  /// <summary>
  /// OnRemove detaches these same handlers; without that the view's events would keep holding
  /// delegates to a removed mediator.
  /// </summary>
  public  override void OnRegister() {
    base.OnRegister();
    Monitor.OnInactivityTimeElapsed += OnInactivityTimeElapsed;
    Monitor.OnInactivityMonitorElapsed += OnInactivityMonitorElapsed;
  }

  public  override void OnRemove() {
    base.OnRemove();
    Monitor.OnInactivityTimeElapsed -= OnInactivityTimeElapsed;
    Monitor.OnInactivityMonitorElapsed -= OnInactivityMonitorElapsed;
  }

  private void OnInactivityTimeElapsed() {
    CheckIfStartTutorial();
  }

  /// <summary>
  /// Starts the claim-quest tutorial on monitor inactivity. It gives up above castle level 6 rather
  /// than 10, finds the UI through MainGame.Instance rather than FindObjectOfType, and looks at no
  /// quest or worker.
  /// </summary>
  private void OnInactivityMonitorElapsed()
  {
     	TutorialProxy tp = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
		if(CityProxy.Instance.City.getCastleBuilding().level > 6)
			return;
		if(!MainGame.Instance.chrome.left.quest.activeInHierarchy)
			return;
		if(MainGame.Instance.frame.HaveOpenWindows)
			return;
       MenuList menulist = MainGame.Instance.currentMenuList;
	       if(menulist != null && menulist.inWhere == MenuList.IN_WHERE.IN_CITY && menulist.Visible)
				return;
		if(QuickWindow.instance.IsShowUI)
			return;
		
	   if(tp.CurrentTask != null)
	   		return;	   		      
		
		// Flags as default only the highlight prefab whose ID is "AbordableDefault" and clears the
		// flag on all the others. Each entry is copied out, changed and stored back into the list.
		List<TutorialView.HighlightPrefab> list = TutorialView.Instance.HighlightPrefabs;
		for(int i =0; i < list.Count; i ++ )
		{
			TutorialView.HighlightPrefab hp = list[i];
			hp.IsDefault = (hp.ID == "AbordableDefault");
			list[i] = hp;
		}
		tp.StartTask(new ClaimQuestTutorialTask(), true);
  }

  public   override IDictionary<string, Action<INotification>> ListNotificationInterests() {
    IDictionary<string, Action<INotification>> returnValue = base.ListNotificationInterests();

    returnValue.Add(BuildingQuestTutorialTask.NotificationNames.INIT_BUILD_SLOT_MARKER_NOTE_NAME, (arg) => { OnInitBuildingSlotMarker(); });
    // The upgrade variant passes isUpgrade true through to TaskProxy.GetTargetSlot.
    returnValue.Add(BuildingQuestTutorialTask.NotificationNames.INIT_UPGRADE_SLOT_MARKER_NOTE_NAME, (arg) => { OnInitBuildingSlotMarker(true); });
    // Runs the start check with skipQuestHUDHightlight true, so the task just stored is used
    // instead of the recommended one and the QuestHUDLabel step is left out.
    returnValue.Add("TASK_GOTO", (arg) => {
			m_CurrentTaskVO = ((TaskNotification)arg).taskVO;
			CheckIfStartTutorial(true);
		});
		returnValue.Add("finishFTE", (arg) => {Monitor.ModifyFTERate(); } );
    return returnValue;
  }

  /// <summary>
  /// The flag picks the quest source: false uses the recommended task, true uses m_CurrentTaskVO.
  /// The flag is also handed to the task constructor, where true drops the opening QuestHUDLabel
  /// step. Every failed gate returns silently, so a call may start nothing.
  /// </summary>
  private void CheckIfStartTutorial(bool skipQuestHUDHightlight = false) {
	CityProxy cp = Facade.RetrieveProxy("CityProxy") as CityProxy;
	if(cp.City.getCastleBuilding().level > 10)
    	return;
	if(!MonoBehaviour.FindObjectOfType<Chrome>().left.quest.activeInHierarchy)
		return;
	if(MonoBehaviour.FindObjectOfType<GKFrame>().HaveOpenWindows)
			return;
	MenuList menulist = MonoBehaviour.FindObjectOfType<MenuList>();
    if(menulist != null && menulist.inWhere == MenuList.IN_WHERE.IN_CITY && menulist.Visible)
		return;
	if(QuickWindow.instance.IsShowUI)
		return;
	
    TutorialProxy tp = Facade.RetrieveProxy("Tutorial") as TutorialProxy;
    if (tp.CurrentTask != null) return;
    if(!skipQuestHUDHightlight) {
        TaskVO tvo = TaskProxy.getPlayerRecommendedTask(true);
        if (tvo == null) return;
        if (TaskProxy.Instance.isTaskCompleted(tvo)) return;
        // Completion was checked on the task returned for argument true, but the GDS kept comes
        // from the call with argument false.
        m_CurrentTaskGDS = TaskProxy.getPlayerRecommendedTask(false).TaskGDS;        
    } else {
        if (m_CurrentTaskVO == null) return;
        if (TaskProxy.Instance.isTaskCompleted(m_CurrentTaskVO)) {
            return;
        }
        m_CurrentTaskGDS = m_CurrentTaskVO.TaskGDS;
    }
    int type = m_CurrentTaskGDS.mission_type;
    if (!m_QuestTutorialTaskClassMap.ContainsKey(type)) return;
    // Building quests wait while any building worker is busy, and for some targets while a related
    // worker is busy or there is nowhere to build.
    if (type == (int)MissionTypeConstans.MISSION_TYPE_BUILDING || type == (int)MissionTypeConstans.MISSION_TYPE_BUILD_UNIT) {
			
			if(AreWorkersBusy(WorkerType.BUILDING))
				return;

			BuildingConstants targetType = (BuildingConstants)m_CurrentTaskGDS.type_target;  
			WorkerType targetWorker = WorkerType.BARRACKS;
			bool checkTrainWorker = false;
			// Training buildings and walls choose a worker type to check after the switch.
			// Resource buildings and tents check slot state here. Watchtower, depot and any other
			// target add no check.
			switch (targetType)	{
           case BuildingConstants.BARRACKS:
               targetWorker = WorkerType.BARRACKS;
               checkTrainWorker = true;
               break;
           case BuildingConstants.CHARIOT:
               targetWorker = WorkerType.CHAIOT;
               checkTrainWorker = true;
               break;
           case BuildingConstants.RANGE:
               targetWorker = WorkerType.RANGE;
               checkTrainWorker = true;
               break;
           case BuildingConstants.STABLES:
               targetWorker = WorkerType.STABLES;
               checkTrainWorker = true;
               break;
           case BuildingConstants.WALLS:
               targetWorker = WorkerType.TRAP;
               checkTrainWorker = true;
               break;
           case BuildingConstants.FARM:
           case BuildingConstants.LOGGINGCAMP:
           case BuildingConstants.QUARRY:
           case BuildingConstants.MINE:
               // For a building mission, returns if the highest-level building of this type shows
               // a collect flag. For either mission, a count above 1 needs an existing building,
               // otherwise an empty ground slot; returns if there is none.
               if(((type == (int)MissionTypeConstans.MISSION_TYPE_BUILDING && HaveCollectFlag(m_CurrentTaskGDS.type_target)) || 
                   !HaveEmptyOrBuilding(m_CurrentTaskGDS.type_target, m_CurrentTaskGDS.count > 1)))
                   return;
               break;
			 case BuildingConstants.MILITARYTENT:
			 case BuildingConstants.MEDICALTENT:
			   if(!HaveEmptyOrBuilding(m_CurrentTaskGDS.type_target,(m_CurrentTaskGDS.count > 1)))
				   return;
			   break;
           case BuildingConstants.WATCHTOWER:
               break;
           case BuildingConstants.DEPOT:
               break;
      }
		// For example, a WALLS target returns while any WorkerType.TRAP worker is busy.
		if(checkTrainWorker)
		{
			List<Worker> targetWorker_lst = cp.GetWorkers(targetWorker);
			List<Worker> targetWorker_busy = targetWorker_lst.FindAll(w=>w.isBusy);
			if(targetWorker_busy.Count > 0)
				return;
		}
		if(targetType == BuildingConstants.COLLEGE && cp.GetCollegeWorker().isBusy)
			return;
	}
	// Recruit quests wait while the matching training worker is busy; technology quests wait while
	// any research worker is busy.
	if (type == (int)MissionTypeConstans.MISSION_TYPE_RECRUIT || type == 21) {
		if(IsTrainWorking(m_CurrentTaskGDS.type_target))
			return;
	}
	if(type == (int)MissionTypeConstans.MISSION_TYPE_TECHNOLOGY || type == 22) {
		if(AreWorkersBusy(WorkerType.RESEARCH))
			return;
	}
    System.Type taskClass = m_QuestTutorialTaskClassMap[type];
    System.Type taskBaseClass = typeof(QuestTutorialTask);
    // Throws rather than returns, guarding against a map entry that does not derive from
    // QuestTutorialTask.
    if (taskClass != taskBaseClass && !taskClass.IsSubclassOf(taskBaseClass)) {
        throw new InvalidOperationException("The quest tutorial task instance's type registered for this quest type doesn't extend QuestTutorialTask");
    }
	List<TutorialView.HighlightPrefab> list = TutorialView.Instance.HighlightPrefabs;
	for(int i =0; i < list.Count; i ++ )
	{
		TutorialView.HighlightPrefab hp = list[i];
		hp.IsDefault = (hp.ID == "AbordableDefault");
		list[i] = hp;
	}
    // The argument array must match the (TaskGDS, bool) constructor parameters; the as cast yields
    // null if the object is not a QuestTutorialTask.
    QuestTutorialTask task = Activator.CreateInstance(taskClass,new System.Object[] { m_CurrentTaskGDS, skipQuestHUDHightlight }) as QuestTutorialTask ;
    tp.StartTask(task, true);
  }

	/// <summary>
	/// True only when the city UI exists, a building of this type was found, and the UI reports a
	/// collect flag on that highest-level building.
	/// </summary>
	private bool HaveCollectFlag(int target_type){
	    BuildingVO buildingVO = CityProxy.Instance.City.FindHighLevelBuildingByType(target_type);
		if(MainGame.Instance != null && MainGame.Instance.city != null && MainGame.Instance.city.cityUI != null && buildingVO != null)
			return MainGame.Instance.city.cityUI.HaveCollectFlag(buildingVO);
            return false;
	}

	/// <summary>
	/// With isUpgrade true, checks that a building of this type exists. Otherwise it checks for any
	/// ground slot with Id of at least 100, and target_type is ignored.
	/// </summary>
	private bool HaveEmptyOrBuilding(int target_type,bool isUpgrade)
	{
		if(isUpgrade)
		{
			return CityProxy.Instance.City.FindHighLevelBuildingByType(target_type)!=null;
		}
		return MainGame.Instance.city.Slots.Find( s=>s.Id>=100&&s.isGround ) != null;
	}


	/// <summary>
	/// Maps the hundreds part of target_type to a training worker: 1 barracks, 2 range, 3 stables,
	/// 4 CHAIOT. For example, 412 / 100 = 4 gives CHAIOT. Any other quotient, such as 0 or 7, stays
	/// BARRACKS. Returns true if a busy training worker of that type exists.
	/// </summary>
	private bool IsTrainWorking(int target_type)
	{
		int buildingId = target_type/100;
		WorkerType targetWorker = WorkerType.BARRACKS;
		if(buildingId < 5)
		{
			switch (buildingId)	{
	           case 1:
	               targetWorker = WorkerType.BARRACKS;
	               break;
	           case 4:
	               targetWorker = WorkerType.CHAIOT;
	               break;
	           case 2:
	               targetWorker = WorkerType.RANGE;
	               break;
	           case 3:
	               targetWorker = WorkerType.STABLES;
	               break;
			}
		}
		List<Worker> train_lst = CityProxy.Instance.GetTrainWorkers();
		return train_lst.FindAll(w=>w.isBusy&&w.type == targetWorker).Count > 0;
	}

	private bool AreWorkersBusy(WorkerType workerType)
	{
		List<Worker> buildingWorkers = CityProxy.Instance.GetWorkers(workerType);
		List<Worker> busyWorkers = buildingWorkers.FindAll(w=>w.isBusy);
		return busyWorkers.Count > 0;
	}

  /// <summary>
  /// Handles the marker notifications that building tutorial steps send when they start. The old
  /// marker is destroyed first, so only one slot carries the "QuestTutorialSlot" ID the step
  /// highlights. No marker is added if no slot is found. It depends on m_CurrentTaskGDS still
  /// holding the quest that started the task.
  /// </summary>
  private void OnInitBuildingSlotMarker(bool isUpgrade = false) {
		if(m_CurrentMarker) {
			GameObject.Destroy(m_CurrentMarker);
		}
		Slot targetSlot = TaskProxy.GetTargetSlot(m_CurrentTaskGDS.type_target, isUpgrade);
		if(targetSlot != null) {
			m_CurrentMarker = targetSlot.gameObject.AddComponent<TutorialSlotTargetMarker>();
			m_CurrentMarker.ID = "QuestTutorialSlot";
		}
  }

  protected QuestTutorialMonitor Monitor {
    get {
      return m_viewComponent as QuestTutorialMonitor;
    }
  }
	private TaskProxy TaskProxy {
		get {
			return Facade.RetrieveProxy("TaskProxy") as TaskProxy;
		}
	}

}

public class BuildingQuestTutorialTask : QuestTutorialTask {

  public struct NotificationNames {
    public const string INIT_BUILD_SLOT_MARKER_NOTE_NAME = "initBuildSlotMarker";
    public const string INIT_UPGRADE_SLOT_MARKER_NOTE_NAME = "initUpgradeSlotMarker";
  }

  /// <summary>
  /// Build-unit missions, and building missions with count 1, get the create steps; all others get
  /// the upgrade steps. Either set runs after the optional QuestHUDLabel step added by the base
  /// constructor.
  /// </summary>
  public BuildingQuestTutorialTask(TaskGDS taskGDS, bool skipQuestHUDHighlight = false) : base(taskGDS, skipQuestHUDHighlight) {
    if(taskGDS.mission_type == (int)MissionTypeConstans.MISSION_TYPE_BUILD_UNIT || (taskGDS.mission_type == (int)MissionTypeConstans.MISSION_TYPE_BUILDING && taskGDS.count==1)) {
      InitCreateBuildingSteps();
    } else {
      InitUpgradeBuilding();
    }
  }

  /// <summary>
  /// Returns the building's TYPE in lower case, used to form BuildListItem_ IDs; First throws
  /// InvalidOperationException when no entry has the ID.
  /// </summary>
  public static  string GetBuildingNameFromGDS(int buildingID) {
    return GDSManager.Instance.buildingGDS.First((arg) => arg.ID == buildingID).TYPE.ToLower();
  }

  /// <summary>
  /// The first step's start notification makes the mediator add the slot marker that its own
  /// highlight targets.
  /// </summary>
  private void InitCreateBuildingSteps() {
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
        new TutorialStepVO.HighlightVO() { TargetID = "QuestTutorialSlot", Clickable = true, PrefabID = "Slot", IsMeshRenderer = false }
      },
      Notifications = new TutorialStepVO.NotificationsVO() {
				WaitBeforeStepReady = "cityMoveToSlotComplete",
				SendOnStepStart = new Notification(NotificationNames.INIT_BUILD_SLOT_MARKER_NOTE_NAME, null)
      },
    });

    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
				new TutorialStepVO.HighlightVO() { TargetID = string.Format("{0}{1}", "BuildListItem_", GetBuildingNameFromGDS(TaskGDS.type_target)), Clickable = true }
      },
      Notifications = new TutorialStepVO.NotificationsVO() {
				WaitBeforeStepReady = "cityMoveToSlotComplete",
      },
    });

    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
				new TutorialStepVO.HighlightVO() { TargetID = "BuildButton", Clickable = true }
      },
    });
  }

  private void InitUpgradeBuilding() {
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
	        new TutorialStepVO.HighlightVO() { TargetID = "CircleMenu_slot1", Clickable = true }
      },
			Notifications = new TutorialStepVO.NotificationsVO() {
				WaitBeforeStepReady = "MenuListShowComplete",
			},
    });

    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
	        new TutorialStepVO.HighlightVO() { TargetID = "BuildButton", Clickable = true }
      },
    });
  }

}
/// <summary>
/// Not a QuestTutorialTask, so it has no TaskGDS and no QuestHUDLabel step.
/// </summary>
public class ClaimQuestTutorialTask : TutorialTaskVO {
	
  public ClaimQuestTutorialTask() {
		//Highlight quest hud portrait.
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
				new TutorialStepVO.HighlightVO() { TargetID = "QuestHUDPortrait", Clickable = true }
      }
    });
    //Highlight recommended task item panel.
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
				new TutorialStepVO.HighlightVO() { TargetID = "RecommendedQuestItemButton", Clickable = true }
      }
    });
    //Highlight close button.
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
				new TutorialStepVO.HighlightVO() { TargetID = "DialogCloseButton", Angle = 180, Clickable = true }
      },
			Notifications = new TutorialStepVO.NotificationsVO() {
				WaitBeforeStepReady = "taskViewClaimItemTransitionComplete",
			},
    });
  }

}
public class MapTowerQuestTutorialTask : TutorialTaskVO {
	
  public MapTowerQuestTutorialTask(int researchID) {
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
				new TutorialStepVO.HighlightVO() { TargetID = string.Format("ResearchItem_{0}", researchID), Clickable = true },
      },
    });
  }

}
/// <summary>
/// Keeps the quest's TaskGDS and, unless skipQuestHUDHighlight is true, adds a QuestHUDLabel step
/// first. Steps added in subclass constructors therefore follow it.
/// </summary>
public abstract class QuestTutorialTask : TutorialTaskVO {

  private TaskGDS m_taskGDS;
  public TaskGDS TaskGDS { get { return m_taskGDS; } }

  public QuestTutorialTask(TaskGDS questTaskGDS, bool skipQuestHUDHighlight = false) {
    m_taskGDS = questTaskGDS;
       	if(!skipQuestHUDHighlight)
		Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
        new TutorialStepVO.HighlightVO() { TargetID = "QuestHUDLabel", Clickable = true }
      }
    });
  }

}
public class ResearchQuestTutorialTask : QuestTutorialTask {

  public ResearchQuestTutorialTask(TaskGDS taskGDS, bool skipQuestHUDHighlight = false) : base(taskGDS, skipQuestHUDHighlight) {
    
	int researchID = taskGDS.type_target;
	// The research's TYPE, looked up with the ID as a string key, chooses the category tab
	// highlighted in the second step.
	int researchTYPE =  GDSManager.Instance.researchGDS[researchID.ToString()].TYPE;
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
        new TutorialStepVO.HighlightVO() { TargetID = "CircleMenu_slot2", Clickable = true }
      },
			Notifications = new TutorialStepVO.NotificationsVO() {
				WaitBeforeStepReady = "MenuListShowComplete",
			}
    });
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
        new TutorialStepVO.HighlightVO() { TargetID = string.Format("ResearchCat{0}", researchTYPE), Clickable = true }
      }
    });
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
        new TutorialStepVO.HighlightVO() { TargetID = string.Format("ResearchItem_{0}",researchID), Clickable = true }
      }
    });
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
				new TutorialStepVO.HighlightVO() { TargetID = "DoResearch", Clickable = true }
      }
    });
  }

}
public class TroopQuestTutorialTask : QuestTutorialTask {

  public TroopQuestTutorialTask(TaskGDS taskGDS,bool skipQuestHUDHighlight = false) : base(taskGDS, skipQuestHUDHighlight) {
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
		 new TutorialStepVO.HighlightVO{ TargetID = isTrapTask(taskGDS)? "CircleMenu_slot3" : "CircleMenu_slot2", Clickable = true }
      },
			Notifications = new TutorialStepVO.NotificationsVO() {
				WaitBeforeStepReady = "MenuListShowComplete",
			},
    });
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
	        new TutorialStepVO.HighlightVO() { TargetID = "TroopItem_" + taskGDS.type_target, Clickable = true }
      },
    });
    Add(new TutorialStepVO() {
      Highlights = new List<TutorialStepVO.HighlightVO>() {
				new TutorialStepVO.HighlightVO() { TargetID = "TrainTroopsButton", Clickable = true }
      },
    });
  }
  	
  /// <summary>
  /// True only when a unit entry with ID type_target exists and its TYPE is the trap troop type.
  /// </summary>
  private bool isTrapTask(TaskGDS GDS){
	UnitsGDS unitGDS = GDSManager.Instance.unitsGDS.Find(f => f.ID == GDS.type_target);
	if(unitGDS!= null &&unitGDS.TYPE == (int)TroopTypeConstants.TRAP){
		return true;
		}
	return false;
  }
}
