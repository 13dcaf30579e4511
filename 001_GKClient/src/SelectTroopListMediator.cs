/*
 * Drives the troop-selection dialog for a march. It computes the march capacity and a recommended
 * count for each troop, pushes both to the SelectTroopList view, and sends the march once the view
 * reports a choice. OnCreate reads the MarchVO and the city's troops. UpdateMarchCapacity must run
 * before UpdateRecommendedCount, because the recommendations are clamped against maxCapacity. View
 * events switch between the plain list and three saved formations, save a formation, deploy a
 * dragon whose leadership raises capacity, or start the march. Saved formations are fetched once
 * and cached in settings, and an effect_update notification recomputes everything.
 */
using UnityEngine;
using SELSAVIO;
using System;
using System.Collections.Generic;

/// <summary>
/// Selecttroopslist mediator.
/// </summary>
public class SelectTroopListMediator : GKContentMediator
{
	public new const string NAME = "SelectTroopListMediator";

	/// <summary>
	/// 行军相关信息
	/// .
	/// </summary>
	private	GKView.MarchVO				march;
	private int							maxCapacity;						//最大行军容量
	private	int							dragonLeadership;					//龙统御力
	private int							length;								//行军长度
	private List<GKClient.TroopVO>		troopList;							//兵种列表
	/// <summary>
	/// Cached formation list from the server. It is null until the first formation switch fetches
	/// it, and each fetch or save response replaces it, so later switches skip the request.
	/// </summary>
	private GKServer.TroopSettingList	settings;

	public SelectTroopListMediator (object viewComponent) : base(NAME, viewComponent)
	{
	}

	/// <summary>
	/// Raises the register event.
	/// </summary>
	public override void OnRegister ()
	{
		base.OnRegister ();
		TroopList.onMarchHandler += OnMarchHandler;
		TroopList.OnSwitchMarchModeHandler += OnSwitchModeHandler;
		TroopList.OnSaveTroopSettingHandler += OnSaveTroopSettingHandler;
		TroopList.OnDeployDragonHandler += OnDeployDragonHandler;
	}

