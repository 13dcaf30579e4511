/*
 * Connects a GetAndUseItemWindow to the notification system. OnCreate passes the creation payload
 * to the window's initData, and inventory-change notifications forward the item id and count to
 * the window's ChangePlayerItem. Worker-finish, march-line-end and gold-shortage notifications
 * hide the shared QuickWindow while the window is active; the worker ones do so only when the
 * window's obj is the same worker.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

public class GetAndUseItemWindowMediator:GKContentMediator {
    public const string NAME = "GetAndUseItemWindowMediator";

    public GetAndUseItemWindowMediator(object viewComponent) : base (NAME, viewComponent) {

    }

    public override void OnRegister() {
        base.OnRegister();
    }

    public override void OnRemove() {
        base.OnRemove();
    }

    /// <summary>
    /// The creation data must be a GetAndUseItemData; any other type makes the cast throw.
    /// </summary>
    protected override void OnCreate(object data) {
        GetAndUseItemData _data = (GetAndUseItemData)data;
        GetAndUseItemWindow.initData(_data);
    }

    /// <summary>
    /// Maps each notification name to the handler that runs when it is sent; two worker
    /// notifications share FinishWork.
    /// </summary>
    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        return new Dictionary<string, Action<INotification>>() {
            {"player_item_change", ChangePlayerItem},
            {"finishworker", FinishWork},
            {WorkerNotication.WORKER_REACH_ENDTIME, FinishWork},
            {"finish_march_line", endWork},
            {"gold_not_enough", GoldNotEnough},
        };
    }

    /// <summary>
    /// Acts only while the window is shown, and skips notifications that carry no item.
    /// </summary>
    public void ChangePlayerItem(INotification obj) {
        if (GetAndUseItemWindow != null && GetAndUseItemWindow.gameObject.activeSelf) {
            ItemNotication itemNotication = (ItemNotication)obj;
            if (itemNotication.item != null) {
                GetAndUseItemWindow.ChangePlayerItem(itemNotication.item.id, itemNotication.item.count);
            }
        }
    }

    /// <summary>
    /// Closes the window when the finished march line's job_id equals the id of the worker shown in
    /// the window.
    /// </summary>
    private void endWork(INotification obj) {
        if (GetAndUseItemWindow != null
            && GetAndUseItemWindow.gameObject.activeSelf
            && GetAndUseItemWindow.obj != null
            && GetAndUseItemWindow.obj is GKClient.Worker) {

            UpdateMarchLineNotication notication = obj as UpdateMarchLineNotication;
            long jobID = notication.marchLine.job_id;
            GKClient.Worker worker = GetAndUseItemWindow.obj as GKClient.Worker;
            if (jobID == worker.id) {
                QuickWindow.instance.Hide();
            }
        }
    }

    /// <summary>
    /// Closes the window when the finished worker has the same id as the worker the window was
    /// opened for.
    /// </summary>
    private void FinishWork(INotification obj) {
        if (GetAndUseItemWindow != null
            && GetAndUseItemWindow.gameObject.activeSelf
            && GetAndUseItemWindow.obj != null
            && GetAndUseItemWindow.obj is GKClient.Worker) {

            WorkerNotication notication = obj as WorkerNotication;
            GKClient.Worker worker = notication.worker;
            GKClient.Worker windowWorker = GetAndUseItemWindow.obj as GKClient.Worker;
            if (worker.id == windowWorker.id) {
                QuickWindow.instance.Hide();
            }
        }
    }

    /// <summary>
    /// Any gold shortage closes the active window, whatever item it shows.
    /// </summary>
    private void GoldNotEnough(INotification obj) {
        if (GetAndUseItemWindow != null && GetAndUseItemWindow.gameObject.activeSelf) {
            QuickWindow.instance.Hide();
        }
    }

    /// <summary>
    /// The as-cast yields null when the view component is not this window type, and the handlers
    /// check for that.
    /// </summary>
    public GetAndUseItemWindow GetAndUseItemWindow {
        get {
            return this.ViewComponent as GetAndUseItemWindow;
        }
    }

}
