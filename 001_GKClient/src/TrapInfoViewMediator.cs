/*
 * Mediates the trap detail view. On creation and on return it loads a trap into the view, and it
 * turns the view's train and instant-train events into server requests. Ordinary training either
 * goes straight to an idle worker or, when the view reports it cannot train, points the player to
 * the first missing resource or opens a quick shop that covers the shortfall with gold. Worker and
 * trap notifications reload the trap from the city, and resource changes recompute costs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKView;
using UnityEngine;
using GKClient;

public class TrapInfoViewMediator : GKContentMediator
{
	public const string NAME = "TrapInfoViewMediator";

	public TrapInfoViewMediator(object viewComponent):base (NAME, viewComponent)
	{

	}

	public override void OnRegister ()
	{
		base.OnRegister ();

		TrapInfoView.OnTrainHandler += OnTrainHandler;
		TrapInfoView.OnTrainNowHandler += OnTrainNowHandler;
	}

	public override void OnRemove ()
	{
		base.OnRemove ();

		TrapInfoView.OnTrainHandler -= OnTrainHandler;
		TrapInfoView.OnTrainNowHandler -= OnTrainNowHandler;
	}

	protected override void OnCreate (object data)
	{
		TrapInfoView.SetData (data, true);
	}

	protected override void OnBack (object data)
	{
		var vo = data as TroopVO;
		
		// Training is allowed only when the research named by REQ_SCIENCE has a level above 0.
		if (ResearchProxy.Instance.getCityDefResearchLevel (vo.unitGDS.REQ_SCIENCE.ToString ()) > 0) {
			vo.CanTrain = true;
		} else {
			vo.CanTrain = false;
		}
		
		TrapInfoView.SetData (vo, true);
	}

	void OnTrainHandler (TroopVO obj, int trainNum)
	{
		if (this.TrapInfoView.IsCanTrain) {
			Worker worker = CityProxy.Instance.FindIdleWorkers (obj, trainNum);
			NetProxy.Instance.OnTrain (worker.id, trainNum, obj);
		} else {
			// Resources are checked in the order wood, food, stone, ore, so only the first missing
			// one is reported; e.g. missing food and ore reports food.
			int notEnough = 0;
			if (!this.TrapInfoView.isWoodEnough) {
				notEnough = (int)ItemTypeConstants.WOOD;
			} else if (!this.TrapInfoView.isFoodEnough) {
				notEnough = (int)ItemTypeConstants.FOOD;
			} else if (!this.TrapInfoView.isStoneEnough) {
				notEnough = (int)ItemTypeConstants.STONE;
			} else if (!this.TrapInfoView.isOreEnough) {
				notEnough = (int)ItemTypeConstants.ORE;
			}

			// When every resource flag is true, notEnough keeps 0 and the quick shop path runs
			// instead.
			if (notEnough > 0) {
				ToasterProxy.Instance.ShowToaster (I18n.T ("toaster.notenough.resource"), "common_tanhao");
				Facade.Instance.SendNotification (new ResQuickGetNotication ((ItemTypeConstants)notEnough));
				return;
			}

			// The callback sends the resource differences and the gold amount only if the player
			// has that much gold.
			QuickShopVO vo = new QuickShopVO (null, TrapInfoView.totalFood, TrapInfoView.totalWood, TrapInfoView.totalStone, TrapInfoView.totalOre, delegate(QuickShopVO vO, int gold) {
				if (PlayerProxy.Instance.HasEnoughGold (gold)) {
					Worker worker = CityProxy.Instance.FindIdleWorkers (obj, trainNum);
					Dictionary<string, long> res_diff_sth = new Dictionary<string, long> ();
					res_diff_sth.Add ("food", vO.DiffFood);
					res_diff_sth.Add ("wood", vO.DiffWood);
					res_diff_sth.Add ("stone", vO.DiffStore);
					res_diff_sth.Add ("ore", vO.DiffOre);
					res_diff_sth.Add ("gold", gold);
					NetProxy.Instance.OnTrain (worker.id, trainNum, obj, res_diff_sth);
				}
			});

			QuickWindow.instance.Show ("quick_shop", vo);
		}
	}

	void OnTrainNowHandler (TroopVO obj, int trainNum)
	{
		NetProxy.Instance.OnInstantTrain (trainNum, obj, TrapInfoView.instantTrainGold);
	}

	void OnTrainCancelHandler (TroopVO obj)
	{
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> {
			{ "worker_start", UpdateTraps },
			{ "finishworker", UpdateTraps },
			{ "updateTraps", UpdateTraps },
			{ "resource_change", ResourceChange }
		};
	}

	void UpdateTraps (INotification obj)
	{
		// The trap is looked up again by type_id so the view shows the city's current entry.
		TroopVO vo = CityProxy.Instance.City.FindTrapById (this.TrapInfoView.trap.type_id);
		if (vo != null) {
			TrapInfoView.SetData (vo, false);
		}
	}

	void ResourceChange (INotification obj)
	{
		if (TrapInfoView == null)
			return;
		this.TrapInfoView.updateCostData ();
	}

	public TrapInfoView TrapInfoView {
		get { return ViewComponent as TrapInfoView; }
	}
}
