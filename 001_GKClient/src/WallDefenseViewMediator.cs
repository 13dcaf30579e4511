/*
 * Connects the wall defence view to the server and to notifications. View events are subscribed in
 * OnRegister and the same handlers are removed in OnRemove. OnCreate sets the title, fills the
 * view and applies the current fire state. Server callbacks and the repair-time, city-state and
 * defence notifications all feed back into the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;
using SELSAVIO;

public class WallDefenseViewMediator : GKContentMediator
{
	public const string NAME = "WallDefenseViewMediator";
	public WallDefenseViewMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}

	public WallDefenseView WallDefenseView
	{
		get { return ViewComponent as WallDefenseView; }
	}

	public override void OnRegister()
	{
        base.OnRegister();

		WallDefenseView.OnRepairHandler += RepairWall;
		WallDefenseView.OnOutFireHandler += OutFire;
		WallDefenseView.OnInstantRepairHandler += InstantRepair;
	}

	public override void OnRemove()
	{
        base.OnRemove();

		WallDefenseView.OnRepairHandler -= RepairWall;
		WallDefenseView.OnOutFireHandler -= OutFire;
		WallDefenseView.OnInstantRepairHandler -= InstantRepair;
	}

	protected override void OnCreate(object data)
	{
		SetTitle (I18n.T ("common.defense"));

		WallDefenseView.Init();
		UpdateCityFireState();
	}

	void OutFire()
	{
		NetProxy.Instance.OnOutFire(CityProxy.Instance.City.id, delegate
		                            {
			UpdateCityFireState();
		});
	}

	void RepairWall(GKClient.BuildingVO vo)
	{
		this.WallDefenseView.addDefense();
		// The view animates first, and the reply only triggers the delayed re-read. The null check
		// covers a view that is gone by then.
		NetProxy.Instance.OnRepairWall(CityProxy.Instance.City.id, delegate()
		{
			if (this.WallDefenseView != null)
			{
				this.WallDefenseView.delayUpdateDefense();
			}
		});
	}

	void InstantRepair()
	{
		// 使用修复道具
		GetAndUseItemData gUseData = new GetAndUseItemData(new int[]{40302}, null , string.Empty, null, null, null, true, null);
		QuickWindow.instance.Show ("getanduse_item_content" , gUseData);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, System.Action<INotification>> 
		{
			{ "repair_defense_time", updateRepairTime },
			{ "cityStateUpdate", (args) => {
				UpdateCityFireState();
			}},
			{ "update_city_defense", (args) => {
				checkCityDefense();
			}}
		};
	}
	
	void UpdateCityFireState()
	{
		bool isFire = false;
		// The wall counts as burning if any of the city's states is BURNING.
		foreach (var state in CityProxy.Instance.City.states)
		{
			if ((CityStatesConstants)state == CityStatesConstants.BURNING)
			{
				isFire = true;
			}
		}

		WallDefenseView.RefreshFireState(isFire, GetFireWorker());
	}
	
	void updateRepairTime (INotification obj)
	{
		WallDefenseNotification msg = obj as WallDefenseNotification;
		// Forwards the time from the notification, where -1 means the repair has ended.
		WallDefenseView.onTime(msg.s_Time);
	}

	void checkCityDefense ()
	{
		// At or above capacity, sends the same -1 that the repair-end notification uses, which
		// hides the repair buttons.
		if(CityProxy.Instance.City.defence >= CityProxy.Instance.getTotalCityDefenseCapacity())
		{
			WallDefenseView.onTime(-1);
		}
	}

	Worker GetFireWorker()
	{
		// Returns the first castle fire worker, or null when none exists.
		List<Worker> results = CityProxy.Instance.City.workers.FindAll((Worker w) => {
			return w.type == WorkerType.CASTLE_FIRE;
		});
		
		if (results != null && results.Count > 0)
		{
			return results[0];
		}
		
		return null;
	}

}
