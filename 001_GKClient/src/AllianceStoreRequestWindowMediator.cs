using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.I18N;

public class AllianceStoreRequestWindowMediator : GKContentMediator {
	public const string NAME = "AllianceStoreRequestWindowMediator";

	private static Action cch;

	public AllianceStoreRequestWindowMediator (object viewComponent)
		: base (AllianceStoreRequestWindowMediator.NAME, viewComponent) {
	}

	public override void OnRegister () {
		base.OnRegister ();

		view.HandlerSendApplyStoreRequest += SendApplyStoreRequest;
	}

	/// <summary>
	/// Paired with OnRegister, so each registration leaves exactly one handler.
	/// </summary>
	public override void OnRemove () {
		base.OnRemove ();

		view.HandlerSendApplyStoreRequest -= SendApplyStoreRequest;
	}

	protected override void OnCreate (object data) {
		view.SetData (data as BuyItemVO);
	}

	private void SendApplyStoreRequest (string msg) {
		// Goes to alliance chat. The toaster comes only from the callback passed here.
		NetProxy.Instance.OnSendChatMessage (GKClient.ChatType.ALLIANCE, msg, null, () => {
			ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.request.alliance.item"), "common_tanhao", 0);
		}, null);

		// The window hides right after sending, without waiting for the chat reply.
		QuickWindow.instance.Hide ();
	}
    
    #region Message
	/// <summary>
	/// An empty dictionary is returned instead of the base set, so this mediator listens to no
	/// notifications.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests () {
		var notification = new Dictionary<string, Action<INotification>> ();

		return notification;
	}
    #endregion

	public AllianceStoreRequestWindow view {
		get {
			return ViewComponent as AllianceStoreRequestWindow;
		}
	}
}
