/*
 * Connects the TroopList view to proxies and the network. It subscribes to the view's events on
 * register and removes them on remove, turns train, instant-train and cancel requests into
 * NetProxy calls, and opens info content. OnCreate reads the building type and optype, then loads
 * the list; worker and troop notifications reload it, while resource and item notifications
 * reprice the current count.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKView;
using GKClient;
using SELSAVIO.I18N;
using System;
using SELSAVIO.Net;
using UnityEngine;

public class TroopListMediator : GKContentMediator
{
    public new const string NAME = "TroopListMediator";

    private TroopTypeConstants troopType;

    private int typeid;

    private int optype;

    public TroopListMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        TroopList.OnInfoHandler += OnInfoHandler;

        TroopList.OnTrainHandler += OnTrainHandler;

        TroopList.OnTrainNowHandler += OnTrainNowHandler;

        TroopList.OnTrainCancelHandler += OnTrainCancelHandler;

    }

    /// <summary>
    /// Finds the train worker for the troop type, sends the cancel, refreshes the list at once
    /// through FinishTrain, then notifies with that worker.
    /// </summary>
    private void OnTrainCancelHandler(TroopVO obj)
    {
        List<Worker> workerList = CityProxy.Instance.GetTrainWorkers();
        Worker worker = workerList.Find((w) => { return w.troopWorker != null && w.troopWorker.t_type == obj.type_id; });
        NetProxy.Instance.OnTrainCancel(worker.id);
        FinishTrain(null);
        this.SendNotification(new WorkerNotication("cancelWorker", worker));
    }

    /// <summary>
    /// Sends the count with the gold price TroopList last computed; the button is the request's
    /// indicator trigger.
    /// </summary>
    private void OnTrainNowHandler(TroopVO obj, int trainNum)
    {
        NetProxy.Instance.OnInstantTrain(trainNum, obj, TroopList.instantTrainGold, new NetIndicatorVO() { trigger = TroopList.btnTrainNow.gameObject });
    }

    /// <summary>
    /// Normal training needs every flag true. Otherwise the first short resource in the order wood,
    /// food, stone, ore opens the quick-get flow. When all four are enough, only the item is short,
    /// type stays 0, and a quick shop with the totals lets the player pay gold for the difference.
    /// </summary>
    private void OnTrainHandler(TroopVO obj, int trainNum)
    {

        if (TroopList.IsResourceEnough)
        {
            Vector3 pos = TroopList.btnTrain.transform.position;
            float offset = 30f;
            pos.y -= UITools.OffsetInUIRoot(offset);

            Worker worker = CityProxy.Instance.FindIdleWorkers(obj, trainNum);
            NetProxy.Instance.OnTrain(worker.id, trainNum, obj, null, new NetIndicatorVO()
            {
                trigger = TroopList.btnTrain.gameObject
            });
            // Hides the "trainTroops" frame while FTEComplete is false.
            if (!PlayerProxy.Instance.FTEComplete)
            {
                GKFrameManager.Instance.Hide("trainTroops");
            }

        }

        else
        {
            int type = 0;
            if (!TroopList.isWoodEnough)
            {
                type = (int)ItemTypeConstants.WOOD;
            }

            else if (!TroopList.isFoodEnough)
            {
                type = (int)ItemTypeConstants.FODDER;
            }

            else if (!TroopList.isStoneEnough)
            {
                type = (int)ItemTypeConstants.STONE;
            }

            else if (!TroopList.isOreEnough)
            {
                type = (int)ItemTypeConstants.ORE;
            }

            if (type > 0)
            {
                ToasterProxy.Instance.ShowToaster(I18n.T("toaster.notenough.resource"), "common_tanhao", 0);
                Facade.Instance.SendNotification(new ResQuickGetNotication((ItemTypeConstants)type));
            }
            else
            {
                // The callback re-checks gold, then trains with the resource and item differences
                // and the gold as change arguments.
                QuickShopVO quickShopVO = new QuickShopVO(null, TroopList.totalFood, TroopList.totalWood, TroopList.totalStone, TroopList.totalOre, (vo, gold) =>
                {
                    if (PlayerProxy.Instance.HasEnoughGold(gold, true))
                    {
                        Worker worker = CityProxy.Instance.FindIdleWorkers(obj, trainNum);

                        Dictionary<string, long> changeArgs = new Dictionary<string, long>();
                        changeArgs.Add("food", vo.DiffFood);
                        changeArgs.Add("wood", vo.DiffWood);
                        changeArgs.Add("stone", vo.DiffStore);
                        changeArgs.Add("ore", vo.DiffOre);
                        changeArgs.Add("gold", gold);
                        changeArgs.Add("item_id", 40404);
                        changeArgs.Add("item_count", vo.DiffItemCount);
                        NetProxy.Instance.OnTrain(worker.id, trainNum, obj, changeArgs);
                        if (!PlayerProxy.Instance.FTEComplete)
                        {
                            GKFrameManager.Instance.Hide("trainTroops");
                        }
                    }

                }, 40404, TroopList.totalItem, 0, 0);

                QuickWindow.instance.Show("quick_shop", quickShopVO);
            }
        }
    }

    private void OnInfoHandler(List<TroopVO> troopList, int currentIndex)
    {
        Debug.Log("curretIndex" + currentIndex);
        Dictionary<string, object> args = new Dictionary<string, object>();
        args["troops"] = troopList;
        args["index"] = currentIndex;
        TroopList.window.ShowContent("troopinfo", args);
    }

    public override void OnRemove()
    {
        base.OnRemove();
        TroopList.OnInfoHandler -= OnInfoHandler;

        TroopList.OnTrainHandler -= OnTrainHandler;

        TroopList.OnTrainNowHandler -= OnTrainNowHandler;

        TroopList.OnTrainCancelHandler -= OnTrainCancelHandler;
    }


    /// <summary>
    /// Expects a Dictionary&lt;string,int&gt; with "type_id" (a building type) and "optype"; title
    /// and troop type come from the building type, then the list is built with the initial layout.
    /// </summary>
    protected override void OnCreate(object data)
    {
        Dictionary<string, int> id = data as Dictionary<string, int>;
        this.typeid = id["type_id"];

        this.optype = id["optype"];

        SetTitle(I18n.T(string.Format("building.{0}.name", ((BuildingConstants)typeid).ToString().ToLower())));
        troopType = TroopProxy.Instance.GetTroopTypeByBuildingType(typeid);

        UpdateTroopList(true);

    }

    /// <summary>
    /// Start, finish and troop updates reload the list; resource and item changes reprice the
    /// current count; worker_doing does nothing.
    /// </summary>
    public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>()
        {
            { "worker_start", StartTrain},
            { "worker_doing", DoingTrain},
            { "finishworker", FinishTrain},
            { "updateTroops", UpdateTroops},
            { "resource_change", ChangeResource},
            { "player_item_change", ChangeItem }
        };
    }

    public GDSManager GDSManager
    {
        get
        {
            return Facade.RetrieveProxy("GDSManager") as GDSManager;
        }
    }

    private void StartTrain(SELSAVIO.MVC.INotification obj)
    {
        UpdateTroopList(false);
    }

    private void DoingTrain(SELSAVIO.MVC.INotification obj)
    {
    }

    private void FinishTrain(SELSAVIO.MVC.INotification obj)
    {
        UpdateTroopList(false);
    }

    private void UpdateTroops(SELSAVIO.MVC.INotification obj)
    {
        UpdateTroopList(false);
    }

    /// <summary>
    /// Non-initial reloads keep the view's filtered list and selection, as SetData only filters on
    /// init.
    /// </summary>
    private void UpdateTroopList(bool isInit = false)
    {
        List<TroopVO> trooplist = TroopProxy.Instance.FindTroopListByBuildingType(typeid);
        TroopList.SetData(troopType, trooplist, optype, isInit);
    }

    /// <summary>
    /// Skipped while the view is inactive; item changes only require the view to exist.
    /// </summary>
    private void ChangeResource(SELSAVIO.MVC.INotification noti)
    {
        if (TroopList.gameObject.activeSelf)
            TroopList.SetTroopTrainNum(TroopList.currentCount);
    }

    private void ChangeItem(SELSAVIO.MVC.INotification noti)
    {
        if (TroopList != null)
        {
            TroopList.SetTroopTrainNum(TroopList.currentCount);
        }
    }

    public TroopList TroopList
    {
        get { return (ViewComponent as TroopList); }
    }

}
