using UnityEngine;
using System.Collections.Generic;
using GKClient;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKServer;
using SELSAVIO.Net;
using System;

#if UNITY_IOS
using NotificationServices = UnityEngine.iOS.NotificationServices;
#endif

public class PushNotificationProxy : Proxy
{
    public new const String NAME = "PushNotificationProxy";

    public const long STAMINA_RECOVER_ID = 1234567890;
    public const long ACTION_RECOVER_ID = 1234567897;
    public const long COLLECT_TIME_ID = 1234567899;
    public const long DRAGON_BORN_ID = 1234567900;
    public const long DRAGON_STAGE_ID = 1234568900;
    public const long SOLO_ALLIANCE_EVENT_ID = 1234567891;
    public const long BONUS_FINISHED_ID = 1234560000;
    public const long BONUS_WILL_FINISHED_ID = 1234561500;
    public const long BONUS_WILL_VIP_FINISHED_ID = 1234563000;
    public const long QUEST_PERSONAL_FREE_ID = 1234563100;
    public const long QUEST_ALLIANCE_FREE_ID = 1234563101;
    public const long QUEST_VIP_FREE_ID = 1234563102;

    private bool isInitPushNotification = false;

    public int[] snsSwitch = new int[AmazonSNSProxy.TOPIC_TYPE.Length];
    public enum switchIndex
    {
        WORLDMAP = 0,
        ALLIANCE,
        ALLIANCEWAR,
        RESOURCE,
        SOCIAL,
        EVENT,
        BONUS
    }

    private bool isTimeNotification = true;
    private List<ScaduleNotiParam> scaduleNotifications = new List<ScaduleNotiParam>();

    class ScaduleNotiParam
    {
        public string str;
        public int seconds;
        public long id;
        public int time;
        public ScaduleNotiParam(string str, int seconds, long id)
        {
            this.str = str;
            this.seconds = seconds;
            this.id = id;
            this.time = Settings.ServerTime;
        }
    }

