/*
 * Mediator for the alliance store landing content. It sets the title, passes the player's loyalty
 * to the view and turns the view's three button events into navigation. Store and catalog open the
 * same list content with data 0 or 1, which AllianceStoreListMediator reads as the store type.
 * History opens the history content with no data.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

public class AllianceStoreMediator : GKContentMediator {
	public const string NAME = "AllianceStoreMediator";

	public AllianceStoreMediator (object viewComponent)
		: base (AllianceStoreMediator.NAME, viewComponent) {
	}

	public override void OnRegister () {
		base.OnRegister ();

		AllianceStore.OnStoreHandler += OnStoreHandler;
		AllianceStore.OnCataLogHandler += OnCataLogHandler;
		AllianceStore.OnStoreHistoryHandler += OnStoreHistoryHandler;
	}

	public override void OnRemove () {
		base.OnRemove ();
	}

	protected override void OnCreate (object data) {
		base.OnCreate (data);

		SetTitle (I18n.T ("dialogs.alliancestore.title"));
		this.AllianceStore.SetData (PlayerProxy.Instance.Loyalty);
	}
    
    #region Open Content
	private void OnStoreHandler () {
		AllianceStore.window.ShowContent ("alliance_store_list_content", 0);
	}

	private void OnCataLogHandler () {
		AllianceStore.window.ShowContent ("alliance_store_list_content", 1);
	}

	private void OnStoreHistoryHandler () {
		AllianceStore.window.ShowContent ("alliance_store_history_content", null);
	}
    #endregion

    #region Message
	public override IDictionary<string, Action<INotification>> ListNotificationInterests () {
		return base.ListNotificationInterests ();
	}
    #endregion

	private AllianceStore AllianceStore {
		get {
            return ViewComponent as AllianceStore;
		}
	}
}
