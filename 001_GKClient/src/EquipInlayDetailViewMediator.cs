/*
 * Keeps the gem socket page in step with the equipment. On creation it draws the equipment passed
 * in the EquipInlayData, and on "player_equip_change" it redraws from the proxy's copy with the
 * same player equipment id.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class EquipInlayDetailViewMediator : GKContentMediator {

	public const string NAME = "EquipInlayDetailViewMediator";
	public EquipInlayDetailViewMediator(object viewComponent) : base(NAME, viewComponent) {}
	public EquipInlayDetailView DetailView { get { return ViewComponent as EquipInlayDetailView; } }

	protected override void OnCreate(object data) {
		DetailView.InitUI(((EquipInlayData)data).equip);
	}

	/// <summary>
	/// A gem set or taken out shows at once in the sockets.
	/// </summary>
	private void OnUpdateEquipment(INotification noti) {
		// The view's own equip is not reused, so the redraw shows the proxy's current sockets and
		// gems.
		DetailView.InitUI(EquipProxy.Instance.getPlayerEquipVO(DetailView.equip.PlayerEquipID));
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		return new Dictionary<string, Action<INotification>>{
			{"player_equip_change", OnUpdateEquipment}
		};
	}
}
