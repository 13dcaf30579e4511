using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;
using GKClient;
using AppVersion = SELSAVIO.APP_VERSION.AppVersion;

public class AllianceStoreListMediator : GKContentMediator {
	public const string NAME = "AllianceStoreListMediator";

	private int type;

	public AllianceStoreListMediator (object viewComponent)
		: base (AllianceStoreListMediator.NAME, viewComponent) {
	}

	public override void OnRegister () {
		base.OnRegister ();

        AllianceStoreList.OnStoreHistoryHandler += OnStoreHistoryHandler;
		AllianceStoreList.OnClickItemHandler += OnClickItemHandler;
	}

	public override void OnRemove () {
		base.OnRemove ();
	}

	protected override void OnCreate (object data) {
		base.OnCreate (data);

		// data is the store type passed to ShowContent: 0 for the loyalty store, 1 for the funds
		// catalog.
		type = Convert.ToInt32 (data);

        NetIndicatorManager.Instance.ShowIndicator(INDICATOR_KEY.ALLIANCE_STORE, new NetIndicatorVO {
			trigger = this.AllianceStoreList.listView.gameObject,
			POS = INDICATOR_POS.LIST,
			Mask = true
		});
		// Clears the old rows and banner before the request, so stale data is not shown while
		// loading.
		AllianceStoreList.ResetData (type);

		if (type == 0) {
			SetTitle (I18n.T ("store.item.title"));
			AllianceStoreList.SetHelp (new string[]{ I18n.T ("common.loyalty"), I18n.T ("alliance.store.loyalty.helpcontent") });
			AllianceStoreProxy.Instance.GetStoreList ((itemList) => {
				AllianceStoreList.SetData (type, PlayerProxy.Instance.Loyalty, itemList);
			});
		} else {
			SetTitle (I18n.T ("common.catalog"));
			AllianceStoreList.SetHelp (new string[]{ I18n.T ("common.alliancefunds"), I18n.T ("alliance.store.funds.helpcontent") });
			// The funds catalog is fetched by alliance id and goes through GetCataLogList before
			// display.
			NetProxy.Instance.GetAllianceStoreList (PlayerProxy.Instance.allianceID, (itemList) => {
				AllianceStoreList.SetData (type, AllianceProxy.Instance.AllianceFunds, AllianceStoreProxy.Instance.GetCataLogList (itemList));
			});
		}
	}
    
    #region Open Content
	private void OnStoreHistoryHandler () {
		AllianceStoreList.window.ShowContent ("alliance_store_history_content", null);
	}

	private void OnClickItemHandler (AllianceStoreItemVO vo, int type) {
		if (type == 0) {
			// Any member can buy with loyalty. On success the store is reloaded so the loyalty and
			// stock shown are current.
			AllianceStoreProxy.Instance.BuyAllianceStoreItem (vo.id, type, vo.loyalty_price, vo.number, () => {
				AllianceStoreProxy.Instance.GetStoreList ((itemList) => {
					AllianceStoreList.SetData (type, PlayerProxy.Instance.Loyalty, itemList);
				});
			});
		} else {
			var pos = ((GKClient.AlliancePosition)PlayerProxy.Instance.alliancePos);
			// Only R4 and R5 spend alliance funds directly. Other members get the request window
			// to ask in alliance chat.
			if (pos == GKClient.AlliancePosition.R4 || pos == GKClient.AlliancePosition.R5) {
				AllianceStoreProxy.Instance.BuyAllianceStoreItem (vo.id, type, vo.funds_price, vo.number, () => {
					NetProxy.Instance.GetAllianceStoreList (PlayerProxy.Instance.allianceID, (itemList) => {
						AllianceStoreList.SetData (type, AllianceProxy.Instance.AllianceFunds, AllianceStoreProxy.Instance.GetCataLogList (itemList));
					});
				});
			} else {
				// Unlimited stock (-1) gets no warning; otherwise the warning carries vo.number.
				QuickWindow.instance.Show ("alliance_store_request_window", new BuyItemVO () {
					itemId = vo.id,
					warning = vo.number == -1 ? string.Empty : I18n.T ("common.alliancestoreitemown") + ": " + vo.number
				});
			}
		}
	}
    #endregion

    #region Message
	public override IDictionary<string, Action<INotification>> ListNotificationInterests () {
		var notification = base.ListNotificationInterests ();
		// A UI notice reloads the store of the current type. A building update refilters items by
		// castle level.
		notification.Add (ShowUINoticeNotication.SHOW_UI_NOTICE, RefreshStore);
		notification.Add ("UpdateBuildingNotication", UpdateItem);
		return notification;
	}

	private void UpdateItem (INotification obj) {
		AllianceStoreList.UpdateItems ();
	}

	private void RefreshStore (INotification noti) {
		if (type == 0) {
			AllianceStoreProxy.Instance.GetStoreList ((itemList) => {
				AllianceStoreList.SetData (type, PlayerProxy.Instance.Loyalty, itemList);
			});
		} else {
			NetProxy.Instance.GetAllianceStoreList (PlayerProxy.Instance.allianceID, (itemList) => {
				AllianceStoreList.SetData (type, AllianceProxy.Instance.AllianceFunds, AllianceStoreProxy.Instance.GetCataLogList (itemList));
			});
		}
	}
    #endregion

	private AllianceStoreList AllianceStoreList {
		get {
            return ViewComponent as AllianceStoreList;
		}
	}
}