    public PushNotificationProxy()
        : base(NAME, null)
    {
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

    public void initPushNotification()
    {
        if (isInitPushNotification == false)
        {
            clearNotification();

            RegisterForNotifications();

            // it's needed to send push notification
            IosRegister();
            isInitPushNotification = true;
        }
    }

    public void CheckPushNotification()
    {
        if (isInitPushNotification && Instance != null)
        {
            checkStaminaRecover();
            doScaduleNotification();
        }
    }

    public static PushNotificationProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(PushNotificationProxy.NAME) as PushNotificationProxy;
        }
    }

    public void RegisterForNotifications()
    {
    }

    public void IosRegister()
    {
#if UNITY_IOS
        NotificationServices.RegisterForLocalNotificationTypes(LocalNotificationType.Alert | LocalNotificationType.Badge | LocalNotificationType.Sound);
#endif
    }

    public void AddTimerNotification(string str, int seconds, long id)
    {
        if (isTimerNotification)
        {
            addScaduleNotification(str, seconds, id);
        }
    }

    public void AddEventNotification(string str, int seconds, long id)
    {
        if (snsSwitch[(int)switchIndex.EVENT] == 1)
        {
            addScaduleNotification(str, seconds, id);
        }
    }

    public void AddBonusNotification(string str, int seconds, long id)
    {
        if (snsSwitch[(int)switchIndex.BONUS] == 1)
        {
            addScaduleNotification(str, seconds, id);
        }
    }

    private void addScaduleNotification(string str, int seconds, long id)
    {
        lock (scaduleNotifications)
        {
            scaduleNotifications.Add(new ScaduleNotiParam(str, seconds, id)); 
        }
    }

    public void doScaduleNotification()
    {
        lock (scaduleNotifications)
        {
            if (scaduleNotifications.Count == 0)
                return;
            string title = string.Empty;
            title = I18n.T("common.app.name");
            ScaduleNotiParam param = scaduleNotifications[0];
            scaduleNotifications.RemoveAt(0);
            int seconds = Math.Max(param.seconds - (Settings.ServerTime - param.time), 0);
            AddSchaduleNotification(param.str, title, seconds, param.id);
        }
    }

    public void AddSchaduleNotification(string str, string title, int seconds, long id)
    {
        if (UpdateSchaduleNotification(str, seconds, id) == false)
        {
            if (seconds > 0)
            {
                Debug.Log("---AddSchaduleNotification id:" + id + ", seconds:" + seconds);
				AndroidLocalNotification.SendNotification(ConvertIDLong2Int(id), seconds, title, str);
            }
        }
		sortSchaduleNotification();
    }

    public bool UpdateSchaduleNotification(string str, int seconds, long id)
    {
        bool ret = false;
		AndroidLocalNotification.CancelNotification(ConvertIDLong2Int(id));
        if(seconds == 0)
        {
            ret = true;
            Debug.Log("---Cancel SchaduleNotification id:" + id);
        }
        return ret;
    }

    public void sortSchaduleNotification()
    {
	
    }
    //////////////////////////////////////////////////

    public void clearLocalNotification()
    {
        Debug.Log("-----clearLocalNotification");

        AndroidLocalNotification.ClearAllNotificationsInBar();

        preAllianceQuestID = 0;
    }

    public void clearRemoteNotification()
    {
    }

    public void clearIconBadgeNumber()
    {
    }

    public void clearNotification()
    {
        clearLocalNotification();
        clearRemoteNotification();
    }

    public String getTimerNotificationBody(TimerNotificationType type, object obj = null)
    {
        string message = string.Empty;
        Dictionary<string, object> info = new Dictionary<string, object>();
        switch (type)
        {
            case TimerNotificationType.TIME_QUEST:
                int qt = (int)obj;
                if (qt == (int)QuestType.PERSONAL)
                {
                    info["quest_name"] = I18n.T("common.personal_quest");
                }
                else if (qt == (int)QuestType.ALLIANCE)
                {
                    info["quest_name"] = I18n.T("common.alliance_quest");
                }
                else if (qt == (int)QuestType.VIP)
                {
                    info["quest_name"] = I18n.T("common.vip_quest");
                }
                message = I18n.T("notification.timer.alliance.quest.finished", info);
                break;
            case TimerNotificationType.CONSTRUCTION_FINISHED:
                info["buildname"] = obj;
                message = I18n.T("notification.timer.construction.finished", info);
                break;
            case TimerNotificationType.HEAL_FINISHED:
                info["count"] = obj;
                message = I18n.T("notification.timer.heal.finished", info);
                break;
            case TimerNotificationType.TRAP_BUILD_FINISHED:
                info["num"] = ((string[])obj)[0];
                info["troopname"] = ((string[])obj)[1];
                message = I18n.T("notification.timer.trap_build.finished", info);
                break;
            case TimerNotificationType.TROOP_TRAIN_FINISHED:
                info["num"] = ((string[])obj)[0];
                info["troopname"] = ((string[])obj)[1];
                message = I18n.T("notification.timer.troop_train.finished", info);
                break;
            case TimerNotificationType.RESEARCH_FINISHED:
                info["research_name"] = obj;
                message = I18n.T("notification.timer.research.finished", info);
                break;
            case TimerNotificationType.STAMINA_RECOVER_FINISHED:
                message = I18n.T("notification.timer.stamina.finished", info);
                break;
            case TimerNotificationType.ACTION_RECOVER_FINISHED:
                message = I18n.T("notification.timer.actionpoint.finished", info);
                break;
            case TimerNotificationType.LOGIN_CHEST:
                message = I18n.T("notification.timer.chest", null);
                break;
            case TimerNotificationType.EQUIPMENT_FINISHED:
                info["name"] = obj;
                message = I18n.T("toaster.eqiupment.craft_finished", info);
                break;
            case TimerNotificationType.COLLECT_RES:
                message = I18n.T("notification.timer.collectres.finished", null);
                break;
            case TimerNotificationType.SOLO_ALLIANCE_EVENT:
                message = I18n.T("notification.timer.event.new", null);
                break;
            case TimerNotificationType.BONUS_FINISHED:
                info["name"] = (string)obj;
                message = I18n.T("notification.timer.bonus.finished", info);
                break;
            case TimerNotificationType.BONUS_WILL_FINISH:
                info["name"] = (string)obj;
                message = I18n.T("notification.timer.bonus.will_finish", info);
                break;
            case TimerNotificationType.QUEST_FREE:
                info["quest_name"] = (string)obj;
                message = I18n.T("notification.timer.quest_free", info);
                break;
            case TimerNotificationType.DRAGON_BORN:
                message = I18n.T("notification.timer.dragon.hatched");
                break;
            case TimerNotificationType.DRAGON_STAGE:
                message = I18n.T("notification.timer.dragon.staged");
                break;
        }
        return message;
    }

    private long preAllianceQuestID = 0;
    public void AddTimeQuestTimerNotification(Worker worker)
    {
        if (worker == null)
        {
            if (preAllianceQuestID != 0)
            {
                AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.TIME_QUEST, (int)QuestType.ALLIANCE), 0, preAllianceQuestID);
                preAllianceQuestID = 0;
            }
        }
        else
        {
            int leftTime = worker.IsFinish ? 0 : worker.Lefttime;
            int qt = 0;
            if (worker.type == WorkerType.PERSONAL_QUEST)
            {
                qt = (int)QuestType.PERSONAL;
            }
            else if (worker.type == WorkerType.ALLIANCE_QUEST)
            {
                qt = (int)QuestType.ALLIANCE;
            }
            else if (worker.type == WorkerType.VIP_QUEST)
            {
                qt = (int)QuestType.VIP;
            }
            AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.TIME_QUEST, qt), leftTime, worker.id);
            preAllianceQuestID = leftTime == 0 ? 0 : worker.id;
        }
    }

    public void AddConstructionFinishedTimerNotification(Worker worker)
    {
        if (worker != null)
        {
            int leftTime = worker == null ? 0 : worker.IsFinish ? 0 : worker.Lefttime;
            string buildingName = string.Empty;
            if (worker.buildingWorker != null)
            {
                BuildingVO vo = new BuildingVO(null);
                vo.type_id = worker.buildingWorker.b_type;
                buildingName = vo.Name;
            }
            
            AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.CONSTRUCTION_FINISHED, buildingName), leftTime, worker.id);
        }
    }

    public void AddHealFinishedTimerNotification(Worker worker)
    {
        if (worker != null)
        {
            int leftTime = worker.IsFinish ? 0 : worker.Lefttime;
            
            int count = 0;
            if (worker.healTroops != null && worker.healTroops.troop_list != null)
            {
                foreach (var item in worker.healTroops.troop_list)
                {
                    count += item.Value;
                }
            }
            AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.HEAL_FINISHED, count), leftTime, worker.id);
        }
    }

    public void AddTrapFinishedTimerNotification(Worker worker)
    {
        if (worker != null)
        {
            int leftTime = worker.IsFinish ? 0 : worker.Lefttime;

            int count = 0;
            string name = string.Empty;
            if (worker.troopWorker != null)
            {
                count = worker.troopWorker.t_count;
                TroopVO vo = new TroopVO();
                vo.type_id = worker.troopWorker.t_type;
                name = vo.name;
            }
            string[] objs = { count.ToString(), name };
            AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.TRAP_BUILD_FINISHED, objs), leftTime, worker.id);
        }
    }

    public void AddTrainFinishedTimerNotification(Worker worker)
    {
        if (worker != null)
        {
            int leftTime = worker.IsFinish ? 0 : worker.Lefttime;
            
            int count = 0;
            string name = string.Empty;
            if (worker.troopWorker != null)
            {
                count = worker.troopWorker.t_count;
                TroopVO vo = new TroopVO();
                vo.type_id = worker.troopWorker.t_type;
                name = vo.name;
            }
            string[] objs = { count.ToString(), name};
            AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.TROOP_TRAIN_FINISHED, objs), leftTime, worker.id);
        }
    }

    public void AddResearchFinishedTimerNotification(Worker worker)
    {
        if (worker != null)
        {
            int leftTime = worker.IsFinish ? 0 : worker.Lefttime;
            string name = string.Empty;
            if (worker.researchWorker != null)
            {
                name = ResearchProxy.Instance.getResearchName(worker.researchWorker.t_id.ToString());
            }
            AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.RESEARCH_FINISHED, name), leftTime, worker.id);
        }
    }

    public void AddQuestFreeTimeNotification(int type, int time)
    {
        string name = string.Empty;
        long id = QUEST_PERSONAL_FREE_ID;
        if(type == (int)QuestType.PERSONAL)
        {
            name = I18n.T("common.personal_quest");
            id = QUEST_PERSONAL_FREE_ID;
        }
        else if(type == (int)QuestType.ALLIANCE)
        {
            name = I18n.T("common.alliance_quest");
            id = QUEST_ALLIANCE_FREE_ID;
        }
        else if (type == (int)QuestType.VIP)
        {
            name = I18n.T("common.vip_quest");
            id = QUEST_VIP_FREE_ID;
        }
        AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.QUEST_FREE, name), time, id);
    }

    public void AddStaminaFinishedTimerNotification()
    {
        int time = 0;
        if (PlayerProxy.Instance.CurrentStamina < PlayerProxy.Instance.TotalStamina)
        {
            time = PlayerProxy.Instance.StaminaLeftTime;
        }
        AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.STAMINA_RECOVER_FINISHED, default(string)), time, STAMINA_RECOVER_ID);
    }

    public void AddActionFinishedTimerNotification()
    {
        int time = 0;
        if (PlayerProxy.Instance.isActionRecovery == true)
        {
            time = PlayerProxy.Instance.ActionLeftTime;
        }
        AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.ACTION_RECOVER_FINISHED, default(string)), time, ACTION_RECOVER_ID);
    }

    public void AddEquipCraftFinishedTimerNotification(Worker worker)
    {
        if (worker != null)
        {
            int leftTime = worker.IsFinish ? 0 : worker.Lefttime;

            string name = string.Empty;

            if (worker.equipWorker != null)
            {
                name = EquipProxy.Instance.getEquipName(worker.equipWorker.equip_type);
            }

            AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.EQUIPMENT_FINISHED, name), leftTime, worker.id);
        }
    }
    
    public void AddSoloAllianceEventTimerNotification()
    {
        if (snsSwitch[(int)switchIndex.EVENT] != 1)
            return;
        int time = Utils.getToNextDaySeconds();
        DateTime nowTime = ExtraMethods.ToDateTime(Settings.ServerTime);
        if (nowTime.DayOfWeek == DayOfWeek.Saturday)
        {
            time += 24 * 3600;
        }
        AddEventNotification(Instance.getTimerNotificationBody(TimerNotificationType.SOLO_ALLIANCE_EVENT, default(string)), time, SOLO_ALLIANCE_EVENT_ID);
    }

    public void AddBonusTimerNotification(BuffNotication obj)
    {
        if (snsSwitch[(int)switchIndex.BONUS] != 1)
            return;
        if (obj.item == null)
        {
            //notification finished for mix buff
            List<BuffVO> allBuffs = BuffProxy.Instance.getAllPlayerBuffs();
            foreach (BuffVO item in allBuffs)
            {
                if (item.itemId > 0 && BuffProxy.Instance.isSendNotification(item.subType))
                {
                    //If the buff's status is inuse(1), get leftTime, Otherwise set 0
                    int time = item.status == (int)MyItemStatus.inuse ? Mathf.Max(0, Mathf.Min(item.endTime - item.startTime, item.endTime - Settings.ServerTime)) : 0;
                    int mixType = BuffProxy.Instance.getMixType(item.subType);
                    long notificationId = BONUS_FINISHED_ID + mixType;
                    string title = ItemProxy.Instance.getItemName((int)item.itemId);
                    //notification will finish 10 min before the bonus (mix) ended
                    int time_10min = Math.Max(0, time - 600);
                    long notificationId2 = BONUS_WILL_FINISHED_ID + mixType;
                    AddBonusNotification(Instance.getTimerNotificationBody(TimerNotificationType.BONUS_WILL_FINISH, title), time_10min, notificationId2);
                    AddBonusNotification(Instance.getTimerNotificationBody(TimerNotificationType.BONUS_FINISHED, title), time, notificationId);
                }                
            }
        }
        else if (obj.item.buff_id > 0 && BuffProxy.Instance.isSendNotification(obj.item.sub_type))
        {
            //notification finished for single buff
            BuffVO buff = BuffProxy.Instance.getAllPlayerBuffs().Find(b => b.subType == obj.item.sub_type);
            //If the buff's status is inuse(1), get leftTime, Otherwise set 0
            int time = buff.status == (int)MyItemStatus.inuse ? Mathf.Max(0, Mathf.Min(buff.endTime - buff.startTime, buff.endTime - Settings.ServerTime)) : 0;
            int mixType = BuffProxy.Instance.getMixType(buff.subType);
            long notificationId = BONUS_FINISHED_ID + mixType;
            string title = ItemProxy.Instance.getItemName((int)obj.item.buff_id);
            //notification will finish 10 min before the bonus (mix) ended
            int time_10min = Math.Max(0, time - 600);
            long notificationId2 = BONUS_WILL_FINISHED_ID + mixType;
            AddBonusNotification(Instance.getTimerNotificationBody(TimerNotificationType.BONUS_WILL_FINISH, title), time_10min, notificationId2);
            AddBonusNotification(Instance.getTimerNotificationBody(TimerNotificationType.BONUS_FINISHED, title), time, notificationId);
        }
    }

    public void AddVipTimerNotification(Worker worker)
    {
        if (snsSwitch[(int)switchIndex.BONUS] != 1)
            return;
        if (worker != null)
        {
            int leftTime = worker.IsFinish ? 0 : worker.Lefttime;
            //notification will finish 10 min before the bonus ended
            int leftTime_10min = Math.Max(0, leftTime - 600);
            long notificationId = BONUS_WILL_VIP_FINISHED_ID + worker.id;
            string body = I18n.T("common.vip");
            AddBonusNotification(Instance.getTimerNotificationBody(TimerNotificationType.BONUS_WILL_FINISH, body), leftTime_10min, notificationId);
            AddBonusNotification(Instance.getTimerNotificationBody(TimerNotificationType.BONUS_FINISHED, body), leftTime, worker.id);
        }
    }

    public void AddWorkerTimerNotification(Worker worker)
    {
        if (isTimerNotification)
        {
            if (worker.type == WorkerType.BUILDING)
            {
                AddConstructionFinishedTimerNotification(worker);
            }
            else if (worker.type == WorkerType.HOSPITAL)
            {
                AddHealFinishedTimerNotification(worker);
            }
            else if (worker.type == WorkerType.PERSONAL_QUEST || worker.type == WorkerType.ALLIANCE_QUEST || worker.type == WorkerType.VIP_QUEST)
            {
                AddTimeQuestTimerNotification(worker);
            }
            else if (worker.type == WorkerType.TRAP)
            {
                AddTrapFinishedTimerNotification(worker);
            }
            else if (worker.type == WorkerType.BARRACKS || worker.type == WorkerType.RANGE || worker.type == WorkerType.STABLES || worker.type == WorkerType.CHAIOT)
            {
                AddTrainFinishedTimerNotification(worker);
            }
            else if (worker.type == WorkerType.RESEARCH)
            {
                AddResearchFinishedTimerNotification(worker);
            }
            else if (worker.type == WorkerType.EQUIPMENT)
            {
                AddEquipCraftFinishedTimerNotification(worker);
            }
        }
        if (worker.type == WorkerType.VIP)
        {
            AddVipTimerNotification(worker);
        }
    }

    public void AddLoginChestTimerNotification(int leftTime, int chestType)
    {
        AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.LOGIN_CHEST, default(string)), leftTime, chestType);
    }

    public void AddCollectResourceNotification()
    {
        if (snsSwitch[(int)switchIndex.RESOURCE] != 1)
            return;
        int collectTimeMax = -1;
        foreach (BuildingVO item in CityProxy.Instance.City.Buildings)
        {
            switch ((BuildingConstants)item.type_id)
            {
                case BuildingConstants.FARM:
                case BuildingConstants.LOGGINGCAMP:
                case BuildingConstants.QUARRY:
                case BuildingConstants.MINE:
                    int tempCollectTime = item.CollectTime;
                    if (collectTimeMax < tempCollectTime)
                    {
                        collectTimeMax = tempCollectTime;
                    }
                    break;
            }            
        }
        int leftTime = Math.Max(collectTimeMax - Settings.ServerTime, 0);
        AddTimerNotification(Instance.getTimerNotificationBody(TimerNotificationType.COLLECT_RES, default(string)), leftTime, COLLECT_TIME_ID);
    }

    public void AddDragonBornNotification(DragonVO dragon)
    {
        if (dragon == null)
            return;
        if (dragon.IsEgg)
        {
            int leftTime = Mathf.Max(dragon.bornTime, 0);
            AddTimerNotification(getTimerNotificationBody(TimerNotificationType.DRAGON_BORN), leftTime, DRAGON_BORN_ID + dragon.DragonType);
        }
        else
        {
            AddTimerNotification(getTimerNotificationBody(TimerNotificationType.DRAGON_BORN), 0, DRAGON_BORN_ID + dragon.DragonType);
        }
    }

    public void AddDragonUpgradeNotification(DragonVO dragon)
    {
        if (dragon != null)
        {
            List<Worker> dragonWorkers = CityProxy.Instance.GetWorkers(WorkerType.DRAGON_STAGE);
            Worker dragonWorker = dragonWorkers.Find(w => w.id == dragon.stage_jw_id);
            if (dragonWorker != null)
            {
                int leftTime = Mathf.Max(dragonWorker.Lefttime, 0);
                if (leftTime > 0)
                {
                    AddTimerNotification(getTimerNotificationBody(TimerNotificationType.DRAGON_STAGE), leftTime, DRAGON_STAGE_ID + dragon.DragonType);
                }
                else
                {
                    AddTimerNotification(getTimerNotificationBody(TimerNotificationType.DRAGON_STAGE), 0, DRAGON_STAGE_ID + dragon.DragonType);
                }
            }
            else
            {
                AddTimerNotification(getTimerNotificationBody(TimerNotificationType.DRAGON_STAGE), 0, DRAGON_STAGE_ID + dragon.DragonType);
            }
        }
    }

    public void initNotificationsSettings()
    {
        isTimeNotification = PlayerPrefs.GetInt("isTimeNotification", 1) == 1;
        NetProxy.Instance.OnSNSSettings(@"", -1, -1, -1, -1, -1, -1, -1, null);
    }

    public bool isTimerNotification
    {
        get { return isTimeNotification; }
        set
        {
            isTimeNotification = value;
            UnityEngine.PlayerPrefs.SetInt("isTimeNotification", isTimeNotification ? 1 : 0);
        }
    }

    public int ConvertIDLong2Int(long id)
    {
        return (int)(id % (10000000000));
    }

    bool isStaminaRecoverFinished = false;
    bool isActionRecoverFinished = false;
    void checkStaminaRecover()
    {
        if(PlayerProxy.Instance == null)
            return;
        int leftStaminaTime = PlayerProxy.Instance.StaminaLeftTime;
        if (leftStaminaTime > 0) // stamina recover not satisfied
        {
            if (isStaminaRecoverFinished == false)  // before recover full(stamina is not full, and stamina leftTime more than 0, give eventNotification for this status)
            {
                if (PlayerProxy.Instance.CurrentStamina < PlayerProxy.Instance.TotalStamina)
                {
                    AddStaminaFinishedTimerNotification();
                }

                isStaminaRecoverFinished = true;
            }
        }
        else // stamina recover satisfied
        {
            if (isStaminaRecoverFinished) // after recover full, and chk_stamina push notification again
            {
                AddStaminaFinishedTimerNotification();

                isStaminaRecoverFinished = false;
            }
        }

        bool isActionRecoverOn = PlayerProxy.Instance.isActionRecovery;
        int leftActionTime = PlayerProxy.Instance.ActionLeftTime;
        if (isActionRecoverOn && leftActionTime > 0)   // action recover not satisfied
        {
            if (isActionRecoverFinished == false)   // before recover full(action is not full, and action leftTime more than 0, give eventNotification for this status)
            {
                if(PlayerProxy.Instance.CurrentAction < PlayerProxy.Instance.TotalAction)
                {
                    Instance.AddActionFinishedTimerNotification();
                }
                
                isActionRecoverFinished = true;
            }
        }
        else    // action recover satisfied
        {
            if (isActionRecoverFinished) // after recover full, and chk_action push notification again
            {
                Instance.AddActionFinishedTimerNotification();

                isActionRecoverFinished = false;
            }
        }
    }
}
