/*
 * Binds the equipment detail view to network requests. OnRegister attaches the equip and unequip
 * handlers, and OnRemove detaches them. OnCreate picks the value object by type, initialises the
 * view, and routes the window's custom close to the view's reverse animation. A
 * "player_equip_change" notification also closes the view through that same reverse path.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;

public class EquipmentDetailViewMediator : GKContentMediator {
	
	public const string NAME = "EquipmentDetailViewMediator";
	public EquipmentDetailViewMediator(object viewComponent) : base(NAME, viewComponent) {}
	public EquipmentDetailView DetailView { get { return ViewComponent as EquipmentDetailView; } }

	public override void OnRegister() {
		base.OnRegister();
		
		DetailView.EquipHandler += OnEquip; 
		DetailView.UnEquipHandler += OnUnEquip; 
	}
	
	public override void OnRemove() {
		base.OnRemove();
		
		DetailView.EquipHandler -= OnEquip; 
		DetailView.UnEquipHandler -= OnUnEquip; 
	}
	
	private void OnEquip (long EquipID) {
		// Both requests show the indicator on the equip button and pass the break button in
		// mutexArray.
		NetProxy.Instance.OnEquipItem (EquipID, new NetIndicatorVO {
				trigger = DetailView.btnEquip.gameObject,
				mutexArray = new UnityEngine.GameObject[]{ DetailView.btnBreak.gameObject },
				POS = INDICATOR_POS.BUTTON
		}, null);
	}
	
	private void OnUnEquip (long EquipID, int type) {
		NetProxy.Instance.OnUnEquipItem (EquipID, type, new NetIndicatorVO {
				trigger = DetailView.btnEquip.gameObject,
				mutexArray = new UnityEngine.GameObject[]{ DetailView.btnBreak.gameObject },
				POS = INDICATOR_POS.BUTTON
		});
	}

	protected override void OnCreate (object data) {
		
		var param = (EquipmentDetailData)data;
		
		object vo = param.equipVO;
		// Type 3 takes itemVO and every other type takes equipVO, which matches the cast in
		// InitUI.
		if(param.type == 3){
			vo = param.itemVO;
		}
		DetailView.InitUI(vo, param.type);
		DetailView.window.OnCustomCloseHandler += DetailView.OnClose;
	}
	
	private void OnUpdateEquipment(INotification noti) {

		DetailView.OnClose();
	}
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests () {
		
		return new Dictionary<string, Action<INotification>>{
			{"player_equip_change", OnUpdateEquipment}
		};
	}
}
