/*
 * Drives the dragon property view. OnCreate reads the dragon and starting tab from a dictionary,
 * fills the view, and asks for stage confirmation when the dragon needs it. The mediator remembers
 * the tab the view reports, so status updates redisplay the same tab. It routes dragon
 * notifications to the view's effects and worker bar, and updates and stage upgrades for other
 * dragon types are ignored.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

public class DragonPropViewMediator : GKContentMediator
{
	public const string NAME = "DragonPropViewMediator";
	private DragonVO dragon;
	private int tab;

	public DragonPropViewMediator( object viewComponent )
		: base(NAME, viewComponent )
	{

	}

	public override void OnRegister()
	{
		base.OnRegister();
		View.selectTabIndex += SelectTabIndex;
	}

	public override void OnRemove()
	{
		View.selectTabIndex -= SelectTabIndex;
		base.OnRemove();
	}

	protected override void OnCreate(object data )
	{
		// data must be a dictionary holding "dragon" as a DragonVO and "type" as a DRAGON_PROP,
		// whose int value is the tab index.
		var dat = data as Dictionary<string, object>;
		this.dragon = dat["dragon"] as DragonVO;
		var propType = (DRAGON_PROP)dat["type"];
		View.SetData(this.dragon,(int)propType);
		Utils.setHNavigationWindowPaper(View.window);
		// Runs on creation and after each matching status update, so the confirm dialog opens
		// whenever IsStagingNeedConfirm is true.
		PopStaging();
		SetTitle(dragon.name);
	}

	private void SelectTabIndex(int type)
	{
		// Set through View.selectTabIndex, which Tab_ToggleSelected calls during SetData as well
		// as on tab clicks.
		tab = type;
	}

	//需要确认升阶时弹出确认框
	private void PopStaging()
	{
		if (this.dragon.IsStagingNeedConfirm)
		{
			DragonProxy.Instance.OpenDragonUpgradeConfirm(dragon);
		}
	}
	#region 通知
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, System.Action<INotification>> {
			{"update_dragon_status", UpdateData},
			{"open_dragon_upgradelevel", OpenDragonUpgradeLevel},
			{"dragon_stage_upgrade", OpenDragonUpgradeStage},
			{"hide_dragon_upgrade_buttoneffect", hideDragonUpgradeButton},
			{"hide_dragon_stagetupgrading_effect", hideDragonStageUpgradingEffect},
			{"show_iap_view", hideDragonStageUpgradingEffect},

			{"CloseWindowNotication", updateDragonStageUpgradingEffect},
		};
	}

	private void UpdateData(INotification noti)
	{
		if(View == null)
		{
			return;
		}
		var data = (DragonUpgradeNotication)noti;
		// Only updates for the same dragon type apply; the view is redrawn on the last reported
		// tab, and the stored dragon is replaced.
		if(data.dragon.DragonType == dragon.DragonType)
		{
			View.SetData(data.dragon,tab);
			this.dragon = data.dragon;
			PopStaging();
		}
	}

	private void OpenDragonUpgradeLevel(INotification noti)
	{
		if(View == null)
		{
			return;
		}
		View.playEffectLevelUpgrade();
	}

	private void OpenDragonUpgradeStage(INotification noti)
	{
		if(View == null)
		{
			return;
		}
		var data = (DragonUpgradeNotication)noti;
		if(data.dragon.DragonType == dragon.DragonType)
		{
			View.playEffectStageUpgrade(data.dragon, data.gold);
		}
	}

	private void hideDragonUpgradeButton(INotification noti)
	{
		if(View == null)
		{
			return;
		}
		View.upgradePage.hideEffectUpgradeButton();
	}

	private void hideDragonStageUpgradingEffect(INotification noti)
	{
		if(View == null)
		{
			return;
		}
		View.hideEffectStageUpgrading();
	}

	//关闭升级界面 要显示下 升阶信息
	private void updateDragonStageUpgradingEffect(INotification noti)
	{
		if(View == null)
		{
			return;
		}
		var data = (CloseWindowNotication)noti;
		// The worker bar is rechecked only when the upgrade skill dialog or the payment dialog
		// closes.
		if(data.ID == "dragon_upgrade_skill_dialog" || data.ID == "paymentDialog")
		{
			View.UpdateWorker();
		}
	}
	#endregion

	public DragonPropView View
	{
		get
		{
			return ViewComponent as DragonPropView;
		}
	}
}
