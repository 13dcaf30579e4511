/*
 * Links the city view (City and its cityUI) to the notification system. It subscribes to the
 * view's click, collect, help and camera events, and maps named notifications to handlers that
 * redraw slots, progress bars, help buttons, collect flags and buff animations. Worker timers
 * drive most of this: StartWork marks building slots, DoingWork refreshes progress bars on each
 * tick, ArrivalWork turns ended timers into collect flags and toasters, and FinishWork or
 * CancelWork clears them and resets the slot. A tap goes through OnClickSlot, which either opens
 * the build list for empty ground or builds a circle menu whose entries depend on the building
 * type and on any worker running in it. The only state kept here is currentslot; everything else
 * is read from CityProxy and the other proxies on each call.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;
using System;
using SELSAVIO.I18N;
using SELSAVIO.Net;

/// <summary>
/// Mediator for the city view. Its view component is the City, reached through the City property at
/// the bottom.
/// </summary>
public class CityMediator : Mediator
{
	/// <summary>
	/// Hides the base NAME; the constructor passes this value to the base as the mediator's name.
	/// </summary>
	public new const string NAME = "CityMediator";

	/// <summary>
	/// Slot whose highlight or circle menu is current. OnClickSlot sets it and returns early when
	/// the same slot is tapped again. RemoveHighLight and GotoSlot clear it.
	/// </summary>
	private Slot currentslot;

	/// <summary>
	/// viewComponent is expected to be the City; the City property casts it with as on each access.
	/// </summary>
	public CityMediator(object viewComponent) : base (NAME, viewComponent)
	{

    }

	/// <summary>
	/// Wires the view's events to this mediator's handlers. The handlers are added as method
	/// delegates so that OnRemove can build equal delegates and detach them.
	/// </summary>
	public override void OnRegister ()
	{
        City.OnClickSlot += OnClickSlot;
        City.OnClickSlotCenter += OnClickSlotCenter;
        // The collect and alliance help buttons of cityUI route to OnCollectHandler and
        // OnAllianceHelpHandler.
        City.cityUI.OnCollect += new Action<GKClient.BuildingVO>(OnCollectHandler);
		City.cityUI.OnAllianceHelp += new Action<GKClient.Worker>(OnAllianceHelpHandler);
		City.OnMenuListCompleteShow += (s, e) => {
            SendNotification(new Notification("MenuListShowComplete"));
        };
		City.MoveCameraToSlotComplete += new Action(OnMoveToSlotComplete);
		City.OnAdjustCameraComplete += new EventHandler(OnAdjustCameraComplete);
    }

    /// <summary>
    /// Delegates built from the same method on the same instance compare equal, so each new
    /// Action(...) here removes the matching subscription made in OnRegister. CancelInvoke then
    /// stops any pending Invoke calls scheduled on the City component.
    /// </summary>
    public override void OnRemove()
    {
        City.OnClickSlot -= OnClickSlot;
        City.OnClickSlotCenter -= OnClickSlotCenter;
        City.cityUI.OnCollect -= new Action<GKClient.BuildingVO>(OnCollectHandler);
		City.cityUI.OnAllianceHelp -= new Action<GKClient.Worker>(OnAllianceHelpHandler);
		City.MoveCameraToSlotComplete -= new Action(OnMoveToSlotComplete);
		City.OnAdjustCameraComplete -= new EventHandler(OnAdjustCameraComplete);

		City.CancelInvoke ();
	}

	/// <summary>
	/// Maps each notification name to its handler. Most names are string literals, so a sender must
	/// use exactly the same spelling. The two dragon entries ignore the notification body and
	/// redraw from DragonProxy's current default dragon and gift.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>> {
			{"showCityNotification", EnterCity},
			{"hideCityNotification", LeaveCity},
			{"worker_start", StartWork},
			{"worker_doing", DoingWork},
			{WorkerNotication.WORKER_REACH_ENDTIME, ArrivalWork},
			{"finishworker", FinishWork},
			{"cancelWorker", CancelWork},
			{"UpdateBuildingNotication", UpdateBuilding},
			{"ShowResourceNotification", ShowResource},
			{"SHOW_UPGRADE_ICO", ShowUpgradeIco},
			{"hideMenuListNotification", RemoveHighLight},
			{"goto_slot", GotoSlot},
			{"MOVE_SLOT", MoveSlot},
			{"MOVE_POS", MovePos},
			{"BuildingUpgradeEffectNotication", BuildingUpgradeEffect},
			{"buff_item_change", BuffChanged},
			{"RES_BUILDING_CHANGE", ResBuildingChanged},
			{"RES_BUILDING_COLLECT", ResShakeCollect},
			{"updateHospitalTroops", UpdateHospitalTroops},
			{"unlockFieldNotification", UnLockField},
			{"updateTroops", UpdateTroops},
			{"update_cave_monster_info", UpdateCaveMonsterInfo},
			{"UpdateMerchantNotication", UpdateMerchant},
			{"update_dragon_status", delegate(INotification noti) {
                    City.ShowDragon(DragonProxy.Instance.getDefaultDragon());
				}},
			{"update_dragon_gift", delegate(INotification noti) {
                    City.ShowDragonGift(DragonProxy.Instance.getDefaultDragonGift());
				}}
		};
	}

	/// <summary>
	/// Shows the merchant building only for the OPEN and PREPARE statuses. Any other status, or a
	/// notification without a MapMerchantVO, hides it.
	/// </summary>
	private void UpdateMerchant(INotification obj)
	{
		UpdateMerchantNotication merchantNoti = obj as UpdateMerchantNotication;
		if(merchantNoti.MapMerchantVO!=null)
		{
            switch (merchantNoti.MapMerchantVO.status)
            {
                case MapMerchantStatus.OPEN:
                case MapMerchantStatus.PREPARE:
                    ShowMerchant(merchantNoti.MapMerchantVO);
                    break;
                default:
                    HideMerchant();
                    break;
            }
		}
		else
		{
			HideMerchant();
		}

	}

	private void ShowMerchant(MapMerchantVO vo)
	{
		City.merchantBuilding.Show(vo);
	}

	private void HideMerchant()
	{
		City.merchantBuilding.Hide();
    }

	/// <summary>
	/// Extends the city with the locked slots from CityProxy first, then redraws the full building
	/// list over the slot set.
	/// </summary>
	private void UnLockField(INotification obj)
	{   
        City.ExtandSlot(CityProxy.City.lockSlots);
		City.ShowBuildings(CityProxy.City.Buildings);
    }

	/// <summary>
	/// Refreshes the drillground troops through their delayed update, and only while the City
	/// object itself is active.
	/// </summary>
	private void UpdateTroops(INotification obj)
	{
		if (City.gameObject.activeSelf) 
        {
			City.drillgroundsTroops.delayUpdateTroops();
		}
	}

	/// <summary>
	/// Shows or hides a free flag over the hole slot according to SmallGameProxy.isFree. The flag
	/// is created once under cityUI with a fixed name, so transform.Find locates it on later calls.
	/// After that it is only toggled, not rebuilt.
	/// </summary>
	private void UpdateCaveMonsterInfo(INotification obj)
	{
		Transform smallGameFreeFlag = City.cityUI.transform.Find("SmallGameFreeFlag");
		if (SmallGameProxy.Instance.isFree())
		{
			if (smallGameFreeFlag == null)
			{
				// Cloned from the free flag template held by cityUI.flag.
				CollectionFlag item = UnityEngine.Object.Instantiate<CollectionFlag>(City.cityUI.flag.freeFlag);
				item.transform.parent = City.cityUI.transform;
				item.name = "SmallGameFreeFlag";
				item.transform.localRotation = Quaternion.identity;
				item.transform.localScale = new Vector3(0.03f, 0.03f, 0.03f);
				// The flag takes the hole slot's world position first, then shifts in local space
				// by 0.5 on x and 1.2 on y, relative to its cityUI parent.
				item.transform.position = City.holeSlot.transform.position;
				Vector3 pos = item.transform.localPosition;
                pos.y += 1.2f;
                pos.x += 0.5f;
				item.transform.localPosition = pos;
				// BoxCollider center and size are in the flag's local units, so the 0.03 scale set
				// above also shrinks this 150 by 150 area in world space.
				BoxCollider collider = (BoxCollider)item.GetComponent(typeof(BoxCollider));
				collider.center = new Vector3(0f, 10f, 0f);
				collider.size = new Vector3(150f, 150f, 1f);
				item.isSmallGame = true;
                smallGameFreeFlag = item.transform;
			}
			smallGameFreeFlag.gameObject.SetActive(true);
		}
		else
		{
			if (smallGameFreeFlag != null)
			{
				smallGameFreeFlag.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Forwards the view's camera arrival event as a cityMoveToSlotComplete notification for any
	/// interested listener.
	/// </summary>
	private void OnMoveToSlotComplete()
	{
		base.Facade.SendNotification(new Notification("cityMoveToSlotComplete"));
	}

	/// <summary>
	/// Forwards the view's camera adjustment event as cityAdjustCameraComplete.
	/// </summary>
	private void OnAdjustCameraComplete(object sender, EventArgs e)
	{
		base.Facade.SendNotification(new Notification("cityAdjustCameraComplete"));
	}

	/// <summary>
	/// Runs on showCityNotification. Animations are cleared before City.Enter receives the city
	/// data, then the dragon and the gift are drawn. Next come check_upgrade_command and
	/// updateTroops; updateTroops comes back to UpdateTroops in this mediator. RemoveAllRes runs
	/// last.
	/// </summary>
	private void EnterCity(INotification noti)
	{
		UpdateInCityUI();
		City.cityUI.removeAllAnimation ();
		City.Enter (CityProxy.Instance.City);
        City.ShowDragon(DragonProxy.Instance.getDefaultDragon());
		City.ShowDragonGift(DragonProxy.Instance.getDefaultDragonGift());
        SendNotification (new DefaultNotication("check_upgrade_command"));
		SendNotification (new DefaultNotication ("updateTroops"));
		City.cityUI.RemoveAllRes ();

    }

	/// <summary>
	/// Passes the callback carried by the CloudNotication on to City.Leave.
	/// </summary>
	private void LeaveCity(INotification obj)
	{
		CloudNotication cloudNotication = obj as CloudNotication;
        City.Leave(cloudNotication.callback);
	}

	private void UpdateInCityUI()
	{
	}

	/// <summary>
	/// Does nothing while the city is not active in the hierarchy, or for a negative slot id.
	/// currentslot is cleared first, because OnClickSlot returns early when the tapped slot equals
	/// currentslot. The slot with the matching Id is then auto-clicked on the buildings view.
	/// </summary>
	private void GotoSlot(INotification obj)
	{
		if (!City.gameObject.activeInHierarchy)
		{
			return;
		}
		int slotid = (obj as GotoSlotNotication).slot;
        if (slotid >= 0)
        {
            currentslot = null;
            Slot slot = City.buildings.slotList.Find(delegate (Slot s) { return s.Id == slotid; });
            City.buildings.AutoClickSlot(slot,true);
        }
	}

	/// <summary>
	/// Moves the camera to a slot, using the duration and completion callback carried by the
	/// notification.
	/// </summary>
	private void MoveSlot(INotification obj)
	{
		MoveSlotNotication slot = obj as MoveSlotNotication;
		City.MoveCameraToSlot(slot.slot, slot.time, slot.callback);
	}

	/// <summary>
	/// Moves the camera to a position; isoffset from the notification goes straight to
	/// City.MoveCameraByPos.
	/// </summary>
	private void MovePos(INotification obj)
	{
		MovePosNotification pos = obj as MovePosNotification;
		City.MoveCameraByPos(pos.pos, pos.time, pos.callback, pos.isoffset);
	}

	/// <summary>
	/// Plays the upgrade effect over the slot carried by the notification and ignores a null slot.
	/// FinishWork and UpdateBuilding send this notification only when IsLevelChange holds.
	/// </summary>
	private void BuildingUpgradeEffect(INotification obj)
	{
        Slot slotObj = (obj as BuildingUpgradeEffectNotication).Slot;
        if (slotObj != null)
		{
            City.cityUI.showBuildingUpgradeEffect(slotObj);
		}
	}
	/// <summary>
	/// Removes the highlight on currentslot and forgets that slot. The parameter defaults to null
	/// so code in this class can call it directly. Nothing happens when no slot is current or the
	/// slot has no hitObj.
	/// </summary>
	private void RemoveHighLight(INotification obj = null)
	{
		if(currentslot != null && currentslot.hitObj != null)
		{
			currentslot.RemoveHightLight(currentslot.hitObj);
			currentslot = null;
		}
	}

	/// <summary>
	/// Marks every slot that has a building worker as Building state at that worker's to_level.
	/// DoingWork is then called at once, so progress bars appear without waiting for the next
	/// worker_doing notification.
	/// </summary>
	private void StartWork(INotification obj)
	{
        List<GKClient.Worker> works = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
		foreach(GKClient.Worker worker in works)
		{
			if (worker != null && worker.buildingWorker != null) 
			{
				City.UpdateSlot(worker.buildingWorker.slot,worker.buildingWorker.b_type,worker.buildingWorker.to_level, BuildingState.Building);
			}
		}
		DoingWork(null);
	}


	//主城内建筑遍历
	private void DoingWork(INotification obj)
	{
		// Runs on every worker_doing notification and from StartWork. It redraws the bar of each
		// busy worker in this order: training, hospital, research, castle fire, crafting, building
		// upgrades. A worker whose end time has passed gets its bar removed instead. Nothing is
		// drawn while the city is not active in the hierarchy.
		if (!City.gameObject.activeInHierarchy)
		{
			return;
		}
		//训练进度
		List<GKClient.Worker> troopWorkers = CityProxy.Instance.GetTrainWorkers();
		// Only busy workers with troopWorker set are drawn, and the building is found through the
		// troop type. Each bar is keyed by type_id, slot position and building id, the same keys
		// RemoveProgressBar takes.
		foreach (GKClient.Worker worker in troopWorkers)
		{
			if (worker.troopWorker == null) 
			{
				continue;
			}
			if(worker.status == WorkerStatus.BUSY)
			{
				GKClient.BuildingVO building = CityProxy.Instance.GetTroopByTroopId(worker.troopWorker.t_type).building;
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				if(!worker.ReachEndTime)
				{
					// Progress is the fill value, and Lefttime goes through Formatter.FormatTime
					// for the text on the bar.
					City.cityUI.ShowProgressBar(building.type_id, worker.Progress, Formatter.FormatTime(worker.Lefttime), worker.workerico, slot.transform.position,building.id);
				}
				else
				{
					City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id);
				}
			}
		}
		//医院
		GKClient.Worker hosWorker = CityProxy.Instance.getHospitalWorker();
		// The hospital needs isBusy. The help button sits beside the bar while time remains, and
		// the two are removed together once ReachEndTime is set.
		if(hosWorker != null && hosWorker.isBusy)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.FindHospitalBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				if(!hosWorker.ReachEndTime)
				{
					City.cityUI.ShowProgressBar(building.type_id, hosWorker.Progress, Formatter.FormatTime(hosWorker.Lefttime), hosWorker.workerico, slot.transform.position, building.id);
					ShowAllianceHelp (hosWorker, slot.transform.position);
				}
				else
				{
					City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id);
					RemoveAllianceHelp(hosWorker);
				}
			}
		}
		//学院
		GKClient.Worker college = CityProxy.Instance.GetCollegeWorker();
		// Research uses the college building, with the same show and remove pairing as the
		// hospital.
		if(college != null)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.FindCollegeBuilding();
			if(building != null && college.status == WorkerStatus.BUSY)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				if(!college.ReachEndTime)
				{
					City.cityUI.ShowProgressBar(building.type_id, college.Progress, Formatter.FormatTime(college.Lefttime), college.workerico, slot.transform.position, building.id);
					ShowAllianceHelp (college, slot.transform.position);
				}
				else
				{
					City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id);
					RemoveAllianceHelp(college);
				}
			}
		}
		//城墙
		GKClient.Worker castleWorker = CityProxy.Instance.GetCastleFireWorker();
		// Castle fire shows no progress bar, only the help button. When help was already sent,
		// ShowAllianceHelp removes the button and runs the callback, which puts a resource flag on
		// the castle instead.
		if(castleWorker != null && castleWorker.status == WorkerStatus.BUSY)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.getCastleBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				ShowAllianceHelp (castleWorker, slot.transform.position, delegate {
					City.cityUI.ShowResource(building, slot.transform.position);
				});
			}
		}

		//锻造进度
		List<GKClient.Worker> equipmentWorkers = CityProxy.Instance.GetEquipCraftWorkers();
		// Every crafting bar is drawn on the blacksmith building. Workers without equipWorker are
		// skipped.
		foreach (GKClient.Worker worker in equipmentWorkers)
		{
			if (worker.equipWorker == null) {
				continue;
			}
			if(worker.status == WorkerStatus.BUSY)
			{
				GKClient.BuildingVO building = CityProxy.Instance.City.FindBlackSmithBuilding();
				if (building != null)
				{
					Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
					if (!worker.ReachEndTime)
					{
						City.cityUI.ShowProgressBar(building.type_id, worker.Progress, Formatter.FormatTime(worker.Lefttime), worker.workerico, slot.transform.position,building.id);
					}
					else
					{
						City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id);
					}
				}
			}
		}

		//建筑升级进度
		List<GKClient.Worker> buildingWorkers = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
		// A finished building worker has its bar removed, with false as the fourth argument.
		// Otherwise the bar is drawn and ShowFree gets two callbacks, one that shows the help
		// button and one that removes it; cityUI chooses between them.
		foreach (GKClient.Worker worker in buildingWorkers)
		{
			GKClient.BuildingWorker building = worker.buildingWorker;
			if (building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
                if (worker.IsFinish)
                {
                    City.cityUI.RemoveProgressBar(building.b_type, slot.transform.position, building.b_id, false);
                }
                else
                {
                    City.cityUI.ShowProgressBar(building.b_type, worker.Progress, Formatter.FormatTime(worker.Lefttime), worker.workerico, slot.transform.position, building.b_id);
                    City.cityUI.ShowFree(slot.transform.position, worker, delegate
                    {
                        ShowAllianceHelp(worker, slot.transform.position);
                    }, delegate
                    {
                        RemoveAllianceHelp(worker);
                    });
                }
			}
		}
	}

	/// <summary>
	/// Runs on WORKER_REACH_ENDTIME. It removes the bar or button of the worker's building, and for
	/// training, healing and crafting it adds a collect flag and a toaster. The checks are separate
	/// ifs, so a worker that matches more than one is handled by each of them.
	/// </summary>
	private void ArrivalWork(INotification obj)
	{
		if (!City.gameObject.activeInHierarchy)
		{
			return;
		}
		WorkerNotication notification = obj as WorkerNotication;
		GKClient.TroopWorker troop = notification.worker.troopWorker;
		// The training branch needs the worker busy, past its end time, and with troopWorker set.
		// The flag is added only when the building has none yet. The toaster and the push timer
		// are skipped when cityUI lists the building id in its removed-collect set.
		if (notification.worker.isBusy && notification.worker.ReachEndTime && troop != null)
		{
			GKClient.BuildingVO building = CityProxy.Instance.GetTroopByTroopId(troop.t_type).building;
			Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
			City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id, false);
			if (!City.cityUI.HaveCollectFlag(building))
			{
				City.cityUI.ShowResource(building, slot.transform.position);
				if (!City.cityUI.isRemoveCollectContains(building.id))
				{
                    TroopProxy.Instance.ShowTrainFinishToaster(troop);
					PushNotificationProxy.Instance.AddWorkerTimerNotification(notification.worker);
				}
			}
		}
		if (notification.worker.type == WorkerType.HOSPITAL)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.FindHospitalBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id, false);
				RemoveAllianceHelp(notification.worker);
				if (!City.cityUI.HaveCollectFlag(building))
				{
					City.cityUI.ShowResource(building, slot.transform.position);
					if (!City.cityUI.isRemoveCollectContains(building.id))
					{
                        // Healed total for the toaster is the sum of the troop_list values; for
                        // example, entries of 10 and 5 give 15. A missing healTroops or troop_list
                        // gives 0.
                        int healedCount = 0;
                        if (notification.worker.healTroops != null && notification.worker.healTroops.troop_list != null)
                        {
                            foreach (KeyValuePair<string, int> item in notification.worker.healTroops.troop_list)
                            {
                                healedCount += item.Value;
                            }
                        }
                        HospitalProxy.Instance.showHospitalFinishToaster(healedCount);
					}
				}
			}
		}
		if (notification.worker.type == WorkerType.RESEARCH)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.FindCollegeBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id);
				RemoveAllianceHelp(notification.worker);
			}
		}
		// Castle fire: the resource flag on the castle is removed together with its help button.
		if (notification.worker.type == WorkerType.CASTLE_FIRE)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.getCastleBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				City.cityUI.RemoveResource(building, slot.transform.position);
				RemoveAllianceHelp(notification.worker);
			}
		}
		// Building upgrade: only this worker's free button is removed here; FinishWork clears the
		// bar and resets the slot.
		if (notification.worker.type == WorkerType.BUILDING)
		{
			GKClient.BuildingWorker building = notification.worker.buildingWorker;
			if (building != null)
			{
				City.cityUI.RemoveFree(notification.worker.id);
			}
		}
		if (notification.worker.type == WorkerType.EQUIPMENT)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.FindBlackSmithBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id, false);
				RemoveAllianceHelp(notification.worker);
				// Crafting adds a flag only when equipWorker is set, and passes equip_type on to
				// ShowResource and to the toaster.
				if (!City.cityUI.HaveCollectFlag(building) && notification.worker.equipWorker != null)
				{
					City.cityUI.ShowResource(building, slot.transform.position, notification.worker.equipWorker.equip_type);
					if (!City.cityUI.isRemoveCollectContains(building.id))
					{
						EquipProxy.Instance.showEquipFinishToaster(notification.worker.equipWorker.equip_type);
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the UI left by a finished worker. Troop, hospital, research and equipment workers
	/// each set a flag. The building-upgrade branch at the end runs only when none of these flags
	/// is set; castle fire sets no flag.
	/// </summary>
	private void FinishWork(INotification obj)
	{
		if (!City.gameObject.activeInHierarchy)
		{
			return;
		}
		WorkerNotication notification = obj as WorkerNotication;
		bool isTroop = false;
		GKClient.TroopWorker troop = notification.worker.troopWorker;
		if (troop != null)
		{
			isTroop = true;
			GKClient.BuildingVO building = CityProxy.Instance.GetTroopByTroopId(troop.t_type).building;
			Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
			// Removes the training collect flag from the troop's building.
			City.cityUI.RemoveResource(building, slot.transform.position);
			
		}

		bool isHospital = false;
		if (notification.worker.type == WorkerType.HOSPITAL)
		{
			isHospital = true;
			GKClient.BuildingVO building = CityProxy.Instance.City.FindHospitalBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				City.cityUI.RemoveResource(building, slot.transform.position);
			}
		}
		bool isResearch = false;
		if (notification.worker.type == WorkerType.RESEARCH)
		{
			isResearch = true;
			GKClient.BuildingVO building = CityProxy.Instance.City.FindCollegeBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id);
				RemoveAllianceHelp(notification.worker);
				// The research worker is set idle here, and the highlight and circle menu are
				// closed.
				notification.worker.Idle();
				RemoveHighLight();
				CircleMenuProxy.Instance.HideMenu();
			}
		}
		if (notification.worker.type == WorkerType.CASTLE_FIRE)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.getCastleBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				City.cityUI.RemoveResource(building, slot.transform.position);
				RemoveAllianceHelp(notification.worker);
			}
		}
		bool isEquipment = false;
		if (notification.worker.type == WorkerType.EQUIPMENT)
		{
			isEquipment = true;
			GKClient.BuildingVO building = CityProxy.Instance.City.FindBlackSmithBuilding();
			if(building != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				City.cityUI.RemoveResource(building, slot.transform.position);
				RemoveAllianceHelp(notification.worker);
			}
		}
		if (!(isTroop || isHospital || isResearch || isEquipment))
		{
			GKClient.BuildingWorker buildWorker = notification.worker.buildingWorker;
			if ((buildWorker) != null)
			{
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == buildWorker.slot; });
                // building is null when no building has b_id, and every use below checks for that.
                GKClient.BuildingVO building = CityProxy.City.FindBuildingById(buildWorker.b_id);

                City.cityUI.RemoveProgressBar(buildWorker.b_type, slot.transform.position,buildWorker.b_id,true);
                RemoveAllianceHelp(notification.worker);
                City.cityUI.RemoveFree(notification.worker.id);

                // IsLevelChange sets the shown level: to_level when the level changed, otherwise
                // the building's current level. For example, a level 5 building whose worker has
                // to_level 6 shows 6 only if IsLevelChange is true.
                if (building != null && building.IsLevelChange)
                {
                    City.UpdateSlot(buildWorker.slot, buildWorker.b_type, buildWorker.to_level, BuildingState.NORMAL, building.CheckRequirements());
                }
                else if (building != null)
                {
                    City.UpdateSlot(buildWorker.slot, buildWorker.b_type, building.level, BuildingState.NORMAL, building.CheckRequirements());
                }
				// The worker goes idle and the menu closes even when building is null.
				notification.worker.Idle();
                RemoveHighLight();
                CircleMenuProxy.Instance.HideMenu();
				////建筑动画每次升级只会触发一次,如果做特殊处理(建造 和不等级提升时，不显示动画)
				if (building != null && building.IsLevelChange)
                {
					// Both the upgrade effect and the finished toaster require IsLevelChange.
					SendNotification (new BuildingUpgradeEffectNotication(slot));
				}

                if (building != null && building.IsLevelChange)
                {
                    Dictionary<string, object> tokenDictionary = new Dictionary<string, object>();
                    // buildname is the localized name from the key building.<type_name>.name, and
                    // it fills that token in the finished text.
                    tokenDictionary["buildname"] = I18n.T("building." + building.type_name + ".name");
                    ToasterProxy.Instance.ShowToaster(I18n.T("toaster.building.finished", tokenDictionary), "common_tanhao");
                }
            }
		}
	}
	/// <summary>
	/// Undoes the UI of a cancelled worker. Troop workers lose their bar and go idle, and equipment
	/// workers also lose their help button. Every other worker goes to the else branch, which acts
	/// only when the worker has not finished.
	/// </summary>
	private void CancelWork(INotification obj)
	{
		WorkerNotication notification = obj as WorkerNotication;
		if (notification.worker.troopWorker != null)
		{
			GKClient.BuildingVO building = CityProxy.Instance.GetTroopByTroopId(notification.worker.troopWorker.t_type).building;
			Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
			City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id);
			notification.worker.Idle();
		}
		if (notification.worker.type == WorkerType.EQUIPMENT)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.FindBlackSmithBuilding();
			Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
			City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id);
			RemoveAllianceHelp(notification.worker);
			notification.worker.Idle();
		}
		else
		{
			if (notification.worker != null && !notification.worker.IsFinish)
			{
				GKClient.BuildingWorker building = notification.worker.buildingWorker;
				Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
				City.cityUI.RemoveProgressBar(building.b_type, slot.transform.position, building.b_id);
				City.cityUI.RemoveFree(notification.worker.id);
				RemoveAllianceHelp(notification.worker);
				// sub_type 3 keeps the slot at to_level; any other sub_type rolls the slot back
				// one level. For example, to_level 5 gives level 4 with b_type. to_level 1 gives
				// level 0 with type -1, the same empty-slot value UpdateBuilding uses for a
				// destroyed building.
				if (notification.worker.sub_type == 3)
				{
					City.UpdateSlot(building.slot, building.b_type, building.to_level, BuildingState.NORMAL);
				}
				else
				{
					City.UpdateSlot(building.slot, (building.to_level - 1 > 0) ? building.b_type : (-1), building.to_level -1, BuildingState.NORMAL);
				}
				notification.worker.Idle();
			}
		}
	}
	/// <summary>
	/// Redraws one slot from an UpdateBuildingNotication. After either branch, the unlock flags and
	/// the miracle are refreshed and check_upgrade_command is sent.
	/// </summary>
	private void UpdateBuilding(INotification obj)
	{
		if (!City.gameObject.activeInHierarchy)
        {
			return;
		}
		UpdateBuildingNotication buildingNotication = obj as UpdateBuildingNotication;
        GKClient.BuildingVO building = buildingNotication.BuildingVO;
		Slot slot = City.Slots.Find (delegate(Slot s) { return s.Id == building.slot; });

        // A DESTROY status means the building was removed. The slot is reset to empty (type -1,
        // level 0) and any help button and menu on it are cleared.
        if (building.status == BuildingStatusConstants.DESTROY)
        {
            City.cityUI.RemoveProgressBar(building.type_id, slot.transform.position, building.id);
            var wokers = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
            // The building worker on the destroyed slot, if any; RemoveAllianceHelp ignores null.
            var worker = wokers.Find(o => o.buildingWorker != null && o.buildingWorker.slot == building.slot);
            RemoveAllianceHelp(worker);
			City.UpdateSlot(building.slot, -1, 0, BuildingState.NORMAL);
			RemoveHighLight();
			CircleMenuProxy.Instance.HideMenu();
		}
		else
		{
			// The slot is redrawn in NORMAL state with the current level and the CheckRequirements
			// result. The upgrade effect follows only when IsLevelChange holds.
			City.UpdateSlot(building.slot, building.type_id, building.level, BuildingState.NORMAL, buildingNotication.BuildingVO.CheckRequirements());

            if(building.IsLevelChange)
            {
                SendNotification(new BuildingUpgradeEffectNotication(slot));
            }
		}
        City.UpdateUnlockFlag();
		City.UnlockMiracle ();
		SendNotification (new DefaultNotication ("check_upgrade_command"));
	}

	/// <summary>
	/// Shows the worker's help button, unless AllianceHelpProxy reports help already sent. In that
	/// case the button is removed and the optional callback runs instead.
	/// </summary>
	private void ShowAllianceHelp(GKClient.Worker worker,Vector3 position,Action callBack = null)
	{
		if(AllianceHelpProxy.Instance.HaveSendHelp(worker))
		{
			RemoveAllianceHelp(worker);
			if(callBack != null)
			{
				callBack();
			}
		}
		else
		{
			City.cityUI.ShowHelp(worker,position);
		}
	}

	/// <summary>
	/// Removes the help button by worker id and ignores a null worker.
	/// </summary>
	private void RemoveAllianceHelp(GKClient.Worker worker)
	{
		if(worker!=null)
		{
			City.cityUI.RemoveHelpFinal(worker.id);
		}
	}

	/// <summary>
	/// Puts collect flags on the listed buildings. Buildings that are not found, slots that are not
	/// found, and buildings whose slot has a busy building worker are skipped, so a building under
	/// upgrade shows no flag. ShowCollectResource is called on each building after its flag is
	/// drawn.
	/// </summary>
	private void ShowResource(INotification obj)
	{
		if (!City.gameObject.activeInHierarchy)
		{
			return;
		}
		ShowResourceNotification notification = obj as ShowResourceNotification;
		List<long> buildList = notification.buildList;
		// Busy building workers are gathered once, before the loop, and matched by slot for each
		// listed building.
		List<GKClient.Worker> workerList = CityProxy.Instance.GetWorkers(WorkerType.BUILDING).FindAll(w=>w.isBusy);
		foreach (long idlong in buildList)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.FindBuildingById(idlong);
			if (building != null)
			{
				GKClient.Worker worker = workerList.Find(w=>w.buildingWorker != null && w.buildingWorker.slot == building.slot);
				if (worker == null)
				{
					Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
					if (slot != null)
					{
						City.cityUI.ShowResource(building, slot.transform.position);
						building.ShowCollectResource();
					}
				}
			}
		}
	}
	/// <summary>
	/// Sets the upgrade icon on each listed building's slot from notification.reach. Slots without
	/// a Building are skipped.
	/// </summary>
	private void ShowUpgradeIco(INotification obj)
	{
		if (!City.gameObject.activeInHierarchy)
		{
			return;
		}
		CheckBuildingUpgradeNotification notification = obj as CheckBuildingUpgradeNotification;
		List<long> buildList = notification.buildList;
		foreach (long idlong in buildList)
		{
			GKClient.BuildingVO building = CityProxy.Instance.City.FindBuildingById(idlong);
			Slot slot = City.Slots.Find(delegate(Slot s) { return s.Id == building.slot; });
			if (slot != null && slot.Building != null)
			{
				slot.Building.ShowUpgrade(notification.reach);
			}
		}
	}
	/// <summary>
	/// Handles both a plain tap (isCenter false) and a center tap coming through OnClickSlotCenter
	/// (true). Slot id 500 opens the small game board and returns before any slot lookup.
	/// </summary>
	public void OnClickSlot(int slotId,bool isCenter = false)
    {
        if (slotId == 500)
        {
            GKFrameManager.Instance.Show("small_game_board_dialog", "small_game_board_content", null, "popbigwindow");
            return;
        }
        Slot slot = City.Slots.Find(delegate (Slot s) { return s.Id == slotId; });
        ////空地的情况
        if (slot.isGround)
		{
            // Empty ground: the camera moves over a duration of 0.3, then the menu is hidden and
            // the building list opens with slotId as its data. A center tap moves to the slot
            // itself; a plain tap moves to the menu camera position.
            currentslot = slot;
			////中心点显示菜单
			if(isCenter)
			{
				City.MoveCameraToSlot(slotId,0.3f,delegate
				{
					CircleMenuProxy.Instance.HideMenu();
					GKFrameManager.Instance.Show("createBuilding", "buildinglist", slotId, "popwindow");
				});
			}
			else
			{
				Vector3 follow = City.getCameraPositionForMenu(slotId);
				City.MoveCameraByPos(follow,0.3f,delegate
				{
                    CircleMenuProxy.Instance.HideMenu();
                    GKFrameManager.Instance.Show("createBuilding", "buildinglist", slotId, "popwindow");
                });
			}
		}
		else
		{
			// Tapping the slot whose menu is already up does nothing.
			if(slot == currentslot)
			{
				return ;
			}
			RemoveHighLight();
            GKClient.BuildingVO  buildVO =  CityProxy.City.FindBuildingBySlot(slotId);
            if (buildVO == null)
            {
                return;
            }
			// work is the worker running in this building, or null when the building is idle. It
			// decides which menu entries appear below.
			GKClient.Worker work = CityProxy.Instance.HaveWorkerInBuilding(buildVO);
			// A building with a collect flag, or whose worker has a help flag, gets no menu unless
			// it also has a free flag; the camera only centres on it.
			if(City.cityUI.HaveCollectFlag(buildVO) 
				|| City.cityUI.HaveHelpFlag(work))
            {
				if(!City.cityUI.HaveFreeFlag(buildVO))
				{
					City.MoveCameraToSlot(slotId,0.3f,delegate
					{
					});
					return;
				}
            }
            currentslot = slot;
			// The title is the localized building name, and obj carries type_id.
			GKView.MenuListItemVO menulistItemVO = new GKView.MenuListItemVO();
            menulistItemVO.titles[0] = I18n.T("building."+buildVO.type_name+".name");
            menulistItemVO.obj = buildVO.type_id;
			// The info entry is always added first.
			menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.info"),string.Empty,"ico_building_info",delegate
            {
                GKFrameManager.Instance.Show("buildingInfo","buildinginfo", buildVO, "popwindow");
            }, true, null, "47FDFFFF"));
            ///当前状态是升级状态则可以点加速
            if (work != null)
            {
                menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.speedup"),string.Empty,"ico_speedup",delegate
                {
                    WorkerProxy.Instance.SpeedUp(work);
                }, true, null, "47FDFFFF"));
                //////是否含有加速的道具，含有则显示
                if (ItemProxy.Instance.HaveSpeedUpBuilding(buildVO))
                {
                    menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.speedup"), string.Empty, "ico_marchspeed", delegate
                    {
                        GetAndUseItemData data = new GetAndUseItemData(ItemProxy.Instance.getMarchSpeedUpItem(), work);
                        QuickWindow.instance.Show("getanduse_item_content", data);
                    }, true, null, "47FDFFFF"));
                }
            }
            ///当前状态为正常状态则可以点升级
            else
            {
                // The upgrade entry is disabled once level reaches maxLevel, for example level 20
                // of 20. enable goes to the item and is also checked inside the delegate, which
                // then shows the max level toaster.
                bool enable = buildVO.level >= buildVO.maxLevel ? false:true;
				menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.upgrade"), string.Empty, "ico_upgrade", delegate
				{
					if(enable)
                    {
                        GKFrameManager.Instance.Show("upgradeBuilding", "buildingdetail", buildVO, "popwindow");
					}
					else
                    {
						ToasterProxy.Instance.ShowToaster(I18n.T("common.maxlevel"), "common_tanhao");
					}
                }, enable, null, "47FDFFFF"));
            }
            // Type-specific entries follow the info and speed-up or upgrade entries.
            switch ((BuildingConstants)buildVO.type_id)
            {
                case BuildingConstants.CASTLE:
                    if (CityProxy.Instance.isShowCastleFire)
                    {
                        menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.durability"),string.Empty,"ico_durability",delegate
                        {
                            GKFrameManager.Instance.Show("durabilityview_dialog", "durabilityview_content", null, "popwindow");
                        }, true, null, "47FDFFFF"));
                    }
                    break;
				case BuildingConstants.WATCHTOWER:
					menulistItemVO.Add (new GKView.MenuItemVO (I18n.T("common.watchtower"), string.Empty, "ico_watchtower", delegate
					{
						WatcherTowerProxy.Instapnce.ShowWatchTower();
					}, true, null, "47FDFFFF"));
					break;
                case BuildingConstants.DEPOT:
	           		break;
                case BuildingConstants.MILITARYTENT:
                    break;
                case BuildingConstants.BARRACKS:
                case BuildingConstants.STABLES:
                case BuildingConstants.RANGE:
                case BuildingConstants.CHARIOT:
					// Training entries appear only when the building is idle or its worker is a
					// troop worker. The advanced entry also needs the castle level to reach
					// GameConfigGDS.UnlockMiracleLevel. Both share dic, which starts with type_id;
					// optype 0 or 1 is added when an entry is tapped.
					if(work == null || work.isTroopWorker)
					{
						Dictionary<string, int> dic = new Dictionary<string, int>();
						dic.Add("type_id",buildVO.type_id);
                        menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.train"),string.Empty,"ico_train",delegate
                        {
                            dic.Add("optype", 0);
                            GKFrameManager.Instance.Show("trainTroops", "trooplist", dic, "popwindow");
                        }, true, null, "47FDFFFF"));
                        if (CityProxy.Instance.City.getCastleBuilding().level >= GameConfigGDS.UnlockMiracleLevel)
                        {
                            menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.train.advanced"), string.Empty, "ico_train_advance", delegate
                            {
                                dic.Add("optype", 1);
                                GKFrameManager.Instance.Show("trainTroops", "trooplist", dic, "popwindow");
                            }, true, null, "47FDFFFF"));
                        }
					}
                    break;
				case BuildingConstants.WALLS:
					menulistItemVO.Add (new GKView.MenuItemVO (I18n.T("common.defense"),string.Empty,"ico_defense", delegate
               		{
                   		GKFrameManager.Instance.Show("wall_defense_dialog", "wall_defense",buildVO, "popwindow");
               		}, true, null, "47FDFFFF"));
					// The defense entry is always added. The trap entry is added only when the
					// walls are idle or running a trap worker.
					if(work == null || work.isTrapWorker)
					{
                        menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.trap"),string.Empty,"ico_trap_collect", delegate {
                            GKFrameManager.Instance.Show("trap_dialog", "defense_trap_content", buildVO, "popwindow");
                        }, true, null, "47FDFFFF"));
					}
					break;
                case BuildingConstants.MARKET:
					// Market, embassy and hall of war entries open their dialog only when the
					// player is in an alliance. Otherwise the alliance button is pressed and the
					// highlight is cleared.
					menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.resourcehelp"),string.Empty,"ico_resourcehelp",delegate
					{
						if(AllianceProxy.Instance.isJoinAlliance())
						{
							GKFrameManager.Instance.Show ("alliancemembersview_dialog","alliancemembersview_content",new object[]{PlayerProxy.Instance.allianceID,1}, "popbigwindow");
						}
						else
						{
							Utils.PressAllianceButton(false);
							RemoveHighLight();
						}
					}, true, null, "47FDFFFF"));
					break;
                case BuildingConstants.EMBASSY:
					menulistItemVO.Add (new GKView.MenuItemVO (I18n.T("common.reinforce"),string.Empty,"ico_reinforce",delegate {
						if (AllianceProxy.Instance.isJoinAlliance ()) {
							GKFrameManager.Instance.Show("embassy_dialog", "embassy_content", null, "popbigwindow");
						} else {
							Utils.PressAllianceButton(false);
							RemoveHighLight();
						}
					}, true, null, "47FDFFFF"));
					break;
				case BuildingConstants.BLACKSMITH:
					// The craft entry appears only when the blacksmith is idle or running
					// equipment work; the storage box entry is always added.
					if(work == null || work.type == WorkerType.EQUIPMENT)
					{
						menulistItemVO.Add (new GKView.MenuItemVO (I18n.T("common.craft"),string.Empty,"ico_forge", delegate {
							GKFrameManager.Instance.Show("equip_type_board_dialog", "equip_type_board_content", null, "popbigwindow");
						}, true, null, "47FDFFFF"));
					}
					menulistItemVO.Add (new GKView.MenuItemVO (I18n.T("common.storage_box"),string.Empty,"ico_storagebox", delegate {
						GKFrameManager.Instance.Show("equip_materials_dialog", "equip_materials_content", null, "popbigwindow");
					}, true, null, "47FDFFFF"));
					break;
				case BuildingConstants.HALLOFWAR:
					menulistItemVO.Add (new GKView.MenuItemVO (I18n.T("common.alliancebattles"),string.Empty,"ico_declare_war",delegate
					{
						if(AllianceProxy.Instance.isJoinAlliance())
						{
                            GKFrameManager.Instance.Show("alliance_war_navigation_dialog", "alliance_war_navigation_content", 1, "popbigwindow");
						}
						else
						{
							Utils.PressAllianceButton(false);
							RemoveHighLight();
						}
					}, true, null, "47FDFFFF"));
					break;
				case BuildingConstants.DRILLGROUNDS:
					menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.troops"), string.Empty, "ico_troop_info", delegate {
						GKFrameManager.Instance.Show("city_troopnavigationdialog", "city_troop_navigation", null, "popwindow");
					}, true, null, "47FDFFFF"));
					break;
				case BuildingConstants.COLLEGE:
					if(work == null || work.type == WorkerType.RESEARCH)
					{
						menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.research"),string.Empty,"ico_research", delegate
						{
							GKFrameManager.Instance.Show("researchboardview_dialog", "researchboardview_content", null, "popwindow");
						}, true, null, "47FDFFFF"));
					}
					break;
				case BuildingConstants.HOSPITAL:
					menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("building.hospital.name"),string.Empty,"ico_hospital_arabic",delegate
					{
                        GKFrameManager.Instance.Show("hospitallistview_dialog", "hospitallistview_content", null, "popbigwindow");
					}, true, null, "47FDFFFF"));
					break;
                case BuildingConstants.FARM:
                case BuildingConstants.LOGGINGCAMP:
                case BuildingConstants.QUARRY:
                case BuildingConstants.MINE:
					// The collect entry appears only when no worker runs in the resource building,
					// and it calls OnCollectHandler directly.
					if(work == null)
					{
						string icon = string.Empty;
						// The icon is chosen by building type: farm food, logging camp wood, quarry stone, and
						// any other ore.
						if(buildVO.type_id == (int)BuildingConstants.FARM)
						{
							icon = "ico_menu_food";
						}
                        else if(buildVO.type_id == (int)BuildingConstants.LOGGINGCAMP)
                        {
                            icon = "ico_menu_wood";
                        }
                        else if(buildVO.type_id == (int)BuildingConstants.QUARRY)
                        {
							icon = "ico_menu_stone";
                        }
                        else
                        {
                            icon = "ico_menu_ore";
                        }
                        menulistItemVO.Add(new GKView.MenuItemVO(I18n.T("common.collect"),string.Empty,icon, delegate {
                            OnCollectHandler(buildVO);
                        }, true, null, "47FDFFFF"));
					}
                    break;
                case BuildingConstants.MIRACLE:
                    break;
			    case BuildingConstants.MEDICALTENT:
                    break;
            }
			// The menu is shown once the camera move completes, at the slot's position with the
			// building type.
			if(isCenter)
			{
				City.MoveCameraToSlot(slotId,0.3f,delegate {
					CircleMenuProxy.Instance.ShowMenu(menulistItemVO,slot.transform.position,buildVO.type_id);
				});
			}
			else
			{
				Vector3 follow = City.getCameraPositionForMenu(slotId);
				City.MoveCameraByPos(follow,0.3f,delegate
				{
					CircleMenuProxy.Instance.ShowMenu(menulistItemVO,slot.transform.position,buildVO.type_id);
                });
			}

            /// 建筑被点击 播放音效     
            string bSound = ResourceManager.GetSoundByType(buildVO.type_id);
            // The click sound depends on the building type; a type with no sound plays nothing.
            if (!string.IsNullOrEmpty(bSound))
            {
                SoundManager.Instance.PlaySound(bSound);
            }
		}
	}

	public void OnClickSlotCenter(int slotId)
	{
		// A center tap takes the same path with isCenter set to true.
		OnClickSlot(slotId,true);
	}
	public void ShowSmoke()
	{
		// Both smoke effects are switched on together, with a warning log.
		City.wallsSmokeEffect.SetActive(true);
        City.castleSmokeEffect.SetActive(true);
		Debug.LogWarning("showSmoke");
	}
	public void HideSmoke()
	{
		// Both smoke effects are switched off together, with a warning log.
		City.wallsSmokeEffect.SetActive(false);
        City.castleSmokeEffect.SetActive(false);
		Debug.LogWarning("hideSmoke");
	}

	private void OnLangTapSlot(int slotId)
	{

	}

	private void OnAllianceHelpHandler(GKClient.Worker worker)
	{
		// Sends an alliance help request for the worker. The first callback removes the help job
		// from CityProxy; the second shows it again.
		AllianceHelpProxy.Instance.SendAllianceHelp(worker.id,delegate {
			CityProxy.Instance.RemoveHelpJobFinal(worker.id);
		},delegate {
			CityProxy.Instance.ShowHelpJobFinal(worker.id);
		});
	}

    /// <summary>
    /// Collects from a building. Resource buildings collect directly, training buildings and walls
    /// through their training worker, and the hospital and blacksmith only once their worker is
    /// busy and past its end time. Each branch removes the flag at once with RemoveResource. The
    /// success callback finishes with RemoveResourceFinal, and the error callback restores the flag
    /// with ShowResourceFinal.
    /// </summary>
    private void OnCollectHandler(GKClient.BuildingVO buildingVO) 
	{
		Slot slot = null;
		GKClient.Worker trainWorker = null;

		switch ((BuildingConstants)buildingVO.type_id)
		{
			case BuildingConstants.FARM:
			case BuildingConstants.LOGGINGCAMP:
			case BuildingConstants.QUARRY:
			case BuildingConstants.MINE:
				// The callbacks capture the variable slot, not its value. slot is assigned a few
				// lines below, so the callbacks use the found slot when they run after that.
				NetProxy.Instance.OnResourceCollect(buildingVO,()=>
				{
                    SendNotification(new DefaultNotication("collect_resource_ok"));
                    City.cityUI.RemoveResourceFinal(buildingVO, slot.transform.position);
				},receive=>
				{
					City.cityUI.ShowResourceFinal(buildingVO, slot.transform.position);
				});
			    // The collection effect and the local CollectResource update both happen before
			    // any reply arrives.
			    MainGame.Instance.chrome.collectionEffect.collectionResource(buildingVO);
                buildingVO.CollectResource();
				slot = City.Slots.Find(delegate(Slot s) { return s.Id == buildingVO.slot; });
                City.cityUI.RemoveResource(buildingVO, slot.transform.position);

				break;
			case BuildingConstants.WALLS:///收城墙资源
			case BuildingConstants.BARRACKS:
			case BuildingConstants.STABLES:
			case BuildingConstants.RANGE:
			case BuildingConstants.CHARIOT:
                List<GKClient.Worker> troopWorkers = CityProxy.Instance.GetTrainWorkers();
                // Maps the building type to the worker type it trains; walls map to the TRAP
                // worker.
                switch ((BuildingConstants)buildingVO.type_id)
				{
					case BuildingConstants.BARRACKS:
						trainWorker = troopWorkers.Find((GKClient.Worker w) => w.type == WorkerType.BARRACKS);
						break;
					case BuildingConstants.RANGE:
						trainWorker = troopWorkers.Find((GKClient.Worker w) => w.type == WorkerType.RANGE);
						break;
					case BuildingConstants.STABLES:
						trainWorker = troopWorkers.Find((GKClient.Worker w) => w.type == WorkerType.STABLES);
						break;
					case BuildingConstants.CHARIOT:
						trainWorker = troopWorkers.Find((GKClient.Worker w) => w.type == WorkerType.CHAIOT);
						break;
					case BuildingConstants.WALLS:
						trainWorker = troopWorkers.Find((GKClient.Worker w) => w.type == WorkerType.TRAP);
						break;
				}
				if(trainWorker != null)
				{
                    // Troop or trap counts are taken before the request. The animation therefore
                    // gets these counts together with the lists as they are when the callback
                    // runs.
                    Dictionary<int, int> resTroops = null;
					if(buildingVO.type_id == (int)BuildingConstants.WALLS)
					{
						resTroops = CityProxy.Instance.getAllTraps();
					}
					else
					{
						resTroops = CityProxy.Instance.getAllTroops();
					}
					NetProxy.Instance.OnTrainCollect(trainWorker.id,delegate {
                        City.cityUI.RemoveResourceFinal(buildingVO, slot.transform.position);
						List<GKClient.TroopVO> collTroops = buildingVO.type_id ==(int)BuildingConstants.WALLS ? CityProxy.Instance.City.traps : CityProxy.Instance.City.troops;
                        City.cityUI.ShowTroopCollectAni(slot.transform.position,resTroops,collTroops);
					},receive=>
					{
                        City.cityUI.ShowResourceFinal(buildingVO, slot.transform.position);
					});
                }
                // The slot lookup, flag removal and PlayTroop run even when no matching worker was
                // found.
                slot = City.Slots.Find(delegate(Slot s) { return s.Id == buildingVO.slot; });
                City.cityUI.RemoveResource(buildingVO, slot.transform.position);
				City.PlayTroop();
				break;
			case BuildingConstants.HOSPITAL:
                GKClient.Worker hospitalWorker = CityProxy.Instance.getHospitalWorker();
			    // Hospital collection needs a busy worker past its end time. reTroops holds the
			    // troop counts taken before the request, for the animation.
			    if (hospitalWorker != null && hospitalWorker.status == WorkerStatus.BUSY && hospitalWorker.ReachEndTime)
				{
					Dictionary<int, int> reTroops = CityProxy.Instance.getAllTroops();
					NetProxy.Instance.OnHospitalCollect(hospitalWorker.id,delegate{
                        City.cityUI.RemoveResourceFinal(buildingVO, slot.transform.position);
                        City.cityUI.ShowTroopCollectAni(slot.transform.position,reTroops,CityProxy.Instance.City.troops);
					},receive=>
					{
                        City.cityUI.ShowResourceFinal(buildingVO, slot.transform.position);
					});
				}
				slot = City.Slots.Find(delegate(Slot s) { return s.Id == buildingVO.slot; });
                City.cityUI.RemoveResource(buildingVO, slot.transform.position);
				break;
			case BuildingConstants.BLACKSMITH:
				GKClient.Worker equipWorker = CityProxy.Instance.getEquipCraftWorker();
				if(equipWorker != null && equipWorker.status == WorkerStatus.BUSY && equipWorker.ReachEndTime)
				{
					// The sound plays before the request is sent.
					SoundManager.Instance.PlaySound("building_levelup");
					NetProxy.Instance.OnEquipmentCollect(equipWorker.id, delegate(long equipId) {
						GKClient.EquipVO vo = EquipProxy.Instance.getPlayerEquipVO(equipId);
						// The equipment detail dialog opens, and the flag removal completes, only
						// when EquipProxy finds the collected equipment.
						if (vo != null)
						{
							EquipmentDetailData data = new EquipmentDetailData();
							data.equipVO = EquipProxy.Instance.getPlayerEquipVO(equipId);
							data.type = 1;
							GKFrameManager.Instance.Show("equip_detail_dialog", "equip_detail_content", data, "transformwindow");
                            City.cityUI.RemoveResourceFinal(buildingVO, slot.transform.position);
						}
					}, delegate(SELSAVIO.Net.ServerPacket.Error receive) {
						City.cityUI.ShowResourceFinal(buildingVO, slot.transform.position);
					});	
				}
				slot = City.Slots.Find(delegate(Slot s) { return s.Id == buildingVO.slot; });
                City.cityUI.RemoveResource(buildingVO, slot.transform.position);
				break;
		}
	}

	private void BuffChanged(INotification noti)
	{
		BuffNotication notication = (BuffNotication)noti;
		// A null item means every player buff is reapplied; otherwise only the changed item is.
		if(notication.item == null) {//重置资源
			List<GKClient.BuffVO> players = BuffProxy.Instance.getAllPlayerBuffs();
			foreach(GKClient.BuffVO b in players) {
				setResourceUpAni(b.itemId,b.status,b.subType);
			}
		} else {
			setResourceUpAni(notication.item.buff_id,notication.item.status,notication.item.sub_type);
		}
	}

	private void ResBuildingChanged(INotification noti) {
		ResBuildingNotication notication = (ResBuildingNotication)noti;
		// A Slot adds the buff animation for that slot, and an int slot id removes it; any other
		// type is ignored.
		if(notication.obj is Slot) {
			addResourceBuilding(((Slot)notication.obj));
		} else if(notication.obj is int) {
            removeResourceBuilding((int)notication.obj);
		}
	}
	private void ResShakeCollect(INotification noti) {
		ResBuildingNotication notication = noti as ResBuildingNotication;
        // Collects from the building carried by the notification, through the same path as the
        // collect button.
        OnCollectHandler(notication.build);
	}

	private void UpdateHospitalTroops(INotification noti)
	{
		// Refreshes the hospital lights on the city view.
		City.updateHospitalLights();
	}

	/// <summary>
	/// Looks up the first player buff whose subType matches the slot's resource building (farm
	/// food, logging camp wood, quarry stone, mine ore). The animation is shown only if that buff
	/// is active; other building types do nothing.
	/// </summary>
	private void addResourceBuilding(Slot slot) {
		List<GKClient.BuffVO> players = BuffProxy.Instance.getAllPlayerBuffs();
		if (slot.Building.type_id == (int)BuildingConstants.FARM) {
            GKClient.BuffVO buff = players.Find((GKClient.BuffVO candidate) => candidate.subType == (int)BuffSubTypeConstants.FOOD);
			if(buff != null) {
				showResourceUpAni(buff,slot);
			}
		} else if (slot.Building.type_id == (int)BuildingConstants.LOGGINGCAMP) {
            GKClient.BuffVO buff = players.Find((GKClient.BuffVO candidate) => candidate.subType == (int)BuffSubTypeConstants.WOOD);
			if(buff != null) {
				showResourceUpAni(buff,slot);
			}
		} else if (slot.Building.type_id == (int)BuildingConstants.QUARRY) {
            GKClient.BuffVO buff = players.Find((GKClient.BuffVO candidate) => candidate.subType == (int)BuffSubTypeConstants.STONE);
			if(buff != null) {
				showResourceUpAni(buff,slot);
			}
		} else if (slot.Building.type_id == (int)BuildingConstants.MINE) {
            GKClient.BuffVO buff = players.Find((GKClient.BuffVO candidate) => candidate.subType == (int)BuffSubTypeConstants.ORE);
			if(buff != null) {
				showResourceUpAni(buff,slot);
			}
		}
	}

    private void removeResourceBuilding(int slotID) {
        removeResourceUpAni(slotID);
    }

    private void showResourceUpAni(GKClient.BuffVO buffVO,Slot slot) {
		// A buff counts as active when itemId is positive and status is 1.
		if(buffVO.itemId > 0 && buffVO.status == 1) {
			showResourceUpAni(slot.Id,slot.transform.position,slot.Building.type_id);
		}
	}
    /// <summary>
    /// An active buff (itemId above 0, status 1) shows the animation on every building of the
    /// matching type; an inactive one removes it. For example, subtype FOOD with status 1 animates
    /// each farm slot. An unknown subType does nothing either way.
    /// </summary>
    private void setResourceUpAni(long itemId, int status,int subType)
    {
        if (itemId > 0 && status == 1)
        {
            if (subType == (int)BuffSubTypeConstants.FOOD)
            {
                showResourceUpAni(BuildingConstants.FARM);
            }
            else if (subType == (int)BuffSubTypeConstants.WOOD)
            {
                showResourceUpAni(BuildingConstants.LOGGINGCAMP);
            }
            else if (subType == (int)BuffSubTypeConstants.STONE)
            {
                showResourceUpAni(BuildingConstants.QUARRY);
            }
            else if (subType == (int)BuffSubTypeConstants.ORE)
            {
                showResourceUpAni(BuildingConstants.MINE);
            }
        }
        else
        {
            if (subType == (int)BuffSubTypeConstants.FOOD)
            {
                removeResourceUpAni(BuildingConstants.FARM);
            }
            else if (subType == (int)BuffSubTypeConstants.WOOD)
            {
                removeResourceUpAni(BuildingConstants.LOGGINGCAMP);
            }
            else if (subType == (int)BuffSubTypeConstants.STONE)
            {
                removeResourceUpAni(BuildingConstants.QUARRY);
            }
            else if (subType == (int)BuffSubTypeConstants.ORE)
            {
                removeResourceUpAni(BuildingConstants.MINE);
            }
        }
    }

    private void showResourceUpAni(BuildingConstants type) {
		// Only slots holding a building of this type, and among them only those without an
		// animation yet, so repeated calls never add one twice.
		List<Slot> slots = City.Slots.FindAll( (Slot s)=> s.Building != null && s.Building.type_id == (int)type);
		if(slots != null) {
			foreach(Slot s in slots) {
				if(!City.cityUI.hasResourceUpAni(s.Id)) {
					showResourceUpAni(s.Id,s.transform.position,(int)type);
				}
			}
		}
	}

	private void removeResourceUpAni(BuildingConstants type) {
		// Removes the animation by slot id on each matching slot.
		List<Slot> slots = City.Slots.FindAll( (Slot s)=> s.Building != null && s.Building.type_id == (int)type);
		if(slots != null) {
			foreach(Slot s in slots) {
                removeResourceUpAni(s.Id);
			}
		}
    }

    private void showResourceUpAni(int slotID, Vector3 position, int type)
    {
        City.cityUI.ShowResourceUpAni(slotID, position,type);
    }
    private void removeResourceUpAni(int slotID)
    {
        City.cityUI.RemoveResourceUpAni(slotID);
    }
	/// <summary>
	/// Fetched from the facade on each access; the as cast yields null if the registered proxy is
	/// not a CityProxy.
	/// </summary>
	private CityProxy CityProxy { get { return base.Facade.RetrieveProxy("CityProxy") as CityProxy; } }
    /// <summary>
    /// The view component passed to the constructor, cast to City with as on each access.
    /// </summary>
    public City City
	{
		get
		{
			return ViewComponent as City;
		}
	}
}