	/// <summary>
	/// Raises the remove event.
	/// </summary>
	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	/// <summary>
	/// Expects a GKView.MarchVO as data. length is the distance from the target cell to the
	/// player's city, and it goes to the view with every SetData call.
	/// </summary>
	protected override void OnCreate (object data)
	{
		march		= data as GKView.MarchVO;	
		length 		= march.mapCell.Distance (CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
		// Cleared so that the first switch to a saved formation requests the list again.
		settings	= null;

		dragonLeadership 	= 0;
		troopList			= CityProxy.Instance.City.FindPlayerTroops ();

		// Capacity comes before the recommendations that are clamped against it. The NORMAL switch
		// then sets the title and pushes the list with enough = true.
		UpdateMarchCapacity ();
		UpdateRecommendedCount ();
		OnSwitchModeHandler(SelectTroopList.MarchMode.NORMAL);

		SoundManager.Instance.PlaySound ("sfx_selecttroop");
	}

	private void UpdateMarchCapacity()
	{
		// Example: a city capacity of 1000 plus 200 dragon leadership gives 1200. For a
		// reinforcement or rally join with reinforceMax 800, it becomes 800. Other march types
		// keep the sum.
		maxCapacity = CityProxy.Instance.City.MaxMarchCapacity + dragonLeadership;
		switch(march.marchType)
		{
			case MarchSubType.REINFORCE:
			case MarchSubType.RALLY_JOIN:
				maxCapacity = Mathf.Min (march.reinforceMax, maxCapacity);
			break;
		}
	}

	/// <summary>
	/// Fills recommendMarchCount troop by troop in list order, so earlier troops take capacity
	/// first. On a resource cell, each troop is limited both by the resource still left to carry
	/// and by the capacity left. Elsewhere, only capacity limits it.
	/// </summary>
	private void UpdateRecommendedCount()
	{
		int loaded = 0;
		if (march.mapCell.isResource)
		{
			int resWeight = PlayerProxy.Instance.GetResWeightByType (march.mapCell.obj_type);
			int remain	  = march.mapCell.extraInfo.total;

			// Before FTEComplete, the cell's own total is ignored and a fixed large amount is used
			// instead.
			if (! PlayerProxy.Instance.FTEComplete)
			{
				remain = 1000000;
			}
			foreach(GKClient.TroopVO t in troopList)
			{
				// Example: count 50, load 10 and resWeight 2 give carryAmount 250. With remain
				// 100, the troop gets ceil(100*2/10) = 20 and remain drops to 0, so every later
				// troop gets 0 from this step.
				int carryAmount	= Mathf.FloorToInt (t.count * t.getTroopLoad () / resWeight);
				if(remain - carryAmount < 0)
				{
					t.recommendMarchCount = Mathf.CeilToInt (remain * resWeight / t.getTroopLoad ());
					remain				  = 0;
				}
				else
				{
					t.recommendMarchCount = t.count;
					remain				 -= carryAmount;
				}
				// The resource-based count is then clamped to the capacity left, and loaded never
				// exceeds maxCapacity.
				if(loaded + t.recommendMarchCount >= maxCapacity)
				{
					t.recommendMarchCount = maxCapacity - loaded;
					loaded				  = maxCapacity;
				}
				else
				{
					loaded				 += t.recommendMarchCount;
				}
			}
		}
		else
		{
			foreach(GKClient.TroopVO t in troopList)
			{
				// Example: with maxCapacity 100 and counts 60, 70 and 20, the troops get 60, 40
				// and 0. Once loaded reaches maxCapacity, every later troop gets 0.
				if(loaded + t.count >= maxCapacity)
				{
					t.recommendMarchCount = maxCapacity - loaded;
					loaded				  = maxCapacity;
				}
				else
				{
					t.recommendMarchCount = t.count;
					loaded				 += t.recommendMarchCount;
				}
			}
		}
	}

	/// <summary>
	/// NORMAL shows every troop with its recommended counts, and MODE1 to MODE3 apply a saved
	/// formation. fromCancel only suppresses the not-enough alert in UpdateTroopSettingCount.
	/// </summary>
	private void OnSwitchModeHandler(SelectTroopList.MarchMode mode, bool fromCancel = false)
	{
		switch(mode)
		{
			case SelectTroopList.MarchMode.NORMAL:
			{
				switch(march.marchType)
				{
					case MarchSubType.REINFORCE:
						SetTitle (SELSAVIO.I18N.I18n.T ("common.reinforce"));
					break;
					case MarchSubType.RALLY_STARTUP:
					case MarchSubType.RALLY_JOIN:
						SetTitle (SELSAVIO.I18N.I18n.T ("common.war_rally"));
					break;
					default:
						SetTitle(SELSAVIO.I18N.I18n.T("dialogs.march.title"));
					break;
				}
				TroopList.SetData(troopList, length, maxCapacity, march.mapCell, march, true);
			}
			break;
			case SelectTroopList.MarchMode.MODE1:
			case SelectTroopList.MarchMode.MODE2:
			case SelectTroopList.MarchMode.MODE3:
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				// The mode's numeric value fills the pos placeholder of the title.
				dict["pos"] = (Int32)mode;
				SetTitle(SELSAVIO.I18N.I18n.T("dialogs.march.queue.title", dict));
				if(settings != null)
				{
					UpdateTroopSettingCount(mode, fromCancel);
				}
				else
				{
					// The indicator masks the list until the response arrives. The callback
					// applies the response only while TroopList is non-null, which it stops being
					// once the view component is no longer a SelectTroopList.
					NetIndicatorManager.Instance.ShowIndicator (NetAPI.SendAPI.GET_TROOP_SETTING_LIST, new NetIndicatorVO (){ POS = INDICATOR_POS.LIST, Mask = true, trigger = TroopList.list.gameObject});
					NetProxy.Instance.GetTroopSettingsList(delegate(GKServer.TroopSettingList receive) { 
						if(TroopList != null)
						{
							NetIndicatorManager.Instance.HideIndicator(NetAPI.SendAPI.GET_TROOP_SETTING_LIST);
							settings = receive;
							UpdateTroopSettingCount(mode, fromCancel);
						}
					});
				}
			}
			break;
		}
	}

