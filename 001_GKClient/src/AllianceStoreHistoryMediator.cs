/*
 * Connects the history view's tab selection to server queries. OpenPageHandler shows a loading
 * indicator over the list and relabels the three column headers. It then asks AllianceStoreProxy
 * for either the purchase history or the per-member totals, turns each record into a three-string
 * row and passes the rows to the page. The callbacks only touch the page while the view component
 * is still non-null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;
using SELSAVIO.APP_VERSION;

public class AllianceStoreHistoryMediator : GKContentMediator {
	public const string NAME = "AllianceStoreHistoryMediator";

	public AllianceStoreHistoryMediator (object viewComponent)
		: base (AllianceStoreHistoryMediator.NAME, viewComponent) {
	}

	public override void OnRegister () {
		base.OnRegister ();

		this.AllianceStoreHistory.SelectTabHandler += OpenPageHandler;
	}

	public override void OnRemove () {
		base.OnRemove ();
	}

	protected override void OnCreate (object data) {
		base.OnCreate (data);

		SetTitle(I18n.T("common.history"));
		Utils.setHNavigationWindowPaper (this.AllianceStoreHistory.window);
	}

    #region Open Content

	private void OpenPageHandler (int index) {
		// Hides the empty marker while the request is pending; UpdateData decides again when the
		// results arrive.
		AllianceStoreHistory.historyPage.empty.gameObject.SetActive(false);
        NetIndicatorManager.Instance.ShowIndicator("ALLIANCE_STORE_HISTORY", new NetIndicatorVO {
			trigger = AllianceStoreHistory.historyPage.listView.gameObject,
			POS = INDICATOR_POS.LIST,
			Mask = true
		});

		// Index 1 is the History tab, the second page added; each record becomes a name, an item
		// count and a formatted time.
		if (index == 1) {
			List<string[]> titles = new List<string[]> ();
			AllianceStoreHistory.historyPage.SetData (I18n.T ("alliancestore.history.membername"), I18n.T ("alliancestore.history.itempurchased"), I18n.T("alliancestore.history.time"));
			AllianceStoreProxy.Instance.GetBuyHistory ((List<ApiAllianceShopBuyVO> list) => {
				if (AllianceStoreHistory != null) {
					if (list != null && list.Count > 0) {
						foreach (var item in list) {
							titles.Add (new string[]{ item.player_name, item.item_count.FormatWithComma(), Utils.FormatTime(item.time) });
						}
					}
					// An empty or null result still passes an empty row list, which makes the page
					// show its empty sprite.
					AllianceStoreHistory.historyPage.UpdateData (titles);
				}
			});
		} else {
			List<string[]> titles = new List<string[]> ();
			AllianceStoreHistory.historyPage.SetData (I18n.T ("alliancestore.history.membername"), I18n.T ("alliancestore.history.fundsearned"), I18n.T ("alliancestore.history.loyaltyspent"));
			AllianceStoreProxy.Instance.GetTotalHistory ((List<ApiAllianceShopVO> list) => {
				if (AllianceStoreHistory != null) {
					if (list != null) {
						// Sorts totals by alliance_point in descending order before the rows are
						// built; for example, points 50, 200, 10 become 200, 50, 10.
						list.Sort(delegate(ApiAllianceShopVO x, ApiAllianceShopVO y) {
							return y.alliance_point - x.alliance_point;
						});
					}
					if (list != null && list.Count > 0) {
						foreach (var item in list) {
							titles.Add(new string[]{ item.player_name, item.alliance_point.FormatWithComma(), item.clan_point.FormatWithComma()} );
						}
					}
					AllianceStoreHistory.historyPage.UpdateData (titles);
				}
			});
		}
	}
    #endregion

    #region Message
	public override IDictionary<string, Action<INotification>> ListNotificationInterests () {
		return base.ListNotificationInterests ();
	}
    #endregion

	private AllianceStoreHistory AllianceStoreHistory {
		get {
			return base.ViewComponent as AllianceStoreHistory;
		}
	}
}
