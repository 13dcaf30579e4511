/*
 * Subscribes to the view's help event for as long as the mediator is registered. The handler
 * builds a city map cell at the target's coordinates and kingdom and hands it to MarchProxy
 * together with a copy of the chosen amounts.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;

/// <summary>
/// Mediator of the resource help (market) page: sends the chosen resources to the alliance member
/// as a resource help march, then clears the page.
/// </summary>
public class MarketViewMediator : GKContentMediator
{
	public new const string NAME = "MarketViewMediator";

	public MarketViewMediator(object viewComponent) : base(NAME, viewComponent) { }

	public override void OnRegister()
	{
		base.OnRegister();
		View.OnResHelpHandler += OnResHelp;
	}

	public override void OnRemove()
	{
		View.OnResHelpHandler -= OnResHelp;
		base.OnRemove();
	}

	protected override void OnCreate(object data)
	{
		View.initData(data as MarketHelpInfo);
	}

	void OnResHelp(int playerID, string name)
	{
		int x = View.target_posX;
		int y = View.target_posY;
		// The kingdom is looked up from the world coordinates, and the cell is marked as a city
		// owned by the helped player.
		MapCellVO cell = new MapCellVO(x, y, ServerProxy.Instance.GetKingDomByWorldCoord(x, y));
		cell.obj_type = (int)MapTypeConstants.CITY;
		cell.obj_id = View.target_cityID;
		cell.playerId = playerID;
		// A copy is sent, so View.Clear in the callback cannot change the submitted amounts; these
		// are pre-tax values.
		Dictionary<int, long> resources = new Dictionary<int, long>(View.ResourceDict);
		MarchProxy.Instance.CreateMarch(cell, MarchSubType.RESOURCEHELP, new Dictionary<int, int>(), (long jobId) =>
		{
			if (View != null)
				View.Clear();
		}, 0, resources);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>();
	}

	public MarketView View { get { return ViewComponent as MarketView; } }
}
