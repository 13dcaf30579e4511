/*
 * Decides when to start short one-off tutorials in the city, and defines the tutorial tasks it
 * starts. The mediator runs CheckIfStartTutorial when the monitor reports inactivity and on
 * several notifications. That check passes a chain of guards, then walks a fixed list of
 * tutorials; each is gated by a game condition and a per-player PlayerPrefs key that is written
 * before the task starts, so each one runs at most once per player on this device. The
 * TutorialTaskVO subclasses build their step lists in their constructors: speech text, highlighted
 * targets by ID, and notifications to send when a step starts or to wait for. Some steps send
 * notifications back to this mediator (OPEN_BLACKSMITH, CLICK_CASTLE_FTE, OPEN_RUNE,
 * INIT_BUILD_SLOT_MARKER_NAME), which open menus, move to a slot or attach the marker a later step
 * highlights.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.I18N;
using UnityEngine;
using System.Linq;
using SELSAVIO.MVC;

public class SmallFTEMonitorMediator : Mediator
{
	/// <summary>
	/// Hides the base NAME and is passed to the base constructor as this mediator's registration
	/// name.
	/// </summary>
	public new const string NAME = "smallFTEMonitorMediator";

	/// <summary>
	/// CLICK_CASTLE_FTE, OPEN_BLACKSMITH and OPEN_RUNE match keys in ListNotificationInterests and
	/// are sent by task steps; the other two are only named here as values that task steps wait
	/// for.
	/// </summary>
	public static class NotificationNames
	{
		public const string TWEEN_WISH_TREE_OK_FTE = "tween_wish_tree_ok_fte";
		public const string CLICK_CASTLE_FTE = "CLICK_CASTLE_FTE";
		public const string OPEN_BLACKSMITH = "OPEN_BLACKSMITH";
		public const string ALREADY_DRAGON_EYE = "ALREADY_DRAGON_EYE";
		public const string OPEN_RUNE = "OPEN_RUNE";
	}
	/// <summary>
	/// The one marker component this mediator has added to a slot; it is destroyed and replaced
	/// each time a building marker is initialised.
	/// </summary>
	private TutorialSlotTargetMarker m_CurrentMarker;

	public SmallFTEMonitorMediator(SmallFTEMonitor monitor) : base(NAME, monitor)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister ();

		// Each inactivity period becomes another chance to start a tutorial.
		Monitor.OnInactivityTimeElapsed += new Action (CheckIfStartTutorial);
	}

	public override void OnRemove()
	{
		base.OnRemove ();
		// A fresh delegate still unsubscribes, because delegate equality compares target and
		// method.
		Monitor.OnInactivityTimeElapsed -= new Action (CheckIfStartTutorial);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> notiList = base.ListNotificationInterests ();
		// The notification body must be a BuildingConstants value; BuildingTutorialTask sends its
		// building type as the body.
		notiList.Add("INIT_BUILD_SLOT_MARKER_NAME", (INotification arg) => { OnInitBuildingSlotMarker((BuildingConstants)arg.Obj); });
		notiList.Add("SMALL_FTE_VIP_START", (INotification arg) => { VipFTEStart(); });
		notiList.Add("SKILL_FTE_START", (INotification arg) => { StartSkillFTE(); });
		notiList.Add("SPEEDUP_FTE_START", (INotification arg) => { SpeedupSkillFTE(); });
		notiList.Add("CLICK_CASTLE_FTE", (INotification arg) => { OpenCastleMenu(); });
		notiList.Add("OPEN_BLACKSMITH", (INotification arg) => { OpenBlackSmith(); });
		notiList.Add("OPEN_RUNE", (INotification arg) => { OpenRune(); });
		notiList.Add("OPEN_SMALL_DRAGON_FTE", (INotification arg) => { OpenSmallDragonFte(); });
		// A building update can reach a level that unlocks one of the tutorials, so the check runs
		// again.
		notiList.Add("UpdateBuildingNotication", (INotification arg) => {
			CheckIfStartTutorial ();
		});
		return notiList;
	}

	/// <summary>
	/// Does nothing unless every guard passes, then starts at most the first matching tutorial
	/// among those that set started. Branches that set started stop every later branch. The
	/// hospital, tent, medical tent, college, forge and rune branches leave it unchanged, so a
	/// branch after them can also run in the same pass.
	/// </summary>
	private void CheckIfStartTutorial()
	{
		if (!Settings.InitDone) {
			return;
		}

		var city = Facade.RetrieveProxy ("CityProxy") as CityProxy;

		var castle = city.City.Buildings.FirstOrDefault (arg => arg.type_name == "castle");
		if (castle == null) {
			return;
		}

		// Castles above level 10 never get these tutorials; level 10 itself still passes.
		if (castle.level > 10) {
			return;
		}

		// The quest panel on the left of the chrome must be shown, no window open, the player in
		// the city and the quick window hidden.
		if (!GameObject.FindObjectOfType<Chrome> ().left.quest.activeInHierarchy)
			return;
		
		if (GameObject.FindObjectOfType<GKFrame> ().HaveOpenWindows)
			return;

		if (!SceneProxy.Instance.inCity ())
			return;

		if (QuickWindow.instance.IsShowUI) {
			return;
		}

		var tuto = Facade.RetrieveProxy ("Tutorial") as TutorialProxy;

		// A quest tutorial still on its first step may be replaced; any other running task ends
		// the check, and a later trigger tries again.
		bool currentFTE = false;
		if (tuto.CurrentTask != null) {
			if (tuto.CurrentTask is QuestTutorialTask && tuto.GetCurrentStepIndex () == 0) {
				currentFTE = true;
			} else {
				return; // await currentTask
			}
		}

		// Every task started below uses the highlight prefab with ID "AbordableDefault" as default
		// unless its branch switches it. Each element is read, changed and stored back, which
		// keeps the change when the element type is a struct.
		var defaultMask = TutorialView.Instance.HighlightPrefabs;
		for (int i = 0; i < defaultMask.Count; i++) {
			var prefab = defaultMask [i];
			prefab.IsDefault = prefab.ID == "AbordableDefault";
			defaultMask [i] = prefab;
		}

		bool started = false;

		#region wishTreeFte

		// Keys are the player id plus a suffix, e.g. player 42 gives "42_wishTreeFte". The key is
		// written before the task starts, so a run that is cut short is not repeated. The castle
		// level must equal the configured level exactly.
		if (castle.level == GameConfigGDS.wishtree_fte_level && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_wishTreeFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_wishTreeFte", "1");
			started = true;
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new WishTreeTutorialTask ());
		}

		#endregion

		#region market fte
		// Runs only at the exact castle level and only if no market is built yet. The key and
		// started are set even when no target slot is found and so no task starts.
		if (!started && castle.level == GameConfigGDS.market_fte_level && !CityProxy.Instance.City.FindBuildingByType ((int)BuildingConstants.MARKET) && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_marketFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_marketFte", "1");
			started = true;
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			Slot targetSlot = TaskProxy.Instance.GetTargetSlot ((int)BuildingConstants.MARKET);
			if (targetSlot != null) {
				tuto.StartTask (new BuildingTutorialTask (BuildingConstants.MARKET));
			}
		}
		#endregion

		#region black smtih mounit
		// Same pattern as the market, for the blacksmith at its configured castle level.
		if (!started && castle.level == GameConfigGDS.blacksmith_fte_level && !CityProxy.Instance.City.FindBuildingByType ((int)BuildingConstants.BLACKSMITH) && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_blacksmithFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_blacksmithFte", "1");
			started = true;
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			Slot targetSlot = TaskProxy.Instance.GetTargetSlot ((int)BuildingConstants.BLACKSMITH);
			if (targetSlot != null) {
				tuto.StartTask (new BuildingTutorialTask (BuildingConstants.BLACKSMITH));
			}
		}
		#endregion

		#region hallofwall fte
		GKClient.BuildingVO embassy = CityProxy.Instance.City.FindEmbassyBuilding ();
		// The embassy's level gates this, not the castle's; a null embassy skips the branch.
		if (!started && embassy != null && embassy.level == GameConfigGDS.hallofwar_fte_level && !CityProxy.Instance.City.FindBuildingByType ((int)BuildingConstants.HALLOFWAR) && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_hallofwallFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_hallofwallFte", "1");
			started = true;
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			Slot targetSlot = TaskProxy.Instance.GetTargetSlot ((int)BuildingConstants.HALLOFWAR);
			if (targetSlot != null) {
				tuto.StartTask (new BuildingTutorialTask (BuildingConstants.HALLOFWAR));
			}
		}
		#endregion

		#region embassy
		// Same pattern as the market, for the embassy at its configured castle level.
		if (!started && castle.level == GameConfigGDS.embassy_fte_level && !CityProxy.Instance.City.FindBuildingByType ((int)BuildingConstants.EMBASSY) && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_embassyFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_embassyFte", "1");
			started = true;
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			Slot targetSlot = TaskProxy.Instance.GetTargetSlot ((int)BuildingConstants.EMBASSY);
			if (targetSlot != null) {
				tuto.StartTask (new BuildingTutorialTask (BuildingConstants.EMBASSY));
			}
		}
		#endregion

		#region leader_board
		// Needs only the exact castle level; no building check.
		if (!started && castle.level == GameConfigGDS.leaderboard_fte_level && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_leaderboardFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_leaderboardFte", "1");
			started = true;
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new LeaderboardTutorialTask ());
		}
		#endregion

		#region vip_fte
		// Gated by the VIP proxy's sfte_vip_active flag equal to 1, not by a building.
		if (!started && VIPProxy.Instance.sfte_vip_active == 1 && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_vipFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_vipFte", "1");
			started = true;
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
				
			// The VIP task uses the prefab with ID "Default" as default, so the flags set above
			// are overwritten.
			for (int i = 0; i < defaultMask.Count; i++) {
				var prefab = defaultMask [i];
				prefab.IsDefault = prefab.ID == "Default";
				defaultMask [i] = prefab;
			}
			tuto.StartTask (new VipTutorialTask (), false);
		}
		#endregion

		#region hospital
		var hospital = CityProxy.Instance.City.FindHospitalBuilding();
		// Fires once the hospital exists at level 1.
		if (!started && hospital != null && hospital.level == 1 && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_hospitalFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_hospitalFte", "1");
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new HospitalTutorialTask ());
		}
		#endregion

		#region tent
		var tent = CityProxy.Instance.City.FindBuildingVOByType((int)BuildingConstants.MILITARYTENT);
		// Tent and medical tent fire at level 0, so the building record must exist before it is
		// built. Both start the same TentTutorialTask under separate keys.
		if (!started && tent != null && tent.level == 0 && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_tentFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_tentFte", "1");
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new TentTutorialTask ());
		}
		#endregion

		#region medicalTent
		var medicalTent = CityProxy.Instance.City.FindBuildingVOByType((int)BuildingConstants.MEDICALTENT);
		if (!started && medicalTent != null && medicalTent.level == 0 && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_medicalTentFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_medicalTentFte", "1");
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new TentTutorialTask ());
		}
		#endregion

		#region college
		var college = CityProxy.Instance.City.FindBuildingVOByType((int)BuildingConstants.COLLEGE);
		// Fires once the college exists at level 1.
		if (!started && college != null && college.level == 1 && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_collegeFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_collegeFte", "1");
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new CollegeTutorialTask());
		}
		#endregion

		#region skillFte
		// SkillTutorialTask.run is a static flag set outside this check; the skill task also
		// switches the default prefab to "Default".
		if (!started && SkillTutorialTask.run && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_skillFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_skillFte", "1");
			started = true;
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			for (int i = 0; i < defaultMask.Count; i++) {
				var prefab = defaultMask [i];
				prefab.IsDefault = prefab.ID == "Default";
				defaultMask [i] = prefab;
			}

			tuto.StartTask (new SkillTutorialTask (), false);
		}
		#endregion

		#region forgeFte
		GKClient.BuildingVO blackSmith = CityProxy.Instance.City.FindBlackSmithBuilding();
		// Fires once the blacksmith exists at level 1; this is the forge walk-through, not the
		// building unlock above.
		if (!started && blackSmith != null && blackSmith.level == 1 && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_forgeFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_forgeFte", "1");
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new ForgeTutorialTask ());
		}
		#endregion

		#region runeFte
		// Uses >=, so any castle at or above the rune unlock level qualifies until the key is
		// written, unlike the exact-level branches.
		if (!started && castle.level >= GameConfigGDS.rune_unlock_level && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_runeFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_runeFte", "1");
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new RuneTutorialTask ());
		}
		#endregion

		#region speedupFte
		// SpeedupTutorialTask.run is a static flag set outside this check.
		if (!started && SpeedupTutorialTask.run && !PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_speedupFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_speedupFte", "1");
			started = true;
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new SpeedupTutorialTask ());
		}
		#endregion
	}

	/// <summary>
	/// Each of these three handlers only reruns the full check; the branch that fires still depends
	/// on its own flags and keys.
	/// </summary>
	private void VipFTEStart()
	{
		CheckIfStartTutorial ();
	}

	private void StartSkillFTE()
	{
		CheckIfStartTutorial ();
	}

	private void SpeedupSkillFTE()
	{
		CheckIfStartTutorial ();
	}

	private void OpenCastleMenu()
	{
		// Sends a go-to-slot notification for slot 0; the speedup tutorial triggers it so its next
		// step can highlight a circle menu entry.
		SendNotification(new GotoSlotNotication(0));
	}

	private void OpenBlackSmith()
	{
		var blackSmith = CityProxy.Instance.City.FindBlackSmithBuilding();
		// Moves to the blacksmith building's slot; the forge tutorial waits for the menu to show
		// before its highlight is ready.
		SendNotification(new GotoSlotNotication(blackSmith.slot));
	}

	/// <summary>
	/// Handles INIT_BUILD_SLOT_MARKER_NAME from BuildingTutorialTask's first step. It destroys only
	/// the old marker component, not its GameObject. It then adds a marker with ID
	/// "SmallFTETutorialSlot" to the target slot, which the task's second step highlights by that
	/// ID. With no target slot, no marker exists afterwards.
	/// </summary>
	private void OnInitBuildingSlotMarker(BuildingConstants buildingType)
	{
		// Unity's bool conversion of an object is false for null and for already destroyed
		// components.
		if (m_CurrentMarker) {
			GameObject.Destroy (m_CurrentMarker);
		}
		Slot targetSlot = TaskProxy.Instance.GetTargetSlot ((int)buildingType);
		if (targetSlot != null) {
			m_CurrentMarker = targetSlot.gameObject.AddComponent<TutorialSlotTargetMarker> ();
			m_CurrentMarker.ID = "SmallFTETutorialSlot";
		}
	}

	/// <summary>
	/// Same as above but passes true to GetTargetSlot and tags the marker "BlackSmithSlot".
	/// </summary>
	private void OnInitBlackSmithBuildingSlotMarker(BuildingConstants buildingType)
	{
		if (m_CurrentMarker) {
			GameObject.Destroy (m_CurrentMarker);
		}
		Slot targetSlot = TaskProxy.Instance.GetTargetSlot ((int)buildingType, true);
		if (targetSlot != null) {
			m_CurrentMarker = targetSlot.gameObject.AddComponent<TutorialSlotTargetMarker> ();
			m_CurrentMarker.ID = "BlackSmithSlot";
		}
	}

	private void OpenRune()
	{
		// Clicks the goddess building through the BuildingGoddess component on the parent of the
		// goddess object; the rune tutorial sends OPEN_RUNE at the start of its menu step.
		MainGame.Instance.city.goddess.transform.parent.GetComponent<BuildingGoddess> ().OnClick ();
	}

	/// <summary>
	/// Applies the same running-task rule as CheckIfStartTutorial but none of its other guards;
	/// only the per-player key limits it to one run.
	/// </summary>
	private void OpenSmallDragonFte()
	{
		var tuto = Facade.RetrieveProxy ("Tutorial") as TutorialProxy;
		bool currentFTE = false;
		if (tuto.CurrentTask != null) {
			if (tuto.CurrentTask is QuestTutorialTask && tuto.GetCurrentStepIndex () == 0) {
				currentFTE = true;
			} else {
				return; // await currentTask
			}
		}
		if (!PlayerPrefs.HasKey (PlayerProxy.Instance.playerId + "_smallDragonFte")) {
			PlayerPrefs.SetString (PlayerProxy.Instance.playerId + "_smallDragonFte", "1");
			if (currentFTE) {
				tuto.StopCurrentTask ();
				TutorialView.Instance.Clear ();
			}
			tuto.StartTask (new DragonSmallTutorialTask());
		}
	}

	/// <summary>
	/// Null when the view component is not a SmallFTEMonitor.
	/// </summary>
	protected SmallFTEMonitor Monitor
	{
		get
		{
			return m_viewComponent as SmallFTEMonitor;
		}
	}
}

/// <summary>
/// A single speech step.
/// </summary>
public class CollegeTutorialTask : TutorialTaskVO
{
	public CollegeTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.college.tips"),
		});
	}
}
/// <summary>
/// Speech, then the VIP button, then the activate button; both buttons are clickable and use their
/// widget bounds.
/// </summary>
public class VipTutorialTask : TutorialTaskVO
{
	public struct NotificationNames
	{
		/// <summary>
		/// Matches the key the mediator listens for to rerun its check.
		/// </summary>
		public const string SMALL_FTE_VIP_START = "SMALL_FTE_VIP_START";
	}

	public VipTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.vip.tips"),
		});

		this.Add(new TutorialStepVO(){

			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "VipButton",
					Clickable = true,
					UseWidgetBounds = true,
					Angle = -90,
				}
			},
		});

		this.Add(new TutorialStepVO(){

			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "ActiveVipButton",
					Clickable = true,
					UseWidgetBounds = true,
				}
			},
		});
	}
}

/// <summary>
/// Built only when started, because the second step reads the wish tree renderer's position at
/// construction time.
/// </summary>
public class WishTreeTutorialTask : TutorialTaskVO
{
	public WishTreeTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.unlock.dialogue.wishtree1"),
		});

		// Moves the city view to the wish tree, and the step is not ready until
		// "cityMoveToSlotComplete" arrives.
		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "WishTree",
					Clickable = true
				}
			},
			Notifications = new TutorialStepVO.NotificationsVO()
			{
				SendOnStepStart = new MovePosNotification(MainGame.Instance.city.wishTreeRender.transform.localPosition, 1, false),
				WaitBeforeStepReady = "cityMoveToSlotComplete"
			},
		});

		// Waits for TWEEN_WISH_TREE_OK_FTE before the wood highlight is ready.
		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "Wood",
					Clickable = true
				}
			},
			Notifications = new TutorialStepVO.NotificationsVO()
			{
				WaitBeforeStepReady = SmallFTEMonitorMediator.NotificationNames.TWEEN_WISH_TREE_OK_FTE
			},
		});
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.unlock.dialogue.wishtree2"),
		});
	}
}

/// <summary>
/// Announces a newly unlockable building and guides the player to its slot. It relies on the
/// mediator handling INIT_BUILD_SLOT_MARKER_NAME.
/// </summary>
public class BuildingTutorialTask : TutorialTaskVO
{
	private BuildingConstants buildingType;

	public struct NotificationNames
	{
		public const string INIT_BUILD_SLOT_MARKER_NAME = "INIT_BUILD_SLOT_MARKER_NAME";
	}

	public BuildingTutorialTask(BuildingConstants buildingType) : base()
	{
		this.buildingType = buildingType;
		string tipText = string.Empty;
		// Only blacksmith, hall of war, embassy and market have texts; any other type leaves the
		// speech empty.
		switch (buildingType) {
		case BuildingConstants.BLACKSMITH:
			tipText = SELSAVIO.I18N.I18n.T ("fte.unlock.dialogue.blacksmith");
			break;
		case BuildingConstants.HALLOFWAR:
			tipText = SELSAVIO.I18N.I18n.T ("fte.unlock.dialogue.hallofwall");
			break;
		case BuildingConstants.EMBASSY:
			tipText = SELSAVIO.I18N.I18n.T ("fte.unlock.dialogue.embassy");
			break;
		case BuildingConstants.MARKET:
			tipText = SELSAVIO.I18N.I18n.T ("fte.unlock.dialogue.market");
			break;
		}
		// Starting this step makes the mediator attach the marker that the next step targets.
		this.Add (new TutorialStepVO () {
			SpeechText = tipText,
			Notifications = new TutorialStepVO.NotificationsVO(){
				SendOnStepStart = new SELSAVIO.MVC.Notification(NotificationNames.INIT_BUILD_SLOT_MARKER_NAME, buildingType),
			},

		});

		// GetTargetSlot is evaluated here in the constructor and dereferenced; the mediator builds
		// this task only after finding a non-null slot.
		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "SmallFTETutorialSlot",
					Clickable = true,
					PrefabID = "Slot",
					IsMeshRenderer = false
				}
			},
			Notifications = new TutorialStepVO.NotificationsVO()
			{
				WaitBeforeStepReady = "cityMoveToSlotComplete",
				SendOnStepStart = new MoveSlotNotication(TaskProxy.Instance.GetTargetSlot((int)buildingType).Id)
			},
		});
	}
}

/// <summary>
/// Opens the blacksmith menu and walks through forge weapon, a flanged item and the research
/// button.
/// </summary>
public class ForgeTutorialTask : TutorialTaskVO
{
	public struct NotificationNames
	{
		public const string INIT_BUILD_BLACKSMITH_SLOT_MARKER_NAME = "INIT_BUILD_BLACKSMITH_SLOT_MARKER_NAME";
	}

	public ForgeTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.blacksmith.tips"),
		});

		TutorialStepVO tutorialStepModel = new TutorialStepVO();
		tutorialStepModel.Highlights = new List<TutorialStepVO.HighlightVO>()
		{
			new TutorialStepVO.HighlightVO()
			{
				TargetID = "CircleMenu_slot2",
				Clickable = true
			}
		};
		// Sends OPEN_BLACKSMITH so the mediator moves to the blacksmith, then waits for
		// "MenuListShowComplete" before highlighting the second circle-menu entry.
		tutorialStepModel.Notifications = new TutorialStepVO.NotificationsVO()
		{
			SendOnStepStart = new Notification(SmallFTEMonitorMediator.NotificationNames.OPEN_BLACKSMITH),
			WaitBeforeStepReady = "MenuListShowComplete",
		};


		this.Add(tutorialStepModel);
		


		tutorialStepModel = new TutorialStepVO();
		tutorialStepModel.Highlights = new List<TutorialStepVO.HighlightVO>()
		{
			new TutorialStepVO.HighlightVO()
			{
				TargetID = "ForgeWeaponButton",
				Clickable = true
			}
		};
		this.Add(tutorialStepModel);



		tutorialStepModel = new TutorialStepVO();
		tutorialStepModel.Highlights = new List<TutorialStepVO.HighlightVO>()
		{
			new TutorialStepVO.HighlightVO()
			{
				TargetID = "FlangedButton",
				Clickable = true
			}
		};
		this.Add(tutorialStepModel);


		this.Add(new TutorialStepVO
			{
				Highlights = new List<TutorialStepVO.HighlightVO>()
				{
					new TutorialStepVO.HighlightVO()
					{
						TargetID = "DoResearch",
						Clickable = true
					}
				},
			});
	}

	/// <summary>
	/// Builds notifications that move to a slot over time (default 2f) and wait for
	/// "cityMoveToSlotComplete".
	/// </summary>
	private static TutorialStepVO.NotificationsVO CreateMoveSlotStepNotificationsVO(int targetSlot, float time = 2f)
	{
		return new TutorialStepVO.NotificationsVO(){
			SendOnStepStart = new MoveSlotNotication(targetSlot, time),
			WaitBeforeStepReady = "cityMoveToSlotComplete",
		};
	}
}

/// <summary>
/// The first two steps are always added; the rest are added only when the default dragon can travel
/// now.
/// </summary>
public class DragonSmallTutorialTask : TutorialTaskVO
{
	public DragonSmallTutorialTask() : base()
	{
		this.Add(new TutorialStepVO(){
			SpeechText = SELSAVIO.I18N.I18n.T("fte.dragon_small_fte.speech_1"),
		});

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "BtnTravel",
					Clickable = true
				}
			},
		});

		DragonVO dragon = DragonProxy.Instance.getDefaultDragon ();
		// A dragon that is travelling, has a pending travel reward or has no love left above 0
		// ends the task after the travel button.
		if (dragon.IsTravaling || dragon.TravalRewardStatus == DragonTravalRewardStatus.PENDING || dragon.loveValue <= 0) {
			return;
		}
		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "ConfirmTravel",
					Clickable = true
				}
			},
			Notifications = new TutorialStepVO.NotificationsVO(){
				CompleteStepIfReceived = "netErrorNotification"
			}
		});

		this.Add (new TutorialStepVO () {
			Highlights = new List<TutorialStepVO.HighlightVO> () {
				new TutorialStepVO.HighlightVO () {
					TargetID = "GotoMapBtn",
					Clickable = true
				}
			},
			Notifications = new TutorialStepVO.NotificationsVO () {
				WaitBeforeStepReady = SmallFTEMonitorMediator.NotificationNames.ALREADY_DRAGON_EYE
			}
		});

		this.Add(new TutorialStepVO(){
			SpeechText = SELSAVIO.I18N.I18n.T("fte.dragon_small_fte.speech_2"),
		});


		this.Add(new TutorialStepVO(){
			SpeechText = SELSAVIO.I18N.I18n.T("fte.dragon_small_fte.speech_3"),
		});

		this.Add (new TutorialStepVO () {
			Highlights = new List<TutorialStepVO.HighlightVO> () {
				new TutorialStepVO.HighlightVO () {
					TargetID = "GoDragonDialog",
					Clickable = true
				}
			},
		});

		this.Add (new TutorialStepVO () {
			Highlights = new List<TutorialStepVO.HighlightVO> () {
				new TutorialStepVO.HighlightVO () {
					TargetID = "BtnUpgradeDragon",
					Clickable = true
				}
			},
		});

		this.Add(new TutorialStepVO(){
			SpeechText = SELSAVIO.I18N.I18n.T("fte.dragon_small_fte.speech_4"),
		});

		this.Add (new TutorialStepVO () {
			Highlights = new List<TutorialStepVO.HighlightVO> () {
				new TutorialStepVO.HighlightVO () {
					TargetID = "SkillBtn",
					Clickable = true
				}
			},
		});

		this.Add(new TutorialStepVO(){
			SpeechText = SELSAVIO.I18N.I18n.T("fte.dragon_small_fte.speech_5"),
		});

		this.Add (new TutorialStepVO () {
			Highlights = new List<TutorialStepVO.HighlightVO> () {
				new TutorialStepVO.HighlightVO () {
					TargetID = "TalentBtn",
					Clickable = true
				}
			},
		});

		this.Add(new TutorialStepVO(){
			SpeechText = SELSAVIO.I18N.I18n.T("fte.dragon_small_fte.speech_6"),
		});

	}
}

public class SkillTutorialTask : TutorialTaskVO
{
	/// <summary>
	/// Static flag read by the mediator's skill branch; it stays false until other code sets it.
	/// </summary>
	public static bool run = false;

	public struct NotificationNames
	{
		public const string SKILL_FTE_START = "SKILL_FTE_START";
	}

	/// <summary>
	/// Speech, then the avatar button, then the skill button, both pointing at angle -90.
	/// </summary>
	public SkillTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.skill.tips"),
		});

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>(){
				new TutorialStepVO.HighlightVO(){
					TargetID = "AvatarButton",
					Clickable = true,
					UseWidgetBounds = true,
					Angle = -90,
				}
			},
		});

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>(){
				new TutorialStepVO.HighlightVO(){
					TargetID = "SkillButton",
					Clickable = true,
					UseWidgetBounds = true,
					Angle = -90,
				}
			},
		});
	}
}

public class SpeedupTutorialTask : TutorialTaskVO
{
	/// <summary>
	/// Static flag read by the mediator's speedup branch.
	/// </summary>
	public static bool run = false;

	public struct NotificationNames
	{
		public const string SPEEDUP_FTE_START = "SPEEDUP_FTE_START";
	}

	public SpeedupTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.speedup.tips"),
		});

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>(){
				new TutorialStepVO.HighlightVO(){
					TargetID = "CircleMenu_slot1",
					Clickable = true
				}
			},
			Notifications = new TutorialStepVO.NotificationsVO()
			{
				SendOnStepStart = new Notification(SmallFTEMonitorMediator.NotificationNames.CLICK_CASTLE_FTE),
				WaitBeforeStepReady = "MenuListShowComplete",
			},
		});

		// Needs at least one id; an empty array throws IndexOutOfRangeException here. The first id
		// builds the target ID, e.g. 2001 gives "SpeedupItem_2001".
		int[] itemIds = ItemProxy.Instance.getSpeedupBuildingItem();

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>(){
				new TutorialStepVO.HighlightVO(){
					TargetID = "SpeedupItem_" + itemIds[0],
					Clickable = true
				}
			},
		});

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>(){
				new TutorialStepVO.HighlightVO(){
					TargetID = "useSpeedup",
					Clickable = true,
					Angle = 90,
				}
			},
		});
	}
}

/// <summary>
/// Opens the goddess building through OPEN_RUNE, then highlights the rune list, a rune and its
/// activate button, with speech before and after.
/// </summary>
public class RuneTutorialTask : TutorialTaskVO
{
	public RuneTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.rune.speech_1"),
		});

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "CircleMenu_slot1",
					Clickable = true
				}
			},
			Notifications = new TutorialStepVO.NotificationsVO()
			{
				SendOnStepStart = new Notification(SmallFTEMonitorMediator.NotificationNames.OPEN_RUNE),
				WaitBeforeStepReady = "MenuListShowComplete",
			},
		});

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "RuneItemListButton",
					Clickable = true
				}
			},
		});

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "RuneItemButton",
					Clickable = true
				}
			},
		});

		this.Add(new TutorialStepVO(){
			Highlights = new List<TutorialStepVO.HighlightVO>()
			{
				new TutorialStepVO.HighlightVO()
				{
					TargetID = "RuneActiveButton",
					Clickable = true
				}
			},
		});

		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.rune.speech_2"),
		});
	}
}

/// <summary>
/// A single speech step for the hospital unlock.
/// </summary>
public class HospitalTutorialTask : TutorialTaskVO
{
	public HospitalTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.unlock.dialogue.hospital"),
		});
	}
}

/// <summary>
/// A single speech step, used for both the tent and the medical tent.
/// </summary>
public class TentTutorialTask : TutorialTaskVO
{
	public TentTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.unlock.dialogue.tent"),
		});
	}
}

/// <summary>
/// A single speech step for the leaderboard unlock.
/// </summary>
public class LeaderboardTutorialTask : TutorialTaskVO
{
	public LeaderboardTutorialTask() : base()
	{
		this.Add (new TutorialStepVO () {
			SpeechText = SELSAVIO.I18N.I18n.T ("fte.unlock.dialogue.leaderboard"),
		});
	}
}
