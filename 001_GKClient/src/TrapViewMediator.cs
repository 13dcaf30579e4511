/*
 * Fills the trap screen's grid. On registration, verifyData adds a zero-count entry for each unit
 * definition with TYPE 10 that the city lacks. On creation, the mediator loads the view with the
 * building, finds a busy trap worker and groups the city's traps by level in listDic. The list
 * reads one row per level from listDic, and each worker or trap notification refreshes the busy
 * worker and regroups. It also wires the view's repair event to a wall repair request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using GKView;
using UnityEngine;
using GKClient;
using I18N = SELSAVIO.I18N.I18n;

public class TrapViewMediator : GKContentMediator
{
	public const string NAME = "TrapViewMediator";

	public TrapViewMediator (object viewComponent) : base (NAME, viewComponent)
	{
		
	}

	public override void OnRegister ()
	{
		base.OnRegister ();	
		this.verifyData ();
		TrapView.OnRepairHandler += onRepairWallHandler;
	}

	public override void OnRemove ()
	{
		TrapView.OnRepairHandler -= onRepairWallHandler;
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		this.TrapView.initData (data as BuildingVO);
		
		List<Worker> workers = CityProxy.Instance.GetWorkers (WorkerType.TRAP);
		// Only a busy trap worker is kept; when there is none, worker keeps its prior value.
		Worker worker = workers.Find (delegate(Worker w) { return w.status == WorkerStatus.BUSY; });

		if (worker != null)
			this.worker = worker;
		updateTrapList ();
	}

	Worker worker;

	/// <summary>
	/// Row index 0 reads level key 1, as GetHeight also does, so levels must run from 1 to Count
	/// with no gap or the lookup throws KeyNotFoundException.
	/// </summary>
	IListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		IListItem item = listView.DequeueReusableItem (TrapGridItem.TypeName);
		
		if (item == null) {
			item = listView.CreateNewItem (TrapView.trapGridItemPrefab) as TrapGridItem;
		}

		(item as TrapGridItem).SetData (worker, listDic [index + 1]);
		return item;
	}

	int GetTotalNum (GKListView listView)
	{
		return listDic.Count;
	}

	float GetHeight (GKListView listView, int index)
	{
		return TrapView.getHeight (listDic [index + 1]);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> {
			{ "worker_start", StartTrain },
			{ "worker_doing", DoingTrain },
			{ "finishworker", FinishTrain },
			{ "updateTraps", UpdateTraps }
		};
	}

	private void onRepairWallHandler (BuildingVO vo)
	{
		TrapView.addDefense ();
		// The animation starts before the server call, and its callback schedules the delayed real
		// value only if the view still exists.
		NetProxy.Instance.OnRepairWall (CityProxy.Instance.City.id, delegate() {
			if (TrapView != null) {
				TrapView.delayUpdateDefense ();
			}
		});
	}
	Dictionary<int, List<TroopVO>> listDic = new Dictionary<int, List<TroopVO>>();
	public void verifyData ()
	{
		List<UnitsGDS> trapGDS = GDSManager.Instance.unitsGDS.FindAll (delegate(UnitsGDS gds) {
			return gds.TYPE == 10;
		});
		List<TroopVO> trapVOList = CityProxy.Instance.City.traps;

		TroopVO trapVO = null;
		foreach (UnitsGDS gds in trapGDS) {
			// List.Find returns null when no trap has this type_id, and only then is a placeholder
			// added.
			if (trapVOList.Find (delegate(TroopVO trap) {
				return trap.type_id == gds.ID;
			}) == null) {
				trapVO = new TroopVO ();
				trapVO.type_id = gds.ID;
				trapVO.count = 0;
				trapVO.city = CityProxy.Instance.City;
				CityProxy.Instance.City.AddTraps (trapVO);
			}
		}
	}

	public void updateTrapList ()
	{
		List<TroopVO> troops = CityProxy.Instance.City.traps;

		// listDic keeps its entries between calls; a trap already in its level list is replaced by
		// type_id, otherwise it is appended.
		for (int i = 0, count = troops.Count; i < count; i ++) {
			var trap = troops[i];
			// Traps without a unit definition get no row.
			if (trap.unitGDS == null)
				continue;
			if (!listDic.ContainsKey(trap.Level))
			{
				List<TroopVO> list = new List<TroopVO>();
				list.Add(trap);
				listDic.Add(trap.Level, list);
			}
			else
			{
				List<TroopVO> list = listDic[trap.Level];
				int j = list.FindIndex(_trap => _trap.type_id == trap.type_id);
				if (j < 0) {
					listDic[trap.Level].Add(trap);
				} else {
					listDic[trap.Level][j] = trap;
				}
					
			}
		}
		

		// The data callbacks are assigned on each call before ReloadData.
		TrapView.listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		TrapView.listView.numOfRows = GetTotalNum;
		TrapView.listView.heightForRowAtIndexPath = GetHeight;
		TrapView.listView.ReloadData ();
	}

	private void UpdateTraps (INotification obj)
	{
		refreshWorker ();
		updateTrapList ();
	}

	private void StartTrain (INotification obj)
	{
		refreshWorker ();
		updateTrapList ();
	}

	private void DoingTrain (INotification obj)
	{
	}

	private void FinishTrain (INotification obj)
	{
		refreshWorker ();
		updateTrapList ();
	}

	private void refreshWorker ()
	{
		// Find returns null when no trap worker is busy, which clears worker.
		this.worker = CityProxy.Instance.GetWorkers (WorkerType.TRAP).Find (delegate(Worker w) { return w.status == WorkerStatus.BUSY; });
	}

	void updateRepairTime (INotification obj)
	{
		WallDefenseNotification msg = obj as WallDefenseNotification;
		this.TrapView.onTime (msg.s_Time);
	}

	public GDSManager GDSManager {
		get { return base.Facade.RetrieveProxy ("GDSManager") as GDSManager; }
	}

	public TrapView TrapView {
		get { return ViewComponent as TrapView; }
	}
}
