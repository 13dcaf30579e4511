/*
 * Builds the trap tab of the troop info window. initData sets the heading labels on its first run
 * only, then setDatas refills the shared datas list from the city's player traps, writes the trap
 * total and capacity, updates the empty warning and reloads the list. The list then asks
 * ItemForRowAtIndexPath for each row, which binds the entry at that index to a CityTrapInfoItem.
 * Dismiss clicks from rows arrive at clickTrapDismiss.
 */
using GKClient;
using System;
using GKClient;
using System.Collections.Generic;
using SELSAVIO;
using GKView;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("city_trap_info_view")]
[RequireComponent (typeof(__RegisterMediator))]
[Register(typeof(CityTrapInfoViewMediator))]
public class CityTrapInfoView : BaseListView {
	public UILabel overviewLabel;
	public UILabel totalTrapsLabel;
	public UILabel trapCapacityLabel;
	public UILabel total_traps;
	public UILabel trap_capacity;
	
	public int tab {
		get;
		set;
	}
	
	public void Awake ()
	{
		base.Awake();
		// The list starts empty here so that setDatas can clear and refill it on every call.
		this.datas = new List<GKClientVO>();
		lblEmptyWarning.text = I18n.T("dialog.empty.traps");
	}
	
	public void initData() {
		initUI ();
		if (!this.isInitUI) {
			this.isInitUI = true;
			overviewLabel.text = I18n.T("common.overview");
			totalTrapsLabel.text = I18n.T("common.totaltraps");
			trapCapacityLabel.text = I18n.T ("effect.trap_capacity");
		}
		
		setDatas ();
	}
	
	public void setDatas(){
		if (this.datas.Count > 0) {
			this.datas.Clear ();
		}
		
		foreach (var troop in CityProxy.Instance.City.FIndPalyerTraps()) {
			this.datas.Add (troop);
		}
		this.total_traps.text = ExtraMethods.FormatWithComma(CityProxy.Instance.getTotalCityTrap());
		this.trap_capacity.text = ExtraMethods.FormatWithComma(Convert.ToInt32(CityProxy.Instance.getTotalTrapCapacity()));
		this.setEmptyWarning ();
		this.listView.ReloadData ();
	}
	
	public override ViewListItem ItemForRowAtIndexPath (GKListView listView, int index) {
		CityTrapInfoItem item = (CityTrapInfoItem)base.ItemForRowAtIndexPath (listView, index);
		// The as cast yields null for any datas entry that is not a TroopVO.
		item.initData (this.datas [index] as TroopVO);
		return item;
	}
	
	public void clickItem(string id){
		Debug.Log("-----Click item: "+id);
	}
	
	public void clickTrapDismiss(TroopVO troopVO){
		QuickWindow.instance.Show ("dismisstroop_content", troopVO);
	}
}
