using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

/// <summary>
/// Mediator of the equipment crafting page: shows the equipment passed in, and redraws the craft
/// state when a job starts, ends or is cancelled and when resources change.
/// </summary>
public class EquipCraftingViewMediator : GKContentMediator
{
	public new const string NAME = "EquipCraftingViewMediator";

	public EquipCraftingViewMediator(object viewComponent) : base(NAME, viewComponent) { }

	protected override void OnCreate(object data)
	{
		SetTitle(I18n.T("common.craft_equipment"));
		View.initData(data as GKClient.EquipVO);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>()
		{
			{ "worker_start", UpdateCraft },
			{ "finishworker", UpdateCraft },
			{ "cancelWorker", UpdateCraft },
			{ WorkerNotication.WORKER_REACH_ENDTIME, UpdateCraft },
			{ "resource_change", UpdateSliver },
		};
	}

	void UpdateCraft(INotification noti)
	{
		if (View == null || !View.gameObject.activeSelf || View.equipVO == null)
			return;
		View.setCraft();
	}

	void UpdateSliver(INotification noti)
	{
		if (View == null || !View.gameObject.activeSelf || View.equipVO == null)
			return;
		View.setSliverValue();
	}

	public EquipCraftingView View { get { return ViewComponent as EquipCraftingView; } }
}
