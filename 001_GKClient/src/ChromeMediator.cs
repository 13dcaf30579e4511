/*
 * Mediates between the Chrome HUD view component and the rest of the client. OnRegister subscribes
 * handlers to Chrome's button events and then fills the HUD through InitChrome. Those handlers
 * open dialogs through GKFrameManager, send notifications, or call the singleton proxies.
 * Notifications named in ListNotificationInterests flow back the other way and refresh parts of
 * the HUD: resources, player status, march and builder bars, quest and rally panels, and the city,
 * map and world layouts. SwitchChromeView writes the shared MainGame.state, and several handlers
 * later read it or the PlayerProxy level-up queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using GKView;
using UnityEngine;

/// <summary>
/// Holds no fields of its own. All state it touches lives in the Chrome view component or in
/// proxies reached through their Instance members.
/// </summary>
public class ChromeMediator : Mediator
{
	/// <summary>
	/// Matches the name passed to the base constructor.
	/// </summary>
	public const string NAME = "ChromeMediator";

	/// <summary>
	/// The view component is expected to be a Chrome. The Chrome, gold and avatar properties cast
	/// it with `as`, so any other type gives null and the first handler that reads Chrome throws
	/// NullReferenceException.
	/// </summary>
	public ChromeMediator(object viewComponent) : base("ChromeMediator", viewComponent)
	{
	}

	/// <summary>
	/// Subscribes every HUD event first and only then calls InitChrome, so the initial fill runs
	/// with all handlers in place. Some events use Register methods and others are plain C# events
	/// joined with +=.
	/// </summary>
	public override void OnRegister()
	{
		this.Chrome.RegisterAvatarEvent(new Action(ClickAvatarHandler));
		this.Chrome.RegisterResourceEvent(new Action<ItemTypeConstants>(ShowResQuickGetHandler));
		this.Chrome.RegisterGoldEvent(new Action(ShowPaymentHandler));
		this.Chrome.RegisterQuestEvent(new Action(ClickQuestHandler));
		this.Chrome.RegisterQuestLabelEvent(new Action(ClickQuestLabelHandler));
		this.Chrome.RegisterItemEvent(new Action(ClickItemHandler));
		this.Chrome.RegisterEmailEvent(new Action(ClickEmailHandler));
		this.Chrome.RegisterAllianceEvent(new Action(ClickAllianceHandler));
		this.Chrome.RegisterOfferEvent(new Action(ClickOfferHandler));
		this.Chrome.RegisterUpdateWorkerEvent(new Action<WorkerBar>(OnWorkerBarButtonClickHandler));
		this.Chrome.RegisterJumpFromWorkerEvent(new Action<Worker>(OnWorkerBarClickHandler));
		this.Chrome.RegisterSwitchSceneEvent(new Action<SceneState>(SwitchSceneHandler));
		this.Chrome.RegisterGuidepostEvent(new Action(OnArrowClickHandler));
		this.Chrome.RegisterChatEvent(new Action(ClickChatHandler));
		this.Chrome.RegisterSearchMapEvent(new Action(OnSearchMapHandler));
		this.Chrome.RegisterFreeBuilderWorker(new Action<Worker>(OnFreeBuilderWorkerHandler));
		this.Chrome.RegisterPayBuilderWorker(new Action<Worker>(OnPayBuilderWorkerHandler));
		this.Chrome.RegisterUpdateWindowDepthHandler(new Action(UpdateWindowDepthHandler));
		this.Chrome.RegisterIapEvent(new Action(ClickIapHandler));
		this.Chrome.RegisterThroneWarEvent(new Action(ClickThroneWarHandler));
		this.Chrome.RegisterChestEvent(new Action(ClickChestHandler));
		this.Chrome.RegisterIapRandomEvent(new Action(ClickIapRandomHandler));
		// Plain event subscriptions. Each -= in OnRemove builds a new delegate for the same method
		// on this instance. C# delegate equality compares target and method, so that new delegate
		// removes the one added here.
		this.Chrome.ShowSettingsHandler += new Action(ShowSettingsHandler);
		this.Chrome.ShowTroopInfoHandler += new Action(ShowTroopInfoHandler);
		this.Chrome.ShowCityRssHandler += new Action(ShowCityRssHandler);
		this.Chrome.ShowHospitalHandler += new Action(ShowHospitalHandler);
		this.Chrome.levelupFinishCheckHandler += new Action(levelupViewFinishCheck);
		this.Chrome.UpdateChromeDepthHandler += new Action(UpdateChromeDepth);
		this.Chrome.OnHelpAllianceHandler += new Action(OnHelpAllianceHandler);
		this.Chrome.RegisterEvaGiftEvent(new Action(ClickEvaGiftHandler));
		this.Chrome.RegisterActivityEvent(new Action(ClickActivityEventHandler));
		this.Chrome.RegisterDragonTraval(new Action(ClickDragonTraval));
		this.Chrome.RegisterTopUpEvent(new Action(ClickTopUpHandler));
		this.Chrome.RegisterDailyIapEvent(new Action(ClickDailyIapHandler));
		this.Chrome.RegisterKVKEvent(new Action(ClickKVKHandler));
		// Populates resources, player status and the default city-style button layout.
		this.InitChrome();
	}

	/// <summary>
	/// Unhooks the Chrome events hooked in OnRegister, building fresh delegates for the same
	/// instance methods.
	/// </summary>
	public override void OnRemove()
	{
		this.Chrome.UnRegisterAvatarEvent(new Action(ClickAvatarHandler));
		this.Chrome.UnRegisterResourceEvent(new Action<ItemTypeConstants>(ShowResQuickGetHandler));
		this.Chrome.UnregisterGoldEvent(new Action(ShowPaymentHandler));
		this.Chrome.UnRegisterQuestEvent(new Action(ClickQuestHandler));
		this.Chrome.UnRegisterQuestLabelEvent(new Action(ClickQuestLabelHandler));
		this.Chrome.UnRegisterItemEvent(new Action(ClickItemHandler));
		this.Chrome.UnRegisterEmailEvent(new Action(ClickEmailHandler));
		this.Chrome.UnRegisterAllianceEvent(new Action(ClickAllianceHandler));
		this.Chrome.UnRegisterOfferEvent(new Action(ClickOfferHandler));
		this.Chrome.UnRegisterUpdateWorkerEvent(new Action<WorkerBar>(OnWorkerBarButtonClickHandler));
		this.Chrome.UnRegisterJumpFromWorkerEvent(new Action<Worker>(OnWorkerBarClickHandler));
		this.Chrome.UnRegisterSwitchSceneEvent(new Action<SceneState>(SwitchSceneHandler));
		this.Chrome.UnRegisterGuidepostEvent(new Action(OnArrowClickHandler));
		this.Chrome.UnRegisterChatEvent(new Action(ClickChatHandler));
		this.Chrome.UnRegisterSearchMapEvent(new Action(OnSearchMapHandler));
		this.Chrome.UnRegisterFreeBuilderWorker(new Action<Worker>(OnFreeBuilderWorkerHandler));
		this.Chrome.UnRegisterPayBuilderWorker(new Action<Worker>(OnPayBuilderWorkerHandler));
		this.Chrome.UnRegisterUpdateWindowDepthHandler(new Action(UpdateWindowDepthHandler));
		this.Chrome.UnRegisterIapEvent(new Action(ClickIapHandler));
		this.Chrome.UnRegisterThroneWarEvent(new Action(ClickThroneWarHandler));
		this.Chrome.UnRegisterChestEvent(new Action(ClickChestHandler));
		this.Chrome.UnRegisterIapRandomEvent(new Action(ClickIapRandomHandler));
		this.Chrome.ShowTroopInfoHandler -= new Action(ShowTroopInfoHandler);
		this.Chrome.ShowCityRssHandler -= new Action(ShowCityRssHandler);
		this.Chrome.ShowHospitalHandler -= new Action(ShowHospitalHandler);
		this.Chrome.levelupFinishCheckHandler -= new Action(levelupViewFinishCheck);
		this.Chrome.UpdateChromeDepthHandler -= new Action(UpdateChromeDepth);
		this.Chrome.UnRegisterEvaGiftEvent(new Action(ClickEvaGiftHandler));
		this.Chrome.UnRegisterActivityEvent(new Action(ClickActivityEventHandler));
		this.Chrome.UnRegisterDragonTraval(new Action(ClickDragonTraval));
		this.Chrome.UnRegisterTopUpEvent(new Action(ClickTopUpHandler));
		this.Chrome.UnRegisterDailyIapEvent(new Action(ClickDailyIapHandler));
		this.Chrome.UnRegisterKVKEvent(new Action(ClickKVKHandler));
	}

	/// <summary>
	/// Opens the player info dialog and passes the current ApiPlayerInfoVO as its data.
	/// </summary>
	private void ClickAvatarHandler()
	{
		ApiPlayerInfoVO playerInfoVo = PlayerProxy.Instance.getApiPlayerInfoVO();
		GKFrameManager.Instance.Show("playerinfoview_dialog", "player_info_view", playerInfoVo, "popbigwindow");
	}

	/// <summary>
	/// Does not open the quick-get panel directly. It wraps the clicked resource type in a
	/// ResQuickGetNotication and sends it through the notification system.
	/// </summary>
	private void ShowResQuickGetHandler(ItemTypeConstants itemType)
	{
		this.SendNotification(new ResQuickGetNotication(itemType));
	}

	/// <summary>
	/// Opens the payment view with the NORMAL type and 0 as its second argument. ClickIapHandler
	/// does the same with the GIFT type.
	/// </summary>
	private void ShowPaymentHandler()
	{
		Utils.ShowPaymentView(IAPViewTypeConstants.NORMAL, 0);
	}

	private void ClickQuestHandler()
	{
		GKFrameManager.Instance.Show("taskview_dialog", "taskview_content", null, "popbigwindow");
	}

	/// <summary>
	/// Handles a click on the recommended-task label and does nothing when there is no recommended
	/// task. A completed task plays its reward fly-out and sends an accept request. A task whose
	/// ApiTaskVO.status is 0 goes through taskGoto. Any other task opens the full task dialog
	/// through ClickQuestHandler.
	/// </summary>
	private void ClickQuestLabelHandler()
	{
		if (this.Chrome.leftLayout.currentRecommendTask != null)
		{
			if (TaskProxy.Instance.isTaskCompleted(this.Chrome.leftLayout.currentRecommendTask))
			{
				// While the accept request is pending, the quest title button stays disabled. A
				// second click finds it Disabled and returns, so one click sends one request.
				UIButton button = this.Chrome.leftLayout.transQuestTitle.GetComponent<UIButton>();
				if (button.state == UIButtonColor.State.Disabled)
				{
					return;
				}
				if (button != null)
				{
					Utils.disabledButton(button);
				}
				// The completed-task id is matched against mission_id in the static task table. If
				// no row matches, no reward animation plays, but OnAcceptTask below still runs.
				int id = this.Chrome.leftLayout.currentRecommendTask.getCompletedTaskId();
				TaskGDS task = TaskProxy.Instance.taskGDS.Find((TaskGDS t) => t.mission_id == id);
				if (task != null)
				{
					// Each entry is a long array. Currency-style rewards hold a type code and an
					// amount. Item rewards hold a type code, an item id and a count. The code is
					// later cast to TaskRewardType, so these literals must line up with that
					// enum's values.
					List<long[]> rewardCodeList = new List<long[]>();
					if (task.reward_wood > 0)
					{
						rewardCodeList.Add(new long[]
						{
							2L,
							task.reward_wood
						});
					}
					if (task.reward_food > 0)
					{
						rewardCodeList.Add(new long[]
						{
							1L,
							task.reward_food
						});
					}
					if (task.reward_stone > 0)
					{
						rewardCodeList.Add(new long[]
						{
							3L,
							task.reward_stone
						});
					}
					if (task.reward_ore > 0)
					{
						rewardCodeList.Add(new long[]
						{
							4L,
							task.reward_ore
						});
					}
					if (task.reward_silver > 0)
					{
						rewardCodeList.Add(new long[]
						{
							5L,
							task.reward_silver
						});
					}
					if (task.reward_gold > 0)
					{
						rewardCodeList.Add(new long[]
						{
							6L,
							task.reward_gold
						});
					}
					if (task.reward_clan > 0)
					{
						rewardCodeList.Add(new long[]
						{
							7L,
							task.reward_clan
						});
					}
					// Up to four item slots are read. A slot adds an entry only when its id is
					// positive, so the list can hold zero to eleven entries in all.
					if (task.item_id1 > 0)
					{
						rewardCodeList.Add(new long[]
						{
							8L,
							task.item_id1,
							task.item_count1
						});
					}
					if (task.item_id2 > 0)
					{
						rewardCodeList.Add(new long[]
						{
							8L,
							task.item_id2,
							task.item_count2
						});
					}
					if (task.item_id3 > 0)
					{
						rewardCodeList.Add(new long[]
						{
							8L,
							task.item_id3,
							task.item_count3
						});
					}
					if (task.item_id4 > 0)
					{
						rewardCodeList.Add(new long[]
						{
							8L,
							task.item_id4,
							task.item_count4
						});
					}
					// Lays the reward icons out in a row centred on x = 0, one slot width apart.
					// With three rewards and a UI root scale of 1, width is 150, start x is -(3 -
					// 1) × 0.5 × 150 = -150, and the icons sit at -150, 0 and 150. An empty list
					// skips the loop.
					int count = rewardCodeList.Count;
					float width = 150f * Utils.getChromeUIRootScale();
					Vector3 startPoint = Vector3.zero;
					startPoint.x -= (float)(count - 1) * 0.5f * width;
					// Vertical start is the quest panel's world y, so the icons rise from the
					// quest label.
					startPoint.y = this.Chrome.leftLayout.transQuest.position.y;
					// These locals are declared outside the loop, so their values carry over from
					// one reward to the next. An ITEM reward sets no endPoint, and the texture is
					// written only by the icon loader's callback.
					string iconString = null;
					Vector3 endPoint = Vector3.zero;
					Texture texture = null;
					foreach (long[] reward in rewardCodeList)
					{
						// reward[0] holds the type code added above.
						TaskRewardType type = (TaskRewardType)reward[0];
						iconString = TaskProxy.Instance.getRewardIcoString(type);
						// Picks the HUD icon the reward flies toward. Silver and gold both fly to
						// the gold counter, and clan rewards fly to the avatar.
						switch (type)
						{
						case TaskRewardType.WOOD:
							endPoint = this.Chrome.resource.toggleWood.transform.Find("ico").position;
							break;
						case TaskRewardType.FOOD:
							endPoint = this.Chrome.resource.toggleFood.transform.Find("ico").position;
							break;
						case TaskRewardType.STONE:
							endPoint = this.Chrome.resource.storeico.transform.position;
							break;
						case TaskRewardType.ORE:
							endPoint = this.Chrome.resource.oreico.transform.position;
							break;
						case TaskRewardType.SILVER:
						case TaskRewardType.GOLD:
							endPoint = this.Chrome.gold.goldico.transform.position;
							break;
						case TaskRewardType.CLAN:
							endPoint = this.Chrome.avatar.avatarIco.transform.position;
							break;
						case TaskRewardType.ITEM:
						{
							// The item id is narrowed with Convert.ToInt32, which throws
							// OverflowException for values outside the int range. An empty icon
							// name skips loading, so no texture is assigned for that item.
							string iconName = ItemProxy.Instance.getItemIconName(Convert.ToInt32(reward[1]));
							if (!string.IsNullOrEmpty(iconName))
							{
								string item_path = ItemProxy.Instance.getItemIconPath(iconName);
								// The callback writes into the captured `texture` local, which the
								// item branch below hands to collectionItems.
								ItemProxy.Instance.loadItemIconTexture2D(item_path, delegate(Texture2D receive)
								{
									texture = receive;
								}, null);
							}
							break;
						}
						}
						// Items use the texture overload with reward[2] as the count. The four raw
						// resources go through mapExploreEffect with the whole reward array.
						// Silver, gold and clan fly from startPoint to endPoint with reward[1] as
						// the amount.
						if (type == TaskRewardType.ITEM)
						{
							Utils.collectionItems(startPoint, texture, Convert.ToInt32(reward[2]));
						}
						else if (type == TaskRewardType.WOOD || type == TaskRewardType.FOOD || type == TaskRewardType.STONE || type == TaskRewardType.ORE)
						{
							this.Chrome.mapExploreEffect.PlayCollectResAnim(startPoint, reward, 7f);
						}
						else
						{
							Utils.collectionItems(startPoint, endPoint, iconString, Convert.ToInt32(reward[1]));
						}
						// Moves the start point one slot right for the next reward.
						startPoint.x += width;
					}
				}
				// Both the success and the failure callback re-enable the title button, so the
				// label becomes clickable again whatever the server answers.
				NetProxy.Instance.OnAcceptTask(id, delegate
				{
					if (button != null)
					{
						Utils.enabledButton(button);
					}
				}, delegate
				{
					if (button != null)
					{
						Utils.enabledButton(button);
					}
				});
			}
			else if (this.Chrome.leftLayout.currentRecommendTask.ApiTaskVO.status == 0)
			{
				// Status 0 sends the player toward the task's target instead of claiming it.
				TaskProxy.Instance.taskGoto(this.Chrome.leftLayout.currentRecommendTask);
			}
			else
			{
				this.ClickQuestHandler();
			}
		}
	}

	/// <summary>
	/// Acts only while the quest panel is active. A call with a null notification, as from
	/// FinishFTE, passes true to setQuest. A real notification passes false.
	/// </summary>
	private void updateTaskList(global::SELSAVIO.MVC.INotification obj)
	{
		if (this.Chrome.leftLayout.transQuest.gameObject.activeSelf)
		{
			if (obj != null)
			{
				this.Chrome.leftLayout.setQuest(false);
			}
			else
			{
				this.Chrome.leftLayout.setQuest(true);
			}
		}
	}

	/// <summary>
	/// Also called directly with null from VipWorkerUpdate. It refreshes the alliance quest only
	/// while the quest panel is active.
	/// </summary>
	private void updateAllianceTaskList(global::SELSAVIO.MVC.INotification obj)
	{
		if (this.Chrome.leftLayout.transQuest.gameObject.activeSelf)
		{
			this.Chrome.leftLayout.setAllianceQuest();
		}
	}

	private void ClickChatHandler()
	{
		GKFrameManager.Instance.Show("chat_navigation_dialog", "chat_navigation", null, "popbigwindow");
	}

	private void ClickItemHandler()
	{
		GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", null, "popbigtabwindow");
	}

	private void ClickEmailHandler()
	{
		GKFrameManager.Instance.Show("messagedialog", "messagelist", null, "popbigwindow");
	}

	/// <summary>
	/// Delegates the whole alliance button behaviour to Utils, passing true.
	/// </summary>
	private void ClickAllianceHandler()
	{
		Utils.PressAllianceButton(true);
	}

	private void ClickOfferHandler()
	{
	}

	/// <summary>
	/// Dispatches on the march sub type of the clicked worker bar. Marches still on the move get
	/// the march speed-up item window. Stationed marches get a recall confirmation. Rally startup
	/// and rally reside open the matching rally view. Rally slaves speed up the rally job. Sub
	/// types not listed do nothing.
	/// </summary>
	private void OnWorkerBarButtonClickHandler(WorkerBar bar)
	{
		switch ((MarchSubType)bar.worker.sub_type)
		{
		case MarchSubType.ATTACK:
		case MarchSubType.BACK:
		case MarchSubType.REINFORCE:
		case MarchSubType.RESOURCEHELP:
		case MarchSubType.SPY:
		case MarchSubType.RALLY_JOIN:
		case MarchSubType.RALLY_ATTACK_MASTER:
		case MarchSubType.RALLY_ATTACK_DONE:
		case MarchSubType.BUILD_FOG_TOWER:
		{
			// Passes the bar's own worker, so the speed-up item applies to this march.
			GetAndUseItemData data = new GetAndUseItemData(ItemProxy.Instance.getMarchSpeedUpItem(), bar.worker, string.Empty, null, null, null, true, null);
			QuickWindow.instance.Show("getanduse_item_content", data);
			break;
		}
		case MarchSubType.GATHER:
		case MarchSubType.RESIDE:
		case MarchSubType.REINFORCE_RESIDE:
			// The recall is sent only after the player confirms. The bar's button stays disabled
			// until OnMarchCallBack reports back, which blocks repeated recalls of the same march.
			GKAlert.Show(I18n.T("alert.notice.callback", null), string.Empty, ALERT_LEVEL.NOTICE, 6, I18n.T("common.confirm", null), delegate
			{
				Utils.disabledButton(bar.btn);
				NetProxy.Instance.OnMarchCallBack(bar.worker, 0, 0, 0, delegate
				{
					Utils.enabledButton(bar.btn);
				});
			}, null, I18n.T("common.cancel", null), NGUIText.Alignment.Center);
			break;
		case MarchSubType.RALLY_STARTUP:
		{
			// Finds the rally whose defender object is this march's target and whose start and end
			// times equal the worker's own. The inner break leaves only the foreach and the outer
			// break leaves the switch. If nothing matches, no dialog opens.
			foreach (RallyAttackVO rally in AllianceProxy.Instance.RallyListResponse.rally_attack)
			{
				if (bar.worker.marchWorker != null && rally.d_obj_id == bar.worker.marchWorker.target_objid && rally.a_rally_start == bar.worker.start_time && rally.a_rally_end == bar.worker.end_time)
				{
					AllianceWarAttackItemVO badge = new AllianceWarAttackItemVO();
					badge.Seed(rally);
					GKFrameManager.Instance.Show("alliancewarrallyview_dialog", "alliancewarrallyview_content", badge, "popbigwindow");
					break;
				}
			}
			break;
		}
		case MarchSubType.RALLY_RESIDE:
		{
			// Reside matching differs from startup. It compares the rally's attacker city id with
			// the march target and uses the march worker's rally start and end times, not the
			// worker's own.
			foreach (RallyAttackVO rally in AllianceProxy.Instance.RallyListResponse.rally_attack)
			{
				if (bar.worker.marchWorker != null && rally.a_city_id == bar.worker.marchWorker.target_objid && rally.a_rally_start == bar.worker.marchWorker.rally_start_time && rally.a_rally_end == bar.worker.marchWorker.rally_end_time)
				{
					AllianceWarAttackItemVO badge = new AllianceWarAttackItemVO();
					badge.Seed(rally);
					GKFrameManager.Instance.Show("alliancewarrallyview_dialog", "alliancewarrallyview_content", badge, "popbigwindow");
					break;
				}
			}
			break;
		}
		case MarchSubType.RALLY_ATTACK_SLAVE:
		{
			// Builds a throwaway Worker whose only field set is the rally job id, so the speed-up
			// targets the shared rally job rather than this slave march.
			Worker w = new Worker();
			w.id = bar.worker.marchWorker.rally_job_id;
			GetAndUseItemData data = new GetAndUseItemData(ItemProxy.Instance.getMarchSpeedUpItem(), w, string.Empty, null, null, null, true, null);
			QuickWindow.instance.Show("getanduse_item_content", data);
			break;
		}
		}
	}

	/// <summary>
	/// Ignores workers without march data. If the map already draws a line for this march, the line
	/// is selected. Otherwise the map is searched at the march's end coordinates in the current
	/// kingdom.
	/// </summary>
	private void OnWorkerBarClickHandler(Worker obj)
	{
		if (obj != null && obj.marchWorker != null)
		{
			int x = obj.marchWorker.end_x;
			int y = obj.marchWorker.end_y;
			if (MapProxy.Instance.HasMarchLine(obj))
			{
				this.SendNotification(new ClickMarchLineNotication(obj));
			}
			else
			{
				this.SendNotification(new SearchMapNotification(x, y, GKGameVO.kid, true, false, null));
			}
		}
	}

	/// <summary>
	/// City and map switch scenes through SceneProxy. World is a toggle: if the world list is
	/// active in the hierarchy the exit notification is sent, otherwise the enter one.
	/// ShowWorldList and HideWorldList handle those two notifications.
	/// </summary>
	private void SwitchSceneHandler(SceneState state)
	{
		switch (state)
		{
		case SceneState.CITY:
		case SceneState.MAP:
			SceneProxy.Instance.ChangeScene(state, true);
			break;
		case SceneState.WORLD:
			if (MainGame.Instance.worldList.gameObject.activeInHierarchy)
			{
				this.SendNotification(new WorldNotication("exitworldnotification"));
			}
			else
			{
				this.SendNotification(new WorldNotication("enterworldNotification"));
			}
			break;
		}
	}

	/// <summary>
	/// Entering the mini map hides bookmarks and the world-list title and shows the tower and
	/// resource buttons. HideMiniMap reverses the bookmark and button state.
	/// </summary>
	private void ShowMiniMap(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.bottom.SetBookMark(false);
		this.Chrome.lblWorldListTitle.gameObject.SetActive(false);
		this.Chrome.btnTower.gameObject.SetActive(true);
		this.Chrome.btnRes.gameObject.SetActive(true);
	}

	private void HideMiniMap(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.bottom.SetBookMark(true);
		this.Chrome.lblWorldListTitle.gameObject.SetActive(false);
		this.Chrome.btnTower.gameObject.SetActive(false);
		this.Chrome.btnRes.gameObject.SetActive(false);
	}

	/// <summary>
	/// Entering the world list hides the mini map, the tower and resource buttons, the throne-war
	/// and dragon buttons, the worker bar and the fog arrow, and shows the list title.
	/// </summary>
	private void ShowWorldList(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.bottom.SetBookMark(false);
		this.Chrome.floating.miniMapView.gameObject.SetActive(false);
		this.Chrome.lblWorldListTitle.gameObject.SetActive(true);
		this.Chrome.btnTower.gameObject.SetActive(false);
		this.Chrome.btnRes.gameObject.SetActive(false);
		this.Chrome.rightLayout.SetThroneWarButtonVisible(false);
		this.Chrome.rightLayout.SetDragonTravalButtonVisible(false);
		this.Chrome.SetWorkerBar(false);
		this.Chrome.HideFogArrow();
	}

	/// <summary>
	/// Leaving the world list does not just re-show the throne-war and dragon buttons. It
	/// re-evaluates them from ThroneBattleProxy and DragonProxy, so each one comes back only when
	/// its condition holds.
	/// </summary>
	private void HideWorldList(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.bottom.SetBookMark(true);
		this.Chrome.floating.miniMapView.gameObject.SetActive(true);
		this.Chrome.lblWorldListTitle.gameObject.SetActive(false);
		this.Chrome.btnTower.gameObject.SetActive(false);
		this.Chrome.btnRes.gameObject.SetActive(false);
		this.UpdateThroneStateChange(null);
		this.UpdateDragonTraval(null);
		this.Chrome.SetWorkerBar(true);
		this.Chrome.ShowFogArrow();
	}

	/// <summary>
	/// Centres the map on the player's own city in the current kingdom.
	/// </summary>
	private void OnArrowClickHandler()
	{
		this.SendNotification(new SearchMapNotification(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord, GKGameVO.kid, true, false, null));
	}

	private void OnSearchMapHandler()
	{
		// Hands the HUD's current world coordinates, converted to a float Vector2, to the search
		// dialog as its data.
		GKFrameManager.Instance.Show("searchmapdialog", "search_map", new Vector2((float)this.Chrome.WorldX, (float)this.Chrome.WorldY), "popsmallwindow");
	}

	private void ShowTroopInfoHandler()
	{
		GKFrameManager.Instance.Show("city_troopinfoview_dialog", "city_troop_info_view", null, "popwindow");
	}

	private void ShowCityRssHandler()
	{
		GKFrameManager.Instance.Show("cityrssnavigationdialog", "cityrss_navigation", null, "popwindow");
	}

	private void ShowHospitalHandler()
	{
		GKFrameManager.Instance.Show("hospitallistview_dialog", "hospitallistview_content", null, "popbigwindow");
	}

	/// <summary>
	/// A null worker goes to the helper with 1. A worker whose Lefttime is at or below the
	/// free-finish threshold is finished for free. Any other worker jumps to its building slot. If
	/// getBuildingFreeTime returns 300, a Lefttime of 120 finishes for free and a Lefttime of 600
	/// jumps to the slot.
	/// </summary>
	private void OnFreeBuilderWorkerHandler(Worker obj)
	{
		if (obj == null)
		{
			HelperProxy.Instance.Goto(1);
		}
		else if (obj.Lefttime <= ItemProxy.Instance.getBuildingFreeTime())
		{
			CityProxy.Instance.PressFreeJob(obj);
		}
		else
		{
			this.SendNotification(new GotoSlotNotication(obj.buildingWorker.slot));
		}
	}

	/// <summary>
	/// A null worker expands the second building queue. A busy worker follows the same free-finish
	/// or jump-to-slot rule as the free builder. An idle worker sends the player to the helper with
	/// 1.
	/// </summary>
	private void OnPayBuilderWorkerHandler(Worker obj)
	{
		if (obj == null)
		{
			Utils.ExpandSecondBuilding();
		}
		else if (obj.isBusy)
		{
			if (obj.Lefttime <= ItemProxy.Instance.getBuildingFreeTime())
			{
				CityProxy.Instance.PressFreeJob(obj);
			}
			else
			{
				this.SendNotification(new GotoSlotNotication(obj.buildingWorker.slot));
			}
		}
		else
		{
			HelperProxy.Instance.Goto(1);
		}
	}

	/// <summary>
	/// Expects a WorkerNotication and passes its worker to the paid builder slot with true.
	/// </summary>
	private void OnActivePayBuilder(global::SELSAVIO.MVC.INotification noti)
	{
		WorkerNotication n = noti as WorkerNotication;
		this.Chrome.rightLayout.payBuildingWorker.ActivePayWorker(n.worker, true);
	}

	private void UpdateCaveMonsterInfo(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.sceneSwitch.CheckSmallGame();
	}

	private void ShowSettingsHandler()
	{
		GKFrameManager.Instance.Show("settings_dialog", "settings_content", null, "popbigwindow");
	}

	/// <summary>
	/// Maps notification names to the handlers here. Several names share one handler. The three
	/// message names all refresh the unread tip. Nine rally-related names go to updateRallyStatus,
	/// which branches on the notification's Name, so those keys must match exactly the names it
	/// compares.
	/// </summary>
	public override IDictionary<string, Action<global::SELSAVIO.MVC.INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<global::SELSAVIO.MVC.INotification>>
		{
			{
				"showCityNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.ShowCity)
			},
			{
				"showMapNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.ShowMap)
			},
			{
				"resource_change",
				new Action<global::SELSAVIO.MVC.INotification>(this.ChangeResource)
			},
			{
				"worker_doing",
				new Action<global::SELSAVIO.MVC.INotification>(this.DoingWork)
			},
			{
				"finishworker",
				new Action<global::SELSAVIO.MVC.INotification>(this.FinishWork)
			},
			{
				"cancelWorker",
				new Action<global::SELSAVIO.MVC.INotification>(this.CancelWork)
			},
			{
				"show_watch_tower_glow",
				new Action<global::SELSAVIO.MVC.INotification>(this.ShowWatchGlow)
			},
			{
				"hide_watch_tower_glow",
				new Action<global::SELSAVIO.MVC.INotification>(this.HideWatchGlow)
			},
			{
				"res_quick_get",
				new Action<global::SELSAVIO.MVC.INotification>(this.ShowResQuickGet)
			},
			{
				"SwitchSceneNotication",
				new Action<global::SELSAVIO.MVC.INotification>(this.SwitchScene)
			},
			{
				"player_status_change",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdatePlayerStatus)
			},
			{
				"init_player_status",
				new Action<global::SELSAVIO.MVC.INotification>(this.SetPlayerStatus)
			},
			{
				"player_item_change",
				new Action<global::SELSAVIO.MVC.INotification>(this.ChangePlayerItem)
			},
			{
				"player_item_new_point_change",
				new Action<global::SELSAVIO.MVC.INotification>(this.ChangePlayerItemPoint)
			},
			{
				"message_dowload",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateMessageTipIco)
			},
			{
				"message_read",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateMessageTipIco)
			},
			{
				"message_delete",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateMessageTipIco)
			},
			{
				// The level-up keys come from PlayerLevelupNotication constants, the same ones
				// levelupViewFinishCheck uses when it sends.
				PlayerLevelupNotication.PLAYER_LEVELUP,
				new Action<global::SELSAVIO.MVC.INotification>(this.PlayerLevelup)
			},
			{
				PlayerLevelupNotication.CHECK_NEXT_LEVELUP,
				new Action<global::SELSAVIO.MVC.INotification>(this.CheckNextLevelup)
			},
			{
				"update_window_depth_Notification",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateWindowDepth)
			},
			{
				"updateTaskListNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateTaskList)
			},
			{
				"updateAllianceTaskListNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateAllianceTaskList)
			},
			{
				"update_alliance_info",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateAllianceTaskList)
			},
			{
				"enterworldNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.ShowWorldList)
			},
			{
				"exitworldnotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.HideWorldList)
			},
			{
				"enter_mini_map",
				new Action<global::SELSAVIO.MVC.INotification>(this.ShowMiniMap)
			},
			{
				"exit_mini_map",
				new Action<global::SELSAVIO.MVC.INotification>(this.HideMiniMap)
			},
			{
				"rally_attackNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateRallyStatus)
			},
			{
				"rally_defendNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateRallyStatus)
			},
			{
				"rally_attack_startNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateRallyStatus)
			},
			{
				"rally_defend_startNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateRallyStatus)
			},
			{
				"rally_attack_cancelNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateRallyStatus)
			},
			{
				"rally_defend_cancelNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateRallyStatus)
			},
			{
				"fight_ice_failedNotification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateRallyStatus)
			},
			{
				"update_rally_march",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateRallyStatus)
			},
			{
				"update_rally_notification",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateRallyStatus)
			},
			{
				"alliance_change_notifaction",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateAllianceChange)
			},
			{
				"update_notice_tip",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateAllianceIco)
			},
			{
				"update_watch_tower",
				new Action<global::SELSAVIO.MVC.INotification>(this.updateWatchTowerNotification)
			},
			{
				"SHOW_HIDE_BOTTOM_CHAT",
				new Action<global::SELSAVIO.MVC.INotification>(this.OnShowBottomChat)
			},
			{
				"ADD_CHAT_MSG",
				new Action<global::SELSAVIO.MVC.INotification>(this.OnShowBottomChat)
			},
			{
				"vip_worker_update",
				new Action<global::SELSAVIO.MVC.INotification>(this.VipWorkerUpdate)
			},
			{
				"PLAY_SMALL_FTE_VIP_ANIMATION",
				new Action<global::SELSAVIO.MVC.INotification>(this.PlayVipAnimation)
			},
			{
				"UpdateBuildingNotication",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateBuilding)
			},
			{
				"PURCHASE_COMPLETE",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateIapList)
			},
			{
				"purchaseRandomUpdated",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateIapRandomList)
			},
			{
				"gold_not_enough",
				new Action<global::SELSAVIO.MVC.INotification>(this.GoldNotEnough)
			},
			{
				"finishFTE",
				new Action<global::SELSAVIO.MVC.INotification>(this.FinishFTE)
			},
			{
				"show_research_finish_toaster",
				new Action<global::SELSAVIO.MVC.INotification>(this.showResearchFinishedToaster)
			},
			{
				"show_hospital_finish_toaster",
				new Action<global::SELSAVIO.MVC.INotification>(this.showHospitalFinishedToaster)
			},
			{
				"throne_tower_change",
				new Action<global::SELSAVIO.MVC.INotification>(this.ThroneTowerChange)
			},
			{
				"update_view_point",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateViewPoint)
			},
			{
				"update_city_defense",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateCityDefense)
			},
			{
				"buff_item_change",
				new Action<global::SELSAVIO.MVC.INotification>(this.BuffChanged)
			},
			{
				"worker_pay",
				new Action<global::SELSAVIO.MVC.INotification>(this.OnActivePayBuilder)
			},
			{
				"update_cave_monster_info",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateCaveMonsterInfo)
			},
			{
				"throne_state_change",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateThroneStateChange)
			},
			{
				"collect_xp_effect",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateCollectXPEffect)
			},
			{
				"collect_power_effect",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateCollectPowerEffect)
			},
			{
				"update_city_peddler_flag",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateCityPeddlerFlag)
			},
			{
				"update_dragon_status",
				new Action<global::SELSAVIO.MVC.INotification>(this.UpdateDragonTraval)
			},
			{
				"CloseWindowNotication",
				new Action<global::SELSAVIO.MVC.INotification>(this.OnCloseWindow)
			}
		};
	}

	/// <summary>
	/// Refreshes the mini map only while it is visible. ThroneTowerChange does the same for tower
	/// changes.
	/// </summary>
	private void UpdateViewPoint(global::SELSAVIO.MVC.INotification noti)
	{
		if (this.Chrome.floating.miniMapView.gameObject.activeInHierarchy)
		{
			this.Chrome.floating.miniMapView.setData();
		}
	}

	/// <summary>
	/// The throne-war button is shown unless the current kingdom's throne is at peace or not open.
	/// GetThroneInfoByKid's result is read without a null check, so it must have an entry for
	/// GKGameVO.kid.
	/// </summary>
	private void UpdateThroneStateChange(global::SELSAVIO.MVC.INotification noti)
	{
		ThroneVO threneInfo = ThroneBattleProxy.Instance.GetThroneInfoByKid(GKGameVO.kid);
		if (threneInfo.IsPeace || threneInfo.IsNotOpen)
		{
			this.Chrome.rightLayout.SetThroneWarButtonVisible(false);
		}
		else
		{
			this.Chrome.rightLayout.SetThroneWarButtonVisible(true);
		}
	}

	/// <summary>
	/// The dragon button is visible exactly when DragonProxy reports a travelling dragon.
	/// </summary>
	private void UpdateDragonTraval(global::SELSAVIO.MVC.INotification noti)
	{
		DragonVO dragon = DragonProxy.Instance.getTravalDragon();
		if (dragon != null)
		{
			this.Chrome.rightLayout.SetDragonTravalButtonVisible(true);
		}
		else
		{
			this.Chrome.rightLayout.SetDragonTravalButtonVisible(false);
		}
	}

	/// <summary>
	/// When the dragon upgrade dialog closes, entries are taken off the front of the pending
	/// level-up queue until a player level-up is found. That one is shown and the loop stops.
	/// Non-player entries before it are dropped. With a queue of [other entry, Player 12, Player
	/// 13], the first two are removed, playerLevelup(12) runs, and [Player 13] stays queued.
	/// </summary>
	private void OnCloseWindow(global::SELSAVIO.MVC.INotification noti)
	{
		CloseWindowNotication n = (CloseWindowNotication)noti;
		if (n.ID == "dragon_upgrade_success_dialog")
		{
			while (PlayerProxy.Instance.levelups.Count > 0)
			{
				LevelupData data = PlayerProxy.Instance.levelups[0];
				PlayerProxy.Instance.levelups.RemoveAt(0);
				if (data.type == LevelupData.LEVELUP_TYPE.Player)
				{
					PlayerProxy.Instance.playerLevelup((int)data.obj);
					break;
				}
			}
		}
	}

	/// <summary>
	/// ResetToBeginning before Play restarts each tween from its first frame, even if it is
	/// mid-play from an earlier collect.
	/// </summary>
	private void UpdateCollectXPEffect(global::SELSAVIO.MVC.INotification noti)
	{
		foreach (TweenColor effect in this.Chrome.avatar.collectXPEffects)
		{
			effect.ResetToBeginning();
			effect.Play();
		}
	}

	private void UpdateCollectPowerEffect(global::SELSAVIO.MVC.INotification noti)
	{
		foreach (TweenColor effect in this.Chrome.resource.collectPowerEffects)
		{
			effect.ResetToBeginning();
			effect.Play();
		}
	}

	/// <summary>
	/// Passes the check straight to CityProxy, which decides the peddler flag itself.
	/// </summary>
	private void UpdateCityPeddlerFlag(global::SELSAVIO.MVC.INotification obj)
	{
		CityProxy.Instance.CheckPeddlerFlag();
	}

	private void ThroneTowerChange(global::SELSAVIO.MVC.INotification noti)
	{
		if (this.Chrome.floating.miniMapView.gameObject.activeInHierarchy)
		{
			this.Chrome.floating.miniMapView.setData();
		}
	}

	/// <summary>
	/// Runs when the first-time experience ends and reveals HUD parts kept hidden during it. The
	/// chest button appears only in the city. The throne state is fetched from the server, and the
	/// resulting throne_state_change notification comes back here to UpdateThroneStateChange. Push
	/// notifications are set up last.
	/// </summary>
	private void FinishFTE(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.rightLayout.SetChestButtonVisible(MainGame.state == SceneState.CITY);
		this.Chrome.rightLayout.SetIapButtonVisible(true);
		this.Chrome.left.SetQuestVisible(true);
		this.Chrome.rightLayout.SetIapRandomButtonVisible(true);
		this.Chrome.sceneSwitch.CheckSmallGame();
		// A null argument makes updateTaskList pass true to setQuest, if the quest panel is
		// active.
		this.updateTaskList(null);
		this.Chrome.rightLayout.timeRefreshIapList();
		this.Chrome.rightLayout.timeRefreshIapRandomList();
		ThroneBattleProxy.Instance.GetThroneInfo(delegate
		{
			this.SendNotification(new DefaultNotication("throne_state_change"));
		});
		PushNotificationProxy.Instance.initPushNotification();
	}

	private void showResearchFinishedToaster(global::SELSAVIO.MVC.INotification obj)
	{
		// The explicit casts here throw InvalidCastException if the notification is not a
		// ShowToasterNotification.
		ShowToasterNotification notation = (ShowToasterNotification)obj;
		this.Chrome.showResearchFinishedToaster(notation.id);
	}

	private void showHospitalFinishedToaster(global::SELSAVIO.MVC.INotification obj)
	{
		ShowToasterNotification notation = (ShowToasterNotification)obj;
		this.Chrome.showHospitalFinishedToaster(notation.id);
	}

	/// <summary>
	/// Skipped before a city object exists. Wall smoke shows while current defence is below total
	/// capacity and hides at or above it.
	/// </summary>
	private void UpdateCityDefense(global::SELSAVIO.MVC.INotification obj)
	{
		if (MainGame.Instance.city != null)
		{
			float capacity = CityProxy.Instance.getTotalCityDefenseCapacity();
			MainGame.Instance.city.wallsSmokeEffect.SetActive(CityProxy.Instance.City.defence < capacity);
		}
	}

	/// <summary>
	/// Refreshes the buff visuals and passes the notification, cast to BuffNotication, on to
	/// schedule a bonus timer push.
	/// </summary>
	private void BuffChanged(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.leftLayout.UpdateBuffButtonEffect();
		this.Chrome.avatar.showBuffEffect();
		PushNotificationProxy.Instance.AddBonusTimerNotification((BuffNotication)obj);
	}

	/// <summary>
	/// The resource panel is refreshed on every call, including a null notification. Only castle
	/// updates go further.
	/// </summary>
	private void UpdateBuilding(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.resource.UpdateRes();
		if (obj != null)
		{
			UpdateBuildingNotication n = (UpdateBuildingNotication)obj;
			// With status 1, the castle checks whether it has just reached the
			// helper's opening level, and only then plays the helper highlight.
			if (n.BuildingVO != null && n.BuildingVO.type_id == (int)BuildingConstants.CASTLE)
			{
				// Any castle update, whatever its status, shows the quick-get panel.
				this.Chrome.floating.resQuickGet.show();
				if (n.BuildingVO.status == 1)
				{
					if (CityProxy.Instance.City.getCastleBuilding().level == HelperProxy.GetOpenLevel())
					{
						this.Chrome.sceneSwitch.ShowHideHelperEffect(true);
					}
					this.Chrome.sceneSwitch.CheckHelper();
				}
			}
		}
	}

	/// <summary>
	/// The badge shows the exact unread count up to 99, and Utils.OverString beyond that. It is
	/// hidden at zero. A count of 5 shows "5" and 150 shows OverString. GetComponentInChildren with
	/// true also searches inactive children, so the label is found while the badge is hidden.
	/// </summary>
	private void UpdateMessageTipIco(global::SELSAVIO.MVC.INotification obj)
	{
		int tipCount = MessageProxy.Instance.GetAllUnReadMessageCount();
		if (tipCount > 99)
		{
			this.Chrome.left.tipIco.gameObject.GetComponentInChildren<UILabel>(true).text = Utils.OverString();
		}
		else
		{
			this.Chrome.left.tipIco.gameObject.GetComponentInChildren<UILabel>(true).text = tipCount.ToString();
		}
		this.Chrome.left.tipIco.gameObject.SetActive(tipCount > 0);
	}

	/// <summary>
	/// ShowCity and ShowMap both funnel into SwitchChromeView with the matching scene state.
	/// </summary>
	private void ShowCity(global::SELSAVIO.MVC.INotification obj)
	{
		this.SwitchChromeView(SceneState.CITY);
	}

	private void ShowMap(global::SELSAVIO.MVC.INotification obj)
	{
		this.SwitchChromeView(SceneState.MAP);
	}

	/// <summary>
	/// Refreshes the top-right counters and the quick-get panel's owned amounts, then re-checks
	/// skill status, which may depend on resources.
	/// </summary>
	private void ChangeResource(global::SELSAVIO.MVC.INotification obj)
	{
		this.UpdateTopRight();
		this.Chrome.floating.resQuickGet.updateOwn();
		this.Chrome.avatar.SetSkillStatus();
	}

	/// <summary>
	/// The alliance badge follows whether any tip exists. The help number counts only HELP tips for
	/// the player's current alliance.
	/// </summary>
	private void UpdateAllianceIco(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.allianceTipIco.gameObject.SetActive(AllianceTipProxy.Instance.HaveTips);
		int haveTipCount = AllianceTipProxy.Instance.GetTipCountByType(PlayerProxy.Instance.allianceID, AllianceTipConstants.HELP);
		this.Chrome.SetAllianceHelpNumber(haveTipCount);
	}

	/// <summary>
	/// The march list is replaced wholesale from all march workers. Building workers are updated
	/// one by one, and only busy ones are included.
	/// </summary>
	private void DoingWork(global::SELSAVIO.MVC.INotification obj)
	{
		List<Worker> marchs = this.GetDisplayWorkers();
		this.Chrome.UpdateMarch(marchs);
		List<Worker> buildings = this.GetBuildingWorkers();
		if (buildings != null)
		{
			for (int i = 0; i < buildings.Count; i++)
			{
				this.Chrome.UpdateBuildingWorker(buildings[i]);
			}
		}
	}

	/// <summary>
	/// A finished march refreshes the march list and then removes the finished march by uid. A
	/// finished building worker is removed from the free-job tracking.
	/// </summary>
	private void FinishWork(global::SELSAVIO.MVC.INotification obj)
	{
		WorkerNotication n = obj as WorkerNotication;
		Worker worker = n.worker;
		if (worker.type == WorkerType.MARCH)
		{
			List<Worker> marchs = this.GetDisplayWorkers();
			this.Chrome.UpdateMarch(marchs);
			this.Chrome.RemoveMarch(worker.uid);
		}
		if (worker.type == WorkerType.BUILDING)
		{
			CityProxy.Instance.RemoveFreeJob(worker);
		}
	}

	private void CancelWork(global::SELSAVIO.MVC.INotification obj)
	{
	}

	/// <summary>
	/// Plays the watch tower glow with the city state from the CityStateNotification.
	/// </summary>
	private void ShowWatchGlow(global::SELSAVIO.MVC.INotification obj)
	{
		CityStateNotification n = obj as CityStateNotification;
		this.Chrome.floating.watchTower.Play(n.cityState);
	}

	private void HideWatchGlow(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.floating.watchTower.Stop();
	}

	private void ShowResQuickGet(global::SELSAVIO.MVC.INotification obj)
	{
		ResQuickGetNotication n = obj as ResQuickGetNotication;
		ItemTypeConstants type = n.itemType;
		this.Chrome.floating.resQuickGet.show(type);
	}

	/// <summary>
	/// Sends switchView before the scene-specific command. A city state follows with cityCommand. A
	/// map state follows with mapCommand, -1 coordinates and the notification's fromUI flag. Any
	/// other state sends only switchView.
	/// </summary>
	private void SwitchScene(global::SELSAVIO.MVC.INotification obj)
	{
		SceneState state = (obj as SwitchSceneNotication).currentState;
		this.SendNotification(new DefaultNotication("switchView"));
		if (state == SceneState.CITY)
		{
			this.SendNotification(new DefaultNotication("cityCommand"));
		}
		else if (state == SceneState.MAP)
		{
			this.SendNotification(new SearchMapNotification("mapCommand", -1, -1, true, (obj as SwitchSceneNotication).fromUI, null, -1));
		}
	}

	/// <summary>
	/// The optional parameter lets InitChrome's path call it with no notification. A positive power
	/// gain also triggers a Google achievements check.
	/// </summary>
	private void SetPlayerStatus(global::SELSAVIO.MVC.INotification obj = null)
	{
		this.avatar.SetAvatar(Player.Avatar);
		this.avatar.SetExp(this.Player.CurrentExp, this.Player.TotalExp);
		this.avatar.SetLevel(this.Player.Level);
		this.avatar.SetStamina(this.Player.CurrentStamina, this.Player.TotalStamina);
		this.avatar.SetAction(this.Player.CurrentAction, this.Player.TotalAction);
		this.avatar.SetVIP(this.Player.GetVip());
		this.Chrome.resource.SetPower(this.Player.GetPower(), this.Player.diffPower);
		if (this.Player.diffPower > 0L)
		{
			GKGoogle.CheckGoogleAchievements();
		}
	}

	/// <summary>
	/// Applies the full status first so the fly-out starts from the new values, then animates the
	/// experience and power deltas.
	/// </summary>
	private void UpdatePlayerStatus(global::SELSAVIO.MVC.INotification obj = null)
	{
		this.SetPlayerStatus(obj);
		this.Chrome.expPowerFly.expPowerFly(this.Player.diffExp, this.Player.diffPower);
		this.Chrome.avatar.SetSkillStatus();
	}

	/// <summary>
	/// Stores the new state in MainGame.state first, because later code such as FinishFTE reads it.
	/// City and map each set a full button layout. Any state runs the level-up check at the current
	/// level and sends switchView, including states that match neither branch.
	/// </summary>
	private void SwitchChromeView(SceneState state)
	{
		MainGame.state = state;
		if (MainGame.state == SceneState.CITY)
		{
			// SetChromeButton activates the left and right panels. The later SetActive(false) on
			// left leaves the left panel hidden in the city.
			this.SetChromeButton(true);
			this.Chrome.bottom.arrowGroup.SetActive(false);
			this.Chrome.bottom.SetBookMark(false);
			this.Chrome.btnSettings.gameObject.SetActive(true);
			this.Chrome.btnTask.gameObject.SetActive(true);
			this.Chrome.rightLayout.SetChestButtonVisible(true);
			this.Chrome.rightLayout.SetIapRandomButtonVisible(true);
			this.Chrome.rightLayout.SetEventButtonVisible(true);
			this.Chrome.rightLayout.SetTopUpButtonVisible(true);
			this.Chrome.rightLayout.SetDragonTravalButtonVisible(false);
			this.Chrome.rightLayout.SetDailyIapButtonVisible(true);
			this.UpdateThroneStateChange(null);
			this.Chrome.sceneSwitch.btnGpsList.gameObject.SetActive(false);
			this.Chrome.sceneSwitch.btnWorldList.gameObject.SetActive(false);
			this.Chrome.sceneSwitch.btnCity.gameObject.SetActive(true);
			this.Chrome.sceneSwitch.btnMap.gameObject.SetActive(false);
			this.Chrome.sceneSwitch.CheckHelper();
			this.Chrome.sceneSwitch.CheckSmallGame();
			this.Chrome.sceneSwitch.ShowHelper();
			this.Chrome.SetWorkerBar(false);
			this.Chrome.left.gameObject.SetActive(false);
			// The quest panel is re-shown in the city only after the first-time experience is
			// complete.
			if (PlayerProxy.Instance.FTEComplete)
			{
				this.Chrome.left.SetQuestVisible(true);
			}
			this.Chrome.rightLayout.freeBuildingWorker.gameObject.SetActive(true);
			this.Chrome.rightLayout.payBuildingWorker.gameObject.SetActive(true);
			this.Chrome.topMask.gameObject.SetActive(false);
			this.Chrome.leftLayout.setQuest(false);
			this.Chrome.floating.miniMapView.gameObject.SetActive(false);
			MessageProxy.Instance.NotifyRallyInfo();
			this.Chrome.sceneSwitch.tip.gameObject.SetActive(false);
			this.Chrome.HideFogArrowList();
			this.Chrome.HideFogArrow();
			this.ChangePlayerItemPoint(null);
			// Leaving for the city stops the map from following a march line.
			MainGame.Instance.map.hexLayer.StopFollowMarchLine();
		}
		else if (MainGame.state == SceneState.MAP)
		{
			this.SetChromeButton(false);
			this.Chrome.bottom.arrowGroup.SetActive(false);
			this.Chrome.bottom.SetBookMark(true);
			this.Chrome.btnTask.gameObject.SetActive(false);
			this.Chrome.btnSettings.gameObject.SetActive(false);
			this.Chrome.rightLayout.SetChestButtonVisible(false);
			this.Chrome.rightLayout.SetIapRandomButtonVisible(false);
			this.Chrome.rightLayout.SetTopUpButtonVisible(true);
			this.Chrome.rightLayout.SetDragonTravalButtonVisible(true);
			this.Chrome.rightLayout.SetDailyIapButtonVisible(false);
			this.Chrome.rightLayout.SetEventButtonVisible(false);
			this.Chrome.rightLayout.SetThroneWarButtonVisible(false);
			this.Chrome.rightLayout.SetKVKBbuttonVisible(false);
			// The map shows the GPS, world-list and city-return controls and hides the helper and
			// small-game buttons. It also shows the worker bar, top mask, mini map and fog arrow.
			this.Chrome.sceneSwitch.btnGpsList.gameObject.SetActive(true);
			this.Chrome.sceneSwitch.btnWorldList.gameObject.SetActive(true);
			this.Chrome.sceneSwitch.btnCity.gameObject.SetActive(false);
			this.Chrome.sceneSwitch.btnMap.gameObject.SetActive(true);
			this.Chrome.sceneSwitch.btnHelper.gameObject.SetActive(false);
			this.Chrome.sceneSwitch.btnSmallGame.gameObject.SetActive(false);
			this.Chrome.sceneSwitch.HideHelper();
			this.Chrome.SetWorkerBar(true);
			this.Chrome.left.gameObject.SetActive(true);
			this.Chrome.left.SetQuestVisible(false);
			this.Chrome.rightLayout.freeBuildingWorker.gameObject.SetActive(false);
			this.Chrome.rightLayout.payBuildingWorker.gameObject.SetActive(false);
			this.Chrome.topMask.gameObject.SetActive(true);
			this.Chrome.floating.miniMapView.gameObject.SetActive(true);
			this.Chrome.sceneSwitch.CheckTipState();
			this.Chrome.ShowFogArrow();
		}
		// Re-runs the level-up check at the current level on every view switch.
		PlayerProxy.Instance.playerLevelup(PlayerProxy.Instance.Level);
		this.SendNotification(new DefaultNotication("switchView"));
	}

	/// <summary>
	/// Each counter gets the current amount and its change since the last update, which the view
	/// can animate. Gold goes through the gold property, not Chrome.resource.
	/// </summary>
	private void UpdateTopRight()
	{
		PlayerProxy player = PlayerProxy.Instance;
		this.Chrome.resource.SetFood(player.GetFood(), player.diffFood);
		this.Chrome.resource.SetStone(player.GetStone(), player.diffStone);
		this.Chrome.resource.SetOre(player.GetOre(), player.diffOre);
		this.Chrome.resource.SetWood(player.GetWood(), player.diffWood);
		this.Chrome.resource.SetSliver(player.GetSilver(), player.diffSilver);
		this.gold.SetGold(this.Player.GetGold(), player.diffGold);
		this.Chrome.resource.UpdateRes();
	}

	/// <summary>
	/// Starts the HUD in the city layout, with world-list and GPS buttons hidden. The quick-get and
	/// player level-up panels stay hidden until something shows them. The alliance help number
	/// starts at 0 until UpdateAllianceIco sets it, and the message badge is filled from current
	/// counts.
	/// </summary>
	private void InitChrome()
	{
		this.UpdateTopLeft();
		this.UpdateTopRight();
		this.Chrome.btnSettings.gameObject.SetActive(true);
		this.Chrome.btnTask.gameObject.SetActive(true);
		this.Chrome.rightLayout.SetChestButtonVisible(true);
		this.Chrome.rightLayout.SetIapButtonVisible(true);
		this.Chrome.rightLayout.SetTopUpButtonVisible(true);
		this.Chrome.rightLayout.SetDailyIapButtonVisible(true);
		this.Chrome.rightLayout.SetIapRandomButtonVisible(true);
		this.Chrome.rightLayout.SetEventButtonVisible(true);
		this.Chrome.rightLayout.SetDragonTravalButtonVisible(false);
		this.Chrome.bottom.arrowGroup.SetActive(false);
		this.Chrome.bottom.SetBookMark(false);
		this.Chrome.sceneSwitch.btnGpsList.gameObject.SetActive(false);
		this.Chrome.sceneSwitch.btnWorldList.gameObject.SetActive(false);
		this.Chrome.floating.resQuickGet.gameObject.SetActive(false);
		this.Chrome.floating.playerLevelup.gameObject.SetActive(false);
		GKPrefs.SetIsWatchTowerGlow(true);
		CityProxy.Instance.UpdateCityState();
		this.Chrome.SetAllianceHelpNumber(0);
		this.UpdateMessageTipIco(null);
	}

	private void UpdateTopLeft()
	{
		this.SetPlayerStatus(null);
	}

	/// <summary>
	/// Every march worker is returned, whatever its status.
	/// </summary>
	private List<Worker> GetDisplayWorkers()
	{
		return CityProxy.Instance.GetWorkers(WorkerType.MARCH);
	}

	/// <summary>
	/// Only building workers in BUSY status are returned, so idle builders are never passed to
	/// UpdateBuildingWorker.
	/// </summary>
	private List<Worker> GetBuildingWorkers()
	{
		List<Worker> worklist = CityProxy.Instance.GetWorkers(WorkerType.BUILDING);
		return worklist.FindAll((Worker w) => w.status == WorkerStatus.BUSY);
	}

	private void SetChromeButton(bool show)
	{
		this.Chrome.left.gameObject.SetActive(true);
		this.Chrome.right.gameObject.SetActive(true);
	}

	/// <summary>
	/// The changed item reaches the quick-get panel only while that panel is active. The item badge
	/// is refreshed either way.
	/// </summary>
	public void ChangePlayerItem(global::SELSAVIO.MVC.INotification obj)
	{
		if (this.Chrome.floating.resQuickGet.gameObject.activeSelf)
		{
			ItemNotication n = (ItemNotication)obj;
			this.Chrome.floating.resQuickGet.setChangedItem(n.item);
		}
		this.Chrome.leftLayout.updateItemPoint();
	}

	public void ChangePlayerItemPoint(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.leftLayout.updateItemPoint();
	}

	/// <summary>
	/// The level-up view appears one second after the notification. The coroutine runs on Chrome's
	/// MonoBehaviour, so in Unity it stops if that GameObject is deactivated or destroyed.
	/// </summary>
	public void PlayerLevelup(global::SELSAVIO.MVC.INotification obj)
	{
		PlayerLevelupNotication n = (PlayerLevelupNotication)obj;
		int to = n.to;
		this.Chrome.StartCoroutine(this.DelayPlayerLevelup(to));
	}

	/// <summary>
	/// Levels reported by the level-up view's finish event come back here and, after one second,
	/// are fed into playerLevelup again. This chains one level-up display after another.
	/// </summary>
	public void CheckNextLevelup(global::SELSAVIO.MVC.INotification obj)
	{
		PlayerLevelupNotication n = (PlayerLevelupNotication)obj;
		int to = n.to;
		this.Chrome.StartCoroutine(this.DelayCheckNextLevelup(to));
	}

	private IEnumerator DelayPlayerLevelup(int to)
	{
		yield return new WaitForSeconds(1f);
		this.Chrome.floating.playerLevelup.show(to);
		yield break;
	}

	private IEnumerator DelayCheckNextLevelup(int to)
	{
		yield return new WaitForSeconds(1f);
		PlayerProxy.Instance.playerLevelup(to);
		yield break;
	}

	private void UpdateWindowDepth(global::SELSAVIO.MVC.INotification obj)
	{
		this.Chrome.updateWindowDepth();
	}

	/// <summary>
	/// Turns the view's event into a broadcast notification. This mediator also lists that name, so
	/// UpdateWindowDepth runs through the round trip along with any other listener.
	/// </summary>
	private void UpdateWindowDepthHandler()
	{
		this.SendNotification(new DefaultNotication("update_window_depth_Notification"));
	}

	private void ClickIapHandler()
	{
		Utils.ShowPaymentView(IAPViewTypeConstants.GIFT, 0);
	}

	/// <summary>
	/// Moves the map to MapVO.MIDDLE, with -1 and true as the remaining arguments.
	/// </summary>
	private void ClickThroneWarHandler()
	{
		MapProxy.Instance.GoToMap(MapVO.MIDDLE.x, MapVO.MIDDLE.y, -1, true, null);
	}

	private void ClickChestHandler()
	{
		GKFrameManager.Instance.Show("activity_login_dialog", "activity_login_content", null, "popbigwindow");
	}

	private void ClickIapRandomHandler()
	{
		GKFrameManager.Instance.Show("iapRandomDialog", "iaprandomview", null, "popbigwindow");
	}

	/// <summary>
	/// Opens nothing until EvaGiftProxy holds a gift.
	/// </summary>
	private void ClickEvaGiftHandler()
	{
		if (EvaGiftProxy.Instance.giftVO == null)
		{
			return;
		}
		GKFrameManager.Instance.Show("evagift_dialog", "evagift_content", null, "transformwindow");
	}

	private void ClickActivityEventHandler()
	{
		GKFrameManager.Instance.Show("activity_dialog", "activity_content", null, "popbigwindow");
	}

	private void ClickDragonTraval()
	{
		DragonProxy.Instance.OpenDragonDialog(DragonProxy.Instance.getDefaultDragon());
	}

	/// <summary>
	/// Refreshes the activity list first and then reads topupActivity from ActivityProxy. If it is
	/// null, nothing opens. Otherwise its details are fetched, and the activity is stored in
	/// data.info before the dialog opens.
	/// </summary>
	private void ClickTopUpHandler()
	{
		NetProxy.Instance.OnGetActivityList(null, delegate(List<ActivityVO> result)
		{
			ActivityVO activity = ActivityProxy.Instance.topupActivity;
			if (activity != null)
			{
				NetProxy.Instance.OnGetActivityInfoInstant(activity.id, delegate(Activity_PaymentDataVO data)
				{
					data.info = activity;
					GKFrameManager.Instance.Show("activity_topup_dialog", "activity_topup_content", data, "popbigwindow");
				});
			}
		});
	}

	private void ClickDailyIapHandler()
	{
		GKFrameManager.Instance.Show("daily_iap_dialog", "daily_iap_view", null, "popbigwindow");
	}

	private void ClickKVKHandler()
	{
		NetProxy.Instance.OnGetActivityList(null, delegate(List<ActivityVO> activitylist)
		{
			// The KVK activity is the one of the KINGDOM event type. If none exists, nothing opens.
			ActivityVO activity = activitylist.Find((ActivityVO f) => f.event_type == (int)ACTIVITY_TYPE.KINGDOM);
			if (activity != null)
			{
				// The listed activity is attached to the fetched data, so the dialog gets both the
				// summary and the details.
				NetProxy.Instance.OnGetActivityInfoInstant(activity.id, delegate(Activity_PaymentDataVO data)
				{
					data.info = activity;
					GKFrameManager.Instance.Show("activity_kvk_dialog", "activity_payment_content", data, "popbigwindow");
				});
			}
		});
	}

	/// <summary>
	/// When the level-up view finishes, it asks for the next level-up check at the player's current
	/// level, which reaches CheckNextLevelup.
	/// </summary>
	private void levelupViewFinishCheck()
	{
		this.SendNotification(new PlayerLevelupNotication(PlayerLevelupNotication.CHECK_NEXT_LEVELUP, PlayerProxy.Instance.Level));
	}

	/// <summary>
	/// Forwards the view's depth request as a notification. This mediator does not list that name
	/// itself.
	/// </summary>
	private void UpdateChromeDepth()
	{
		this.SendNotification(new DefaultNotication("update_chrome_depth_Notification"));
	}

	private void OnHelpAllianceHandler()
	{
		GKFrameManager.Instance.Show("alliance_help_list", "alliance_help_content", null, "popbigwindow");
	}

	/// <summary>
	/// Both the show-hide and the add-message notifications only ever display the bottom chat,
	/// passing true.
	/// </summary>
	private void OnShowBottomChat(global::SELSAVIO.MVC.INotification noti)
	{
		this.Chrome.bottom.bottemChatView.Display(true);
	}

	private void VipWorkerUpdate(global::SELSAVIO.MVC.INotification noti)
	{
		this.Chrome.avatar.updateVIPActive();
		this.updateAllianceTaskList(null);
		this.Chrome.UpdateWorkerBarTable();
	}

	private void PlayVipAnimation(global::SELSAVIO.MVC.INotification noti)
	{
		this.Chrome.avatar.bomb_animation.SetActive(true);
	}

	/// <summary>
	/// Only the five listed iap types show the reward dialog. After that, type 8 sends
	/// purchase_daily_updated, type 99 refreshes the random list, and types 1, 2 and 11 refresh the
	/// normal list. A null iapGDS or any other type does nothing.
	/// </summary>
	private void UpdateIapList(global::SELSAVIO.MVC.INotification noti)
	{
		IAPCompletedNotication n = (IAPCompletedNotication)noti;
		IapGDS iap = n.iapGDS;
		if (iap != null && (iap.iap_type == 1 || iap.iap_type == 2 || iap.iap_type == 8 || iap.iap_type == 99 || iap.iap_type == 11))
		{
			IapVO iapVO = new IapVO(iap.iap_id, 0, 0, iap, -1, null);
			iapVO.isShowComplete = true;
			GKFrameManager.Instance.Show("iaprewardview_dialog", "iaprewardview_content", iapVO, "bigtransformwindow");
			if (iap.iap_type == 8)
			{
				this.SendNotification(new DefaultNotication("purchase_daily_updated"));
			}
			else if (iap.iap_type == 99)
			{
				this.Chrome.rightLayout.timeRefreshIapRandomList();
			}
			else
			{
				this.Chrome.rightLayout.timeRefreshIapList();
			}
		}
	}

	private void UpdateIapRandomList(global::SELSAVIO.MVC.INotification noti)
	{
		this.Chrome.rightLayout.timeRefreshIapRandomList();
	}

	private void GoldNotEnough(global::SELSAVIO.MVC.INotification obj)
	{
		if (this.Chrome.floating.resQuickGet.gameObject.activeSelf)
		{
			this.Chrome.floating.resQuickGet.closeImmediately();
		}
	}

	/// <summary>
	/// Runs in three stages. First, every name except the ice failure refreshes the alliance war
	/// panel, directly for update_rally_notification and after refetching the rally list for the
	/// rest. Second, a toaster, scene change or alert is chosen by name. Third, a non-null
	/// resString is cleared from pending notifies.
	/// </summary>
	private void updateRallyStatus(global::SELSAVIO.MVC.INotification noti)
	{
		RallyStatusNotication n = (RallyStatusNotication)noti;
		if (n.Name != "fight_ice_failedNotification")
		{
			if (n.Name == "update_rally_notification")
			{
				this.Chrome.leftLayout.UpdateAllianceWar();
			}
			else
			{
				NetProxy.Instance.OnGetHallofwarRallyList(delegate
				{
					this.Chrome.leftLayout.UpdateAllianceWar();
				});
			}
		}
		if (n.Name == "rally_attack_startNotification")
		{
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.war.rally.begun", null), "common_tanhao", 0f);
		}
		else if (n.Name == "rally_defend_startNotification")
		{
			if (n.text != null)
			{
				// Builds the defender name from text[1] in parentheses followed by text[2], so
				// text needs at least three entries. With "AB" and "Bob" the result is "(AB)Bob".
				// An empty text[1] gives just "Bob".
				string seniorNickName = ((!string.IsNullOrEmpty(n.text[1])) ? ("(" + n.text[1] + ")") : string.Empty) + n.text[2];
				ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.war.defence.begun", null), seniorNickName), "common_tanhao", 0f);
			}
		}
		else if (n.Name != "rally_attack_cancelNotification" && n.Name != "rally_defend_cancelNotification")
		{
			// Cancel names show nothing. Any other name with text joins every entry followed by
			// "-": ["a", "b"] gives "a-b-". Without text, update_rally_march switches to the map
			// and the ice failure shows a notice alert.
			if (n.text != null)
			{
				string returnText = string.Empty;
				foreach (string returnType in n.text)
				{
					returnText = returnText + returnType + "-";
				}
				ToasterProxy.Instance.ShowToaster(returnText, "common_tanhao", 0f);
			}
			else if (n.Name == "update_rally_march")
			{
				SceneProxy.Instance.ChangeScene(SceneState.MAP, false);
			}
			else if (n.Name == "fight_ice_failedNotification")
			{
				GKAlert.Show(I18n.T("alert.server.fight.failure.ice", null), I18n.T("common.confirm", null), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
				NetProxy.Instance.ClearNotify(n.resString);
			}
		}
		if (n.resString != null)
		{
			NetProxy.Instance.ClearNotify(n.resString);
		}
	}

	/// <summary>
	/// An alliance change reloads the rally list before refreshing the war panel, and also
	/// refreshes alliance research.
	/// </summary>
	private void UpdateAllianceChange(global::SELSAVIO.MVC.INotification noti)
	{
		NetProxy.Instance.OnGetHallofwarRallyList(delegate
		{
			this.Chrome.leftLayout.UpdateAllianceWar();
		});
		AllianceResearchProxy.Instance.refreshAllianceResearch();
	}

	/// <summary>
	/// A toaster naming the attacker appears only for the "start" phase with attack_type 9. Other
	/// phases and types pass silently.
	/// </summary>
	private void updateWatchTowerNotification(global::SELSAVIO.MVC.INotification noti)
	{
		WatchTowerNotification n = (WatchTowerNotification)noti;
		if (n.watchtower_notify_attack != null && n.watchtower_notify_attack.attack_phase == "start" && n.watchtower_notify_attack.attack_type == 9L)
		{
			ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.war.rally.march.join", null), n.watchtower_notify_attack.attacker_name), "common_tanhao", 0f);
		}
	}

	/// <summary>
	/// Shortcut to the PlayerProxy singleton, used by the status and resource updates.
	/// </summary>
	public PlayerProxy Player
	{
		get
		{
			return PlayerProxy.Instance;
		}
	}

	/// <summary>
	/// Like avatar and Chrome, this re-casts ViewComponent on every access rather than caching it.
	/// </summary>
	public GKGold gold
	{
		get
		{
			return (this.ViewComponent as Chrome).gold;
		}
	}

	public GKAvatar avatar
	{
		get
		{
			return (this.ViewComponent as Chrome).avatar;
		}
	}

	public Chrome Chrome
	{
		get
		{
			return this.ViewComponent as Chrome;
		}
	}
}
