/*
 * Mediator for the player_buff_sub view. OnCreate converts its data to a mix type, which sets the
 * title and picks the BuffGDS list to show. Worker notifications are filtered by worker id through
 * the view's isHasItem, so only items in this list update or hide the shared progress bar. An item
 * change is passed to the view, and any exception it throws is caught and logged. Every handler
 * returns early if the view is missing or inactive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

//玩家拥有的buff列表
public class BuffSubItemListMediator : GKContentMediator {
    public new const string NAME = "BuffSubItemListMediator";
    
    public BuffSubItemListMediator(object viewComponent) : base(NAME, viewComponent)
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
        // The data is the mix type string from BuffItemListView.clickItem; Convert.ToInt32 throws
        // on text that is not a number.
        int mixType = Convert.ToInt32(data);
        this.SetTitle(BuffProxy.Instance.getBuffName(mixType));
        BuffSubItemList.clearData();
        // Cleared first because the view's item dictionary uses Add, which throws on an id already
        // present.
        BuffSubItemList.initData(BuffProxy.Instance.getBuffGDSList(mixType), mixType);
    }
    
    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>{
            {"player_item_change", ChangePlayerItem},
            {"worker_doing", DoingWork},
            {"finishworker", FinishWork},
            {"cancelWorker", CancelWork},
        };
    }
    
    public void ChangePlayerItem(INotification obj) {
        if (BuffSubItemList == null) {
            return;
        }
        if (!BuffSubItemList.gameObject.activeSelf) {
            return;
        }
        ItemNotication notication = (ItemNotication)obj;
        try {
            BuffSubItemList.setChangeItem(notication.item);
        } catch {
            Debug.LogError("-----ChangePlayerItem error");
        }
    }
    
    private void DoingWork(INotification obj) {
        if (BuffSubItemList == null || !BuffSubItemList.gameObject.activeSelf) {
            return;
        }
        List<GKClient.Worker> workers = BuffProxy.Instance.workers;
        foreach (GKClient.Worker worker in workers) {
            // Worker ids are compared with the item ids of the listed entries, not with mix types
            // as in the buff list.
            if (BuffSubItemList.isHasItem(worker.id)) {
                if (WorkerStatus.BUSY == worker.status || worker.IsFinish) {
                    BuffSubItemList.setBuffInfo(worker.id, worker.percent, worker.Lefttime);
                    if (0 == worker.Lefttime) {
                        // Setting IDLE once Lefttime hits 0 stops later ticks from treating the
                        // worker as BUSY.
                        worker.status = WorkerStatus.IDLE;
                    }
                }
            }
        }
    }
    
    private void FinishWork(INotification obj) {
        if (BuffSubItemList == null || !BuffSubItemList.gameObject.activeSelf) {
            return;
        }
        WorkerNotication notication = (WorkerNotication)obj;
        GKClient.Worker worker = notication.worker;
        if (BuffSubItemList.isHasItem(worker.id)) {
            BuffSubItemList.hideBuffInfo(worker.id);
        }
        // Idle runs even when the worker's item is not in this list, so any finish while the view
        // is active idles its worker.
        worker.Idle();
    }
    
    private void CancelWork(INotification obj) {
        if (BuffSubItemList == null || !BuffSubItemList.gameObject.activeSelf) {
            return;
        }
        WorkerNotication notication = (WorkerNotication)obj;
        GKClient.Worker worker = notication.worker;
        if (BuffSubItemList.isHasItem(worker.id)) {
            BuffSubItemList.hideBuffInfo(worker.id);
        }
        notication.worker.Idle();
    }
    
    public BuffSubItemListView BuffSubItemList {
        get {
            return (ViewComponent as BuffSubItemListView);
        }
    }
}
