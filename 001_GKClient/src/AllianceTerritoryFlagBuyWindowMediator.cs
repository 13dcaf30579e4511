/*
 * Mediator for the flag purchase dialog. OnCreate reads the callbacks, the building and the target
 * map cell from the data dictionary. It then looks up the price for the territory's current flag
 * count and fills the view. Either buy button ends in Buy, which asks the territory proxy to place
 * the building at the cell's local coordinates, paying with points (0) or gold (1).
 */
using UnityEngine;
using System.Collections;
using SELSAVIO;
using System.Collections.Generic;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;
using System;

public class AllianceTerritoryFlagBuyWindowMediator : GKContentMediator {
	public new const string NAME = "AllianceTerritoryFlagBuyWindowMediator";
	public AllianceTerritoryFlagBuyWindow AllianceTerritoryFlagBuyWindow
	{
		get { 
			return ViewComponent as AllianceTerritoryFlagBuyWindow;
		}
	}

	private Action callback;
	private Action buyCallback;
	private GKClient.AllianceBuildingVO vo;
	private GKClient.MapCellVO mapcell;

	public AllianceTerritoryFlagBuyWindowMediator(object viewComponent) : base(NAME, viewComponent) 
	{
	}
	
	public override void OnRegister ()
	{
		base.OnRegister ();
		this.AllianceTerritoryFlagBuyWindow.OnBuyWithPointHandler += this.BuyWithPointHandler;
		this.AllianceTerritoryFlagBuyWindow.OnBuyWithGoldHandler += this.BuyWithGoldHandler;
	}
	
	public override void OnRemove ()
	{
		base.OnRemove ();
	}
	
	protected override void OnCreate (object data)
	{
		Dictionary<string, object> dict = data as Dictionary<string, object>;
		// The data must be a dictionary holding "callback", "buyok", "vo" and "place". A missing
		// key throws, and a value of the wrong type becomes null.
		this.callback = dict["callback"] as Action;
		this.buyCallback = dict["buyok"] as Action;
		this.vo = dict["vo"] as GKClient.AllianceBuildingVO;
		this.mapcell = dict["place"] as GKClient.MapCellVO;
		AllianceTerritoryVO vot = AllianceTerritoryProxy.Instance.territory;
		int flagNumber = vot.flagNumber;
		int ownPoint = PlayerProxy.Instance.Loyalty;
		// Finds the cost row whose flag count equals the current one. If no row matches, both
		// prices fall back to 0.
		AllianceFlagCost flagV = GDSManager.Instance.allianceFlagCostGDS.Find ((AllianceFlagCost info) => {
			return (info.ALLIANCE_FLAG_NUM == flagNumber);
		});
		int point = flagV != null? flagV.COST_ALLIANCE_LOYALTY : 0;
		int gold = flagV != null? flagV.COST_GOLD : 0;
		this.AllianceTerritoryFlagBuyWindow.SetData (flagNumber, point, ownPoint, gold);
	}

	public void BuyWithPointHandler() {
		this.Buy (0);
	}

	public void BuyWithGoldHandler() {
		this.Buy (1);
	}

	private void Buy(int use_gold)
	{
		AllianceTerritoryProxy.Instance.PlaceAllianceBuilding (mapcell.localX, mapcell.localY, vo.typeid, vo.id,
		                                                       delegate () {
			if(this.buyCallback != null) {
				this.buyCallback();
			}
			QuickWindow.instance.Hide();
		},use_gold);
		// callback runs as soon as the request is sent, not after the reply.
		if (this.callback != null) {
			this.callback();
		}
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		// Returns a new empty map without the base interests, so this mediator reacts to no
		// notifications.
		return new Dictionary<string, Action<INotification>>();
	}
}
