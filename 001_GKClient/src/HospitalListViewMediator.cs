/*
 * Connects `HospitalListView` to the MVC framework. It gives the window its title and fills it on
 * creation, and it refreshes the cost display when resources or items change. When a hospital
 * worker finishes, it closes the window and moves to the hospital slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.I18N;

public class HospitalListViewMediator : GKContentMediator {
	public const string NAME = "HospitalListViewMediator";

	public HospitalListViewMediator(object viewComponent) : base(NAME, viewComponent) { }

	public override void OnRegister() {
		base.OnRegister();
	}

	public override void OnRemove() {
		base.OnRemove();
	}

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("building.hospital.name"));
        // Clears old pooled rows before `initData` rebuilds them.
        this.HospitalListView.clearData();
        this.HospitalListView.initData();
    }
	
	/// <summary>
	/// Both worker notifications go to `UpdateWork`, which casts them to `WorkerNotication`.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		return new Dictionary<string, Action<INotification>> {
            { "resource_change", ChangeResource },
            { "finishworker", UpdateWork },
            { WorkerNotication.WORKER_REACH_ENDTIME, UpdateWork },
            { "player_item_change", ChangeItem }
		};
	}

    /// <summary>
    /// Only recomputes costs and colours. The row selection stays as it is until select-all is
    /// pressed again.
    /// </summary>
    private void ChangeResource(INotification noti)
    {
        if (this.HospitalListView != null)
        {
            this.HospitalListView.UpdateUiForCurrentTroop();
        }
    }

    private void ChangeItem(INotification noti)
    {
        if(this.HospitalListView != null)
        {
            this.HospitalListView.UpdateUiForCurrentTroop();
        }
    }

    private void UpdateWork(INotification obj)
    {
        // Ignored when the view is gone or inactive, so a worker finishing elsewhere does not
        // reopen or move anything.
        if (this.HospitalListView == null || !this.HospitalListView.gameObject.activeSelf)
            return;

        WorkerNotication manageWorkerNotication = (WorkerNotication)obj;

        Worker w = manageWorkerNotication.worker;

        // Only a hospital worker closes this window. It then pans to the hospital building's slot
        // over 0.3, if one is found.
        if (w.type == WorkerType.HOSPITAL)
        {
            GKFrameManager.Instance.Hide(this.HospitalListView.window.id);
            BuildingVO v = CityProxy.Instance.City.FindHospitalBuilding();
            if (v != null)
            {
                this.SendNotification(new MoveSlotNotication(v.slot, 0.3f));
            }
        }
    }    	

	public HospitalListView HospitalListView {
		get { return ViewComponent as HospitalListView; }
	}

 
}
