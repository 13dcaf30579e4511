/*
 * Shows the target coordinates, cost and travel time for spying on a map cell, and starts the spy
 * march. The mediator's OnCreate computes the cost from the cell's scout level and the time from
 * MarchProxy, then fills the view. Pressing the button raises OnScoutHandler, which the mediator
 * handles between OnRegister and OnRemove.
 */
using GKClient;
using System;
using GKClient;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[Register(typeof(ScoutViewMediator))]
[ContentID("scout_view")]
[RequireComponent(typeof(__RegisterMediator))]
public class ScoutView : GKContent
{
	public event Action OnScoutHandler;

	public UILabel lblPosition, lblPositionNum;

	public UILabel lblCost, lblCostNum;

	public UILabel lblTime;

	public UILabel lblBtnScout;

	public UISprite icoTime;

	public UILabel lblDesc;

	public void Awake(){

		lblPosition.text = I18n.T("common.position") + ": ";

		lblCost.text = I18n.T("common.scoutcost") + ": ";
		lblBtnScout.text = I18n.T("common.spy");
		lblDesc.text = I18n.T ("building.watchtower.tips2");
	}

	/// <summary>
	/// Fills only the value labels; Awake has already set the captions.
	/// </summary>
	public void UpdateData(int x, int y, int cost, int time){
		lblPositionNum.text = CoordUtils.FormatCoord2D(x, y);

		lblCostNum.text = ExtraMethods.FormatWithComma (cost);

		lblTime.text = Formatter.FormatTime(time, false);
	}

	public void OnScout(){
		if (null != OnScoutHandler) {
			OnScoutHandler();
		}
	}
}

/// <summary>
/// Owns the target cell for the scout window and turns the view's button event into a spy march.
/// </summary>
public class ScoutViewMediator : GKContentMediator
{
	public new const string NAME = "ScoutViewMediator";

	private MapCellVO mapCell;

	public ScoutViewMediator (object viewComponent) : base(NAME, viewComponent) {
	}

	public override void OnRegister ()
	{
		base.OnRegister ();

		ScoutView.OnScoutHandler += OnScoutHandler;
	}

	public override void OnRemove ()
	{
		base.OnRemove ();

		ScoutView.OnScoutHandler -= OnScoutHandler;
	}

	protected override void OnCreate (object data)
	{
		mapCell = data as MapCellVO;

		SetTitle (I18n.T ("common.spy"));

		int level = mapCell.soutLevel;

		int cost = MapProxy.Instance.GetScoutCost(level);

		int needTime = MarchProxy.Instance.GetScoutTime(mapCell);

		ScoutView.UpdateData(mapCell.localX, mapCell.localY, cost, needTime);
	}

	/// <summary>
	/// CheckProtection receives a callback that creates the spy march with an empty dictionary and
	/// closes the dialog; the integer the callback gets is forwarded as do_break_peaceshield.
	/// </summary>
	private void OnScoutHandler(){
		Action<int> cb = delegate(int do_break_peaceshield) {
			MarchProxy.Instance.CreateMarch (mapCell, MarchSubType.SPY, new Dictionary<int, int> (), null, do_break_peaceshield);
			GKFrameManager.Instance.Hide("scoutviewdialog");
		};

		MarchProxy.Instance.CheckProtection (mapCell, cb, true);
	}

	/// <summary>
	/// The returned map is empty, so this mediator reacts to no notifications.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>>();
	}

	public ScoutView ScoutView{
		get{ return ViewComponent as ScoutView; }
	}
}
