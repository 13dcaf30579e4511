/*
 * Mediator for the player buff list view. OnCreate clears the view and fills it with every player
 * buff from BuffProxy. ListNotificationInterests routes five notifications to handlers, and each
 * handler acts only while the view exists and its game object is active. Worker notifications turn
 * a worker's sub type into a mix type so the view can find the matching BuffItem and show, update
 * or hide its progress bar. A castle building update rebuilds the whole list, and a buff change
 * swaps in new server data for the matching buff.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

//玩家拥有的buff列表
public class BuffItemListMediator : GKContentMediator {
    public new const string NAME = "BuffItemListMediator";
    
    public BuffItemListMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }
    
    public override void OnRegister()
    {
        base.OnRegister();
    }
    
    public override void OnRemove()
    {
        base.OnRemove();
    }
    
    protected override void OnCreate(object data)
    {
        BuffItemListView.clearData();
        BuffItemListView.initData(BuffProxy.Instance.getAllPlayerBuffs());
    }
    
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>{
            {"buff_item_change", ChangeBuffItem},
            {"worker_doing", DoingWork},
            {"finishworker", FinishWork},
            {"cancelWorker", CancelWork},
            {"UpdateBuildingNotication", UpdateBuilding},
        };
    }
    
    public void ChangeBuffItem(INotification obj) {
        if (BuffItemListView != null && BuffItemListView.gameObject.activeSelf) {
            // Only a non-null item is passed on; the view then matches it by sub type.
            BuffNotication notication = (BuffNotication)obj;
            if (notication.item != null) {
                BuffItemListView.setChangeItem(notication.item);
            }
        }
    }
    
    private void DoingWork(INotification obj) {
        if (BuffItemListView == null || !BuffItemListView.gameObject.activeSelf) {
            return;
        }
        // Every worker held by BuffProxy is scanned on each tick; the notification object itself
        // is not read.
        List<GKClient.Worker> workers = BuffProxy.Instance.workers;
        foreach (GKClient.Worker worker in workers) {
            // Busy and finished workers update their bar. A worker whose Lefttime reaches 0 is set
            // to IDLE here, so later ticks no longer pass the BUSY test for it.
            if (WorkerStatus.BUSY == worker.status || worker.IsFinish) {
                int mixType = BuffProxy.Instance.getMixType(worker.sub_type);
                BuffItemListView.setPercent(mixType, worker.percent, worker.Lefttime);
                if (0 == worker.Lefttime) {
                    worker.status = WorkerStatus.IDLE;
                }
            }
        }
    }
    
    private void FinishWork(INotification obj) {
        if (BuffItemListView == null || !BuffItemListView.gameObject.activeSelf) {
            return;
        }
        WorkerNotication notication = (WorkerNotication)obj;
        GKClient.Worker worker = notication.worker;
        int mixType = BuffProxy.Instance.getMixType(worker.sub_type);
        // FinishWork and CancelWork both hide the bar for the worker's mix type and call Idle.
        // While the view is inactive they return first, so the worker is not idled by this
        // mediator.
        BuffItemListView.hidePercent(mixType);
        worker.Idle();
    }
    
    private void CancelWork(INotification obj) {
        if (BuffItemListView == null || !BuffItemListView.gameObject.activeSelf) {
            return;
        }
        WorkerNotication notication = (WorkerNotication)obj;
        int mixType = BuffProxy.Instance.getMixType(notication.worker.sub_type);
        BuffItemListView.hidePercent(mixType);
        notication.worker.Idle();
    }

    /// <summary>
    /// 升级副宫，或拆掉副宫隐藏或显示除了迁都神殿外所有的buff（房包）
    /// </summary>
    /// <param name="obj">Object.</param>
    private void UpdateBuilding(INotification obj)
    {
        if (BuffItemListView != null && BuffItemListView.gameObject.activeSelf) {
            if (obj != null) {
                UpdateBuildingNotication notication = (UpdateBuildingNotication) obj;
                if (notication.BuildingVO != null)
                {
                    // Only the castle type triggers a rebuild; the view is cleared first so old
                    // rows are dropped, as in OnCreate.
                    if (notication.BuildingVO.type_id == (int)BuildingConstants.CASTLE) // 更新副宫
                    {
                        BuffItemListView.clearData();
                        BuffItemListView.initData(BuffProxy.Instance.getAllPlayerBuffs());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Null when the view component is not a BuffItemListView; every handler checks for that.
    /// </summary>
    public BuffItemListView BuffItemListView {
        get {
            return (ViewComponent as BuffItemListView);
        }
    }
}
