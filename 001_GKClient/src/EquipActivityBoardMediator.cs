/*
 * Connects EquipActivityBoard to notifications: resource changes refresh the silver label, and
 * worker notifications refresh or close the board, each only while the view is active. OnCreate
 * resets isDoingWork, clears the board and rebuilds it. A finished or expired equipment job hides
 * the window and moves to the blacksmith building's slot; a cancelled job sets the worker back to
 * idle and refreshes the worker display.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipActivityBoardMediator : GKContentMediator
{
	public new const string NAME = "EquipActivityBoardMediator";

	private bool isDoingWork;

	public EquipActivityBoard View => base.ViewComponent as EquipActivityBoard;

	public EquipActivityBoardMediator(object viewComponent)
		: base("EquipActivityBoardMediator", viewComponent)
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
		SetTitle(I18n.T("common.event.equipment"));
		isDoingWork = false;
		// initData appends to datas without emptying it, so clearData runs before it.
		View.clearData();
		View.initData();
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>
		{
			{
				"resource_change",
				UpdateResourceChange
			},
			{
				"worker_doing",
				DoingWork
			},
			{
				"finishworker",
				UpdateWork
			},
			{
				"cancelWorker",
				UpdateWork
			},
			{
				WorkerNotication.WORKER_REACH_ENDTIME,
				UpdateWork
			}
		};
	}

	private void UpdateResourceChange(INotification noti)
	{
		if (View != null && View.gameObject.activeSelf)
		{
			View.setSliverValue();
		}
	}

	/// <summary>
	/// isDoingWork lets only the first busy notification per job refresh the view; later ones
	/// are ignored.
	/// </summary>
	private void DoingWork(INotification obj)
	{
		if (!(View == null) && View.gameObject.activeSelf && !isDoingWork)
		{
			Worker equipCraftWorker = CityProxy.Instance.getEquipCraftWorker();
			if (equipCraftWorker != null && equipCraftWorker.equipWorker != null && equipCraftWorker.status == WorkerStatus.BUSY)
			{
				View.setWorker();
				isDoingWork = true;
			}
		}
	}

	private void UpdateWork(INotification obj)
	{
		if (View == null || !View.gameObject.activeSelf)
		{
			return;
		}
		// All three worker notifications routed here carry a WorkerNotication; jobs of other
		// worker types are ignored.
		WorkerNotication workerNotication = (WorkerNotication)obj;
		Worker worker = workerNotication.worker;
		if (worker.type != WorkerType.EQUIPMENT)
		{
			return;
		}
		// Clearing the flag lets the next job's first busy notification refresh the board again.
		isDoingWork = false;
		if (workerNotication.Name == "finishworker" || workerNotication.Name == WorkerNotication.WORKER_REACH_ENDTIME)
		{
			GKFrameManager.Instance.Hide(View.window.id);
			BuildingVO buildingVO = CityProxy.Instance.City.FindBlackSmithBuilding();
			if (buildingVO != null)
			{
				SendNotification(new MoveSlotNotication(buildingVO.slot, 0.5f, null));
			}
		}
		else
		{
			// The worker is set idle before setWorker so the board re-reads the crafting worker
			// after the cancel.
			worker.status = WorkerStatus.IDLE;
			View.setWorker();
		}
	}
}
