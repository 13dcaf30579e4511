/*
 * Links EquipDisassembleView to the MVC framework: on creation it sets the window title and hands
 * the payload, which must be an EquipVO, to the view's setData. It registers no notification
 * interests.
 */
using SELSAVIO.MVC;
using System.Collections.Generic;
using SELSAVIO.I18N;
using GKClient;
using System.Collections;

public class EquipDisassembleViewMediator : GKContentMediator {
	new public const string NAME = "EquipDisassembleViewMediator";
	public EquipDisassembleViewMediator(object viewComponent) : base (NAME, viewComponent)
	{}
	public override void OnRegister() {
		base.OnRegister();
	}
	
	public override void OnRemove() {
		base.OnRemove();
	}
	
	protected override void OnCreate(object data)
	{
		this.SetTitle(I18n.T("common.warning"));
		// An explicit cast, so a payload of another type throws InvalidCastException here.
		this.View.setData((EquipVO)data);
	}
	
	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests () {
		return new Dictionary<string, System.Action<INotification>>();
	}
	
	public EquipDisassembleView View {
		get { return ViewComponent as EquipDisassembleView;}
	}
}
