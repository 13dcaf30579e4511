/*
 * Mediator for the dragon talent tab. It subscribes to the view's use and go-to handlers while
 * registered and fills the view on creation. It refreshes the view whenever an
 * update_dragon_status notification arrives. Use goes straight to the dragon proxy. Go-to picks an
 * action from the dragon's state: a toaster for an unopened dragon, hatching or the dragon dialog
 * for an egg, or the talent tab of the dragon prop dialog.
 */
using SELSAVIO.I18N;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class DragonTalentViewMediator : GKContentMediator
{
	public new const string NAME = "DragonTalentViewMediator";
	public DragonTalentViewMediator (object viewComponent) : base(NAME, viewComponent) {
	}

	public override void OnRegister () {
		base.OnRegister ();
		// Paired with the removals in OnRemove, so the same view is not left holding handlers of a
		// removed mediator.
		DragonTalentView.OnUseTalentHandler += UseTalentHandler;
		DragonTalentView.OnGotoTalentHandler += GotoTalentHander;
	}
	
	public override void OnRemove () {
		DragonTalentView.OnUseTalentHandler -= UseTalentHandler;
		DragonTalentView.OnGotoTalentHandler -= GotoTalentHander;
		base.OnRemove ();
	}
	
	protected override void OnCreate (object data) {
		DragonTalentView.UpdateData ();
	}

	public DragonTalentView DragonTalentView {
		get{ return ViewComponent as DragonTalentView;}
	}
	
	private void UseTalentHandler(DragonTalentVO vo) {
		// Uses the talent id, the owning dragon's id and type, and a fixed 0 argument.
		DragonProxy.Instance.UseDragonTalent (vo.talent_id, vo.dragon.id, 0, vo.dragon.DragonType);
	}

	private void GotoTalentHander(DragonTalentVO vo) {
		if (vo.dragon.IsNotOpen) {//if dragon's not unlocked, remind user
			Dictionary<string, object> context = new Dictionary<string, object>();
			context["dragon_name"] = vo.dragon.name;
			// Fills the dragon name into the localized toaster text through the context
			// dictionary.
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.dragon.unhatched", context), "common_tanhao", 0);
		} else if (vo.dragon.IsEgg || vo.dragon.IsPrePare) {//hatch
			if(vo.dragon.HasBornTime) {
				// With a birth time the egg is opened in place, and the callback broadcasts the
				// dragon's gift data for update_dragon_gift listeners.
				DragonProxy.Instance.OpenDragonEgg(vo.dragon.DragonType, delegate(){
					DragonGiftVO giftVO = DragonProxy.Instance.getDragonGiftVOByType(vo.dragon.DragonType);
					SendNotification(new DragonUpgradeNotication(giftVO, "update_dragon_gift"));
				});
			} else {
				// The buff dialog is closed before other dialogs open so they do not stack.
				GKFrameManager.Instance.Hide ("playerbuffdialog");
				DragonProxy.Instance.OpenDragonDialog(vo.dragon);
			}
		} else {
			OpenDragonPropDialog(vo);
		}
	}
	
	private void GotoDragonBuilding() {
		GKFrameManager.Instance.Hide ("playerbuffdialog");
	}

	// open dragon prop dialog;
	private void OpenDragonPropDialog(DragonTalentVO vo) {
		GKFrameManager.Instance.Show (
			"dragon_prop_dialog", 
			"dragon_prop_content",
			new Dictionary<string, object>{{"dragon", vo.dragon},
				{"type", DRAGON_PROP.TALENT}}, "popbigwindow");	
		GKFrameManager.Instance.Hide ("playerbuffdialog");
	}

	//===========================update date===========================
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> { 
			{ "update_dragon_status", UpdateData },
		};
	}
	
	private void UpdateData(INotification noti){
		// The notification may arrive when no view is attached, so the refresh is skipped in that
		// case.
		if (DragonTalentView == null) {
			return;
		}
		DragonTalentView.UpdateData ();
	}
}