	/// <summary>
	/// Copies the chosen formation's saved counts onto settingCount, keyed by type_id as a string.
	/// Any mode other than MODE1 or MODE2 reads setting_3. The formation is not enough if a saved
	/// count exceeds the troops owned, or if it names a troop type missing from troopList.
	/// </summary>
	private void UpdateTroopSettingCount(SelectTroopList.MarchMode mode, bool fromCancel = false)
	{
		Dictionary<string, int> numList = null;
		if(mode == SelectTroopList.MarchMode.MODE1)
		{
			numList = settings.troop_setting.setting_1;
		}
		else if(mode == SelectTroopList.MarchMode.MODE2)
		{
			numList = settings.troop_setting.setting_2;
		}
		else 
		{
			numList = settings.troop_setting.setting_3;
		}

		bool enough = true;
		foreach(GKClient.TroopVO t in troopList)
		{
			if(numList.ContainsKey(t.type_id.ToString()))
			{
				t.settingCount = numList[t.type_id.ToString()];
				if(enough && t.settingCount > t.count)
				{
					enough = false;
				}
			}
			else
			{
				t.settingCount = 0;
			}
		}

		if(enough)
		{
			foreach(KeyValuePair<string, int> pair in numList)
			{
				int type = Convert.ToInt32(pair.Key);
				if(troopList.Find (t => t.type_id == type) == null)
				{
					enough = false;
					break;
				}
			}
		}

		// Troops with a saved count come first, and within each group TroopProxy.SortRules decides
		// the order.
		troopList.Sort(delegate(GKClient.TroopVO t1, GKClient.TroopVO t2) {
			if((t1.settingCount > 0 && t2.settingCount > 0) || (t1.settingCount == 0 && t2.settingCount == 0))
			{
				return TroopProxy.Instance.SortRules(t1, t2);
			}
			else if(t1.settingCount == 0 && t2.settingCount > 0)
			{
				return 1;
			}
			else if(t1.settingCount > 0 && t2.settingCount == 0)
			{
				return -1;
			}
			return 0;
		});

		// The alert is skipped when fromCancel is set, and enough is passed on to the view as
		// well.
		if(!enough && !fromCancel)
		{
			GKAlert.Show(SELSAVIO.I18N.I18n.T("warning.troopsetting.notenough"));
		}
		TroopList.SetData(troopList, length, maxCapacity, march.mapCell, march, enough);
	}

