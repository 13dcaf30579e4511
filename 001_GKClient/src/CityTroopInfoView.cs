using System;
using System.Collections.Generic;
using SELSAVIO;
using GKView;
using GKClient;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// The troop tab of the city's troop and trap overview: troops in the city and out marching, and
/// a row per troop type the player owns, each with a dismiss button. The trap tab is
/// CityTrapInfoView.
/// </summary>
[ContentID("city_troop_info_view")]
[RequireComponent (typeof(__RegisterMediator))]
[Register(typeof(CityTroopInfoViewMediator))]
public class CityTroopInfoView : BaseListView {
	public UILabel overviewLabel;
	public UILabel cityTroopsLabel;
	public UILabel marchTroopsLabel;
	public UILabel city_troops;
	public UILabel march_troops;

	public int tab {
		get;
		set;
	}

	public void Awake ()
	{
		base.Awake();
		this.datas = new List<GKClientVO>();
		lblEmptyWarning.text = I18n.T("dialog.empty.troops");
	}

	public void initData() {
		initUI ();
		if (!this.isInitUI) {
			this.isInitUI = true;
			overviewLabel.text = I18n.T("common.overview");
			cityTroopsLabel.text = I18n.T("common.totaltroops");
			marchTroopsLabel.text = I18n.T("common.marching");
		}

		setDatas ();
	}

	public void setDatas(){
		this.datas.Clear ();
		foreach (var troop in CityProxy.Instance.City.FindPlayerTroops()) {
			this.datas.Add (troop);
		}
		this.city_troops.text = ExtraMethods.FormatWithComma(CityProxy.Instance.getTotalCityTroop());
		this.march_troops.text = ExtraMethods.FormatWithComma(CityProxy.Instance.getTotalMarchTroop());
		this.setEmptyWarning ();
		this.listView.ReloadData ();
	}

	public override ViewListItem ItemForRowAtIndexPath (GKListView listView, int index) {
		CityTroopInfoItem item = (CityTroopInfoItem)base.ItemForRowAtIndexPath (listView, index);
		item.initData (this.datas [index] as TroopVO, true);
		return item;
	}

	/// <summary>
	/// Reached through SendMessageUpwards from CityTroopInfoItem.
	/// </summary>
	public void clickTroopDismiss(TroopVO troopVO){
		QuickWindow.instance.Show ("dismisstroop_content", troopVO);
	}
}