	private void OnMarchHandler(Dictionary<int, int> troops, long dragon_id, int dragon_type, int dragon_level)
	{
		// Disables the march button and creates the march with the chosen troops and dragon. It
		// then hides the selection and alliance frames and may switch to the map. These later
		// steps run right after CreateMarch is called, not inside its callback.
		System.Action<int> sendMarch = delegate(int do_break_peaceshield) {
			Utils.disabledButton(TroopList.btnMarch);
			MarchProxy.Instance.CreateMarch (march.mapCell, march.marchType, troops, delegate(long jobID) {
				// Only a rally started on an alliance campsite posts an alliance chat message. The
				// message links to the new march's worker through its target id, start time and
				// end time.
				if(march.marchType == MarchSubType.RALLY_STARTUP && march.mapCell.isAllianceCampsite)
				{
					Dictionary<string, object> dict = new Dictionary<string, object>();
					dict["level"] = march.mapCell.level;
					GKClient.Worker w = CityProxy.Instance.getWorkerByID(jobID);
					if(w != null && w.marchWorker != null)
					{
						string info = w.marchWorker.target_objid + "|" + w.start_time + "|" + w.end_time;
						// The Arabic build places the localized text before the link markup
						// instead of inside it.
						if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
						{
							NetProxy.Instance.OnSendChatMessage(NetAPI.SendAPI.CHAT_ALLIANCE, SELSAVIO.I18N.I18n.T ("system.chat.rally.campsite", dict) + " [url=" + info + "*99999][u][9d1e0c] ", null, null, null);
						}
						else
						{
							NetProxy.Instance.OnSendChatMessage(NetAPI.SendAPI.CHAT_ALLIANCE, "[url=" + info + "*99999][u][9d1e0c]" + SELSAVIO.I18N.I18n.T ("system.chat.rally.campsite", dict) + "[-][/u][/url]", null, null, null);
						}

					
					}
				}		
			}, do_break_peaceshield, null, march.rallyTime, march.targetJobId, 0, dragon_id, dragon_type, dragon_level);

			GKFrameManager.Instance.Hide("selecttroops");
			GKFrameManager.Instance.Hide("alliance_dialog");
			GKFrameManager.Instance.Hide ("joinallianceview_dialog");

			if(march.isJumpToMap && SceneProxy.Instance.inCity())
			{
				SceneProxy.Instance.ChangeScene(SceneState.MAP, false);
			}
		};

		// CheckPower runs first, then CheckProtection receives sendMarch. Its last argument is
		// false for alliance campsites and for targets in the player's own alliance, and true
		// otherwise.
		MarchProxy.Instance.CheckPower (march, delegate() {
			bool isCampsite = march.mapCell.isAllianceCampsite || march.isRallyAllianceCamp;
			if (isCampsite) {
				MarchProxy.Instance.CheckProtection (march.mapCell, sendMarch, false);
			} else if (march.target_alliance_id > 0 && march.target_alliance_id == PlayerProxy.Instance.allianceID) {  // 如果是同盟好友围观
				MarchProxy.Instance.CheckProtection (march.mapCell, sendMarch, false);
			} else {
				MarchProxy.Instance.CheckProtection (march.mapCell, sendMarch, true);
			}
						
		});
	}

	/// <summary>
	/// Saves the counts for the given mode. On response, the cached settings are replaced and
	/// reapplied with fromCancel false, so the not-enough alert can show.
	/// </summary>
	private void OnSaveTroopSettingHandler(SelectTroopList.MarchMode mode, Dictionary<int, int> troopNum)
	{
		NetProxy.Instance.SetTroopSettingsList((Int32)mode, troopNum, delegate(GKServer.TroopSettingList receive) {
			if(TroopList != null)
			{
				settings = receive;
				UpdateTroopSettingCount(mode);
				ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.setingformation.success"), "common_tanhao");
			}
		});
	}

	private void OnDeployDragonHandler(Int32 dragon_type)
	{
		// A dragon_type of -1 or less means no dragon. Otherwise the dragon's currSoldiers plus
		// currStepSoldiers become leadership, which UpdateMarchCapacity adds to capacity.
		if(dragon_type > -1)
		{
			DragonVO vo = DragonProxy.Instance.getDragonVOByType(dragon_type);
			dragonLeadership = vo.currSoldiers + vo.currStepSoldiers;
		}
		else
		{
			dragonLeadership = 0;
		}
		UpdateMarchCapacity();
		UpdateRecommendedCount();
		TroopList.SetData(troopList, length, maxCapacity, march.mapCell, march, true);
	}

	public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>> {
			{"effect_update",		UpdateMarchCapacity}
		};
	}

	private void UpdateMarchCapacity(SELSAVIO.MVC.INotification noti)
	{
		// Ignores the notification once the view is gone. Otherwise it recomputes capacity and
		// recommendations and refreshes the view with enough = true.
		if(TroopList == null)
		{
			return;
		}
		UpdateMarchCapacity();
		UpdateRecommendedCount();
		TroopList.SetData(troopList, length, maxCapacity, march.mapCell, march, true);
	}

	/// <summary>
	/// The view component as a SelectTroopList, or null when it is not one. The response callbacks
	/// check it before touching settings or the view.
	/// </summary>
	public SelectTroopList TroopList
	{
		get { return this.ViewComponent as SelectTroopList;}
	}
}
