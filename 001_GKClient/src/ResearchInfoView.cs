/*
 * Renders the detail panel for one research node: its description, the current and next effect
 * with progress bars, the XP and power the next level adds, its cost, and then either a
 * requirement line, a max-level notice, or research and instant-research buttons with time and
 * gold. Awake clones the cost widget and wires the shadow callbacks once. initData rebuilds the
 * panel on each call and stores nextResearchVO and instantResearchGold, which the click handlers
 * then send in study requests. When the busy research worker is on this node, a worker bar
 * replaces the requirement and button areas.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.APP_VERSION;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

[ContentID("researchinfoview_content")]
[RegisterAttribute(typeof(ResearchInfoViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class ResearchInfoView : GKContent
{
	public ResearchNode mainResearch;
	public UILabel researchDescLabel;

	public UILabel thisRankLabel;
	public UILabel nextRankLabel;
	public UIProgressBar thisRankProgress;
	public UIProgressBar nextRankProgress;

	public UILabel nextExpLabel;
	public UILabel nextExpNumberLabel;

	public UILabel nextPowerLabel;
	public UILabel nextPowerNumberLabel;

	public UILabel requirementLabel;

	public UILabel researchLabel;
	public UISprite timeContainer;
	public UILabel researchTimeLabel;
	public UISprite icoTime;

	public UILabel instantResearchLabel;
	public UISprite goldContainer;
	public UILabel instantResearchGoldLabel;
	public UISprite icoGold;

	public GameObject buttonsGO;
	public GameObject requirementGO;
	public GameObject nextsGO;
	public GameObject next_rank;

	/// <summary>
	/// Set in the inspector as a template; Awake replaces it with a clone under content, and later
	/// code moves and fills that clone.
	/// </summary>
	public BuildCost cost;

	public UISprite icoLock;
	public UISprite icoMax;

	/// <summary>
	/// Created from workerBarPrefab the first time this node is found under research, then reused
	/// by later initData calls.
	/// </summary>
	private WorkerSpeedAndCancelBar workerBar;
	public GameObject workerGroup;
	public UILabel busyObject;
	public WorkerSpeedAndCancelBar workerBarPrefab;
	public GameObject detailButton;

	public UIScrollView scrollView;
	public GKListViewShadow shadow;
	public GameObject content;

	/// <summary>
	/// Gold price for instant research, computed in initData and sent unchanged by
	/// OnClickInstantResearch.
	/// </summary>
	public int instantResearchGold { get; set; }

	/// <summary>
	/// Level data the buttons act on: the level-0 data for an unresearched node, the next level
	/// otherwise, and null at max level or when the next level has no data.
	/// </summary>
	private GKClient.ResearchVO nextResearchVO;

	/// <summary>
	/// Busy research worker found by the last initData; the field keeps it between calls.
	/// </summary>
	private GKClient.Worker worker;

	/// <summary>
	/// Bottom extent of the content, handed to the shadow through GetBottomHeight.
	/// </summary>
	private float height;

	public void Awake()
	{
		nextExpLabel.text = I18n.T("common.xp") + ": ";
		nextPowerLabel.text = I18n.T("common.power") + ": ";
		busyObject.text = I18n.T("common.busy");
		thisRankProgress.gameObject.SetActive(true);
		nextRankProgress.gameObject.SetActive(true);
		// Awake runs once per instance, so only one clone is made; (10, -240) is just a start,
		// since initData repositions it.
		cost = Instantiate(cost);
		cost.transform.parent = content.transform;
		cost.transform.Reset();
		cost.transform.localPosition = new Vector3(10, -240);
		// The shadow gets delegates instead of values, so each call reads the content position and
		// height at that moment.
		shadow.GetTopItemY = GetTopItemY;
		shadow.GetBottomItemY = GetBottomItemY;
		shadow.GetBottomItemHeight = GetBottomHeight;
	}

	//shadow连接在content下，content上下移动时，shadow做相应的移动
	float GetTopItemY()
	{
		return content.transform.localPosition.y;
	}
	float GetBottomItemY()
	{
		return content.transform.localPosition.y;
	}

	float GetBottomHeight()
	{
		return height;
	}

	/// <summary>
	/// Rebuilds the whole panel for main, or returns with nothing changed when the research proxy
	/// has no instance. The mediator calls it on creation and again on notifications, so each step
	/// resets state an earlier call may have left.
	/// </summary>
	public void initData(ResearchNode main)
	{
		if (ResearchProxy.Instance == null)
		{
			return;
		}
		scrollView.ResetPosition();
		// Restored on every call because the narrow-space path below switches it to ResizeHeight;
		// free resizing lets the width follow the text before centering.
		requirementLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		requirementLabel.text = string.Empty;
		// The lock icon is the default; only the max-level branch swaps in the max icon.
		icoMax.gameObject.SetActive(false);
		icoLock.gameObject.SetActive(true);

		bool isMax = (main.Level >= main.maxLevel);

		int researchState = main.researchState;
		nextResearchVO = null;
		mainResearch.set(main.ID, main.Level, main.Type, false, false);
		researchDescLabel.text = ResearchProxy.Instance.getResearchDesc(main.ID);
		float posY = researchDescLabel.height;
		float curPosY = researchDescLabel.transform.localPosition.y;
		Vector3 pos = thisRankLabel.transform.localPosition;
		// Places the rank labels under the description: with the description at y 0, 60 high, and
		// a 20-high progress background, the label sits at 0 - 60 - 10 - 16 = -86.
		pos.y = curPosY - researchDescLabel.height - thisRankProgress.backgroundWidget.height / 2 - 16f;
		thisRankLabel.transform.localPosition = pos;
		pos = nextRankLabel.transform.localPosition;
		pos.y = thisRankLabel.transform.localPosition.y;
		nextRankLabel.transform.localPosition = pos;
		// posY sums the height used above the cost block: description height plus progress
		// background height plus 32.
		posY += (thisRankProgress.backgroundWidget.height + 32);
		GKClient.ResearchVO thisResearchVO = ResearchProxy.Instance.getResearchVO(main.ID, main.Level);

		//只有1级科研的细节按钮不能出现
		detailButton.SetActive(thisResearchVO.ResearchGDS.MAX_LEVEL > 1);

		int effectID = 0;
		float effectValue = 0;
		float nextEffectValue = 0;
		int xp = 0;
		int power = 0;

		// An unresearched node shows its level-0 data as the next level, with a current effect of
		// 0.
		if (mainResearch.Level == 0)
		{
			nextResearchVO = thisResearchVO;

			effectID = thisResearchVO.reqEffect1;
			effectValue = 0;
			nextEffectValue = Mathf.Abs(nextResearchVO.reqEffect1Value);

			xp = nextResearchVO.rewardXP;
			power = nextResearchVO.rewardPower;
		}
		else if (isMax)
		{
			//达到最高级
			effectID = thisResearchVO.reqEffect1;
			effectValue = Mathf.Abs(thisResearchVO.reqEffect1Value);
		}
		else
		{
			effectID = thisResearchVO.reqEffect1;
			effectValue = Mathf.Abs(thisResearchVO.reqEffect1Value);

			//下级升级信息
			nextResearchVO = ResearchProxy.Instance.getResearchVO(main.ID, main.Level + 1);
			if (nextResearchVO != null)
			{
				nextEffectValue = Mathf.Abs(nextResearchVO.reqEffect1Value);

				xp = nextResearchVO.rewardXP;
				// XP is the next level's full reward, but power is the gain over the current
				// level; rewards of 150 and 100 show +50.
				power = nextResearchVO.rewardPower - thisResearchVO.rewardPower;
			}
		}

		// Effect IDs that are multiples of 10 are percentages (120 gives "%", 123 no unit); only
		// those drive the progress bars, where 25 gives 0.25.
		string unit = unitType(effectID);
		if (isMax)
		{
			thisRankLabel.text = I18n.T("this.rank") + ": " + Utils.rankValue(unit, effectValue) + unit;
			if (unit == "%")
			{
				thisRankProgress.value = effectValue / 100f;
			}
			else
			{
				thisRankProgress.value = 0;
			}

			nextsGO.SetActive(false);
			next_rank.SetActive(false);
			cost.gameObject.SetActive(false);
		}
		else
		{
			thisRankLabel.text = I18n.T("this.rank") + ": " + Utils.rankValue(unit, effectValue) + unit;
			if (unit == "%")
			{
				thisRankProgress.value = effectValue / 100f;
			}
			else
			{
				thisRankProgress.value = 0;
			}

			nextsGO.gameObject.SetActive(true);
			next_rank.SetActive(true);
			nextRankLabel.text = I18n.T("next.rank") + ": " + Utils.rankValue(unit, nextEffectValue) + unit;
			if (unit == "%")
			{
				nextRankProgress.value = nextEffectValue / 100f;
			}
			else
			{
				nextRankProgress.value = 0;
			}

			nextExpNumberLabel.text = "+" + xp.FormatWithComma();
			nextPowerNumberLabel.text = "+" + power.FormatWithComma();
			ItemProxy.Instance.setAddTextColor(nextExpNumberLabel);
			ItemProxy.Instance.setAddTextColor(nextPowerNumberLabel);
			Utils.ConnectLabel(nextExpLabel, nextExpNumberLabel, 0, false);
			Utils.ConnectLabel(nextPowerLabel, nextPowerNumberLabel, 0, false);
			pos = cost.transform.localPosition;
			// Puts the cost block below the rank section: with curPosY 0 and posY 112 it lands at
			// y -138, and height becomes 138 plus what SetData returns, or 138 alone without
			// next-level data.
			pos.y = curPosY - posY - 26;
			cost.transform.localPosition = pos;
			cost.gameObject.SetActive(true);
			height = -pos.y + (nextResearchVO != null ? cost.SetData(nextResearchVO.cost) : 0);
			shadow.UpdateShadow();
		}

		// States 1 and 2 show a requirement line in place of the buttons.
		if (researchState == 1 || researchState == 2)
		{
			buttonsGO.SetActive(false);
			requirementGO.SetActive(true);
			requirementLabel.fontSize = 24;
			string and = I18n.T("common.and");
			if (AppVersion.IS_ARABIC_VERSION)
			{
				and = GKRTL.Convert(I18n.T("common.and"));
			}
			// Each requirement piece gets one color tag when its lock check is true and another
			// when it is not.
			bool isCollegLocked = ResearchProxy.Instance.isBuildingLock(nextResearchVO);
			string building = (isCollegLocked ? "[ce8100]" : "[c5b5b3]") + string.Format(I18n.T("college.requirement.collegelevel"), nextResearchVO.reqBuilding1LV);
			if (AppVersion.IS_ARABIC_VERSION)
			{
				building = (isCollegLocked ? "[ce8100]" : "[c5b5b3]") + GKRTL.Convert(string.Format(I18n.T("college.requirement.collegelevel"), nextResearchVO.reqBuilding1LV));
			}

			// science gathers up to three tech requirements joined by the localized "and"; in the
			// Arabic build each piece is RTL-converted and prepended instead of appended, so the
			// joined text reads in the right direction.
			string science = "";
			if (nextResearchVO != null)
			{
				if (nextResearchVO.reqScience1 != 0)
				{
					bool science1Locked = ResearchProxy.Instance.isScience1Lock(nextResearchVO);
					science +=
						" "
							+ (science1Locked ? "[ce8100]" : "[c5b5b3]")
							+
							(
								AppVersion.IS_ARABIC_VERSION ?
								GKRTL.Convert(I18n.T("college.requirement.tech", new Dictionary<string, object>() {
									{ "name", ResearchProxy.Instance.getResearchName(nextResearchVO.reqScience1.ToString()) },
									{ "level", nextResearchVO.reqScience1LV }
								}))
								: I18n.T("college.requirement.tech", new Dictionary<string, object>() {
                                    { "name", ResearchProxy.Instance.getResearchName(nextResearchVO.reqScience1.ToString()) },
									{ "level", nextResearchVO.reqScience1LV }
								})
								);
				}

				if (nextResearchVO.reqScience2 != 0)
				{
					bool science2Locked = ResearchProxy.Instance.isScience2Lock(nextResearchVO);
					if (science.Length > 0)
					{
						if (AppVersion.IS_ARABIC_VERSION)
						{
							science = " [c5b5b3]" + and + science;
						}
						else
						{
							science += " [c5b5b3]" + and;
						}
					}
					if (AppVersion.IS_ARABIC_VERSION)
					{
						science =
							" "
								+ (science2Locked ? "[ce8100]" : "[c5b5b3]")
								+ GKRTL.Convert(I18n.T("college.requirement.tech", new Dictionary<string, object>() {
									{ "name", ResearchProxy.Instance.getResearchName(nextResearchVO.reqScience2.ToString()) },
									{ "level", nextResearchVO.reqScience2LV }
								}))
								+ science;
					}
					else
					{
						science +=
							" "
								+ (science2Locked ? "[ce8100]" : "[c5b5b3]")
								+ I18n.T("college.requirement.tech", new Dictionary<string, object>() {
									{ "name", ResearchProxy.Instance.getResearchName(nextResearchVO.reqScience2.ToString()) },
									{ "level", nextResearchVO.reqScience2LV }
								});
					}
				}


				if (nextResearchVO.reqScience3 != 0)
				{
					bool science3Locked = ResearchProxy.Instance.isScience3Lock(nextResearchVO);
					if (science.Length > 0)
					{
						if (AppVersion.IS_ARABIC_VERSION)
						{
							science = " [c5b5b3]" + and + science;
						}
						else
						{
							science += " [c5b5b3]" + and;
						}
					}
					if (AppVersion.IS_ARABIC_VERSION)
					{
						science =
							" "
								+ (science3Locked ? "[ce8100]" : "[c5b5b3]")
								+ GKRTL.Convert(I18n.T("college.requirement.tech", new Dictionary<string, object>() {
									{ "name", ResearchProxy.Instance.getResearchName(nextResearchVO.reqScience3.ToString()) },
									{ "level", nextResearchVO.reqScience3LV}
								}))
								+ science;
					}
					else
					{
						science +=
							" "
								+ (science3Locked ? "[ce8100]" : "[c5b5b3]")
								+ I18n.T("college.requirement.tech", new Dictionary<string, object>() {
									{ "name", ResearchProxy.Instance.getResearchName(nextResearchVO.reqScience3.ToString())},
									{ "level", nextResearchVO.reqScience3LV}
								});
					}
				}
			}

			// When any tech requirement exists, the building part gains an "and technology" phrase
			// before the tech list is attached.
			if (science.Length > 0)
			{
				if (AppVersion.IS_ARABIC_VERSION)
				{
					building = " [c5b5b3]" + GKRTL.Convert(I18n.T("common.technology")) + " " + and + " " + building;
				}
				else
				{
					building = building + " [c5b5b3]" + and + " " + I18n.T("common.technology");
				}
			}

			// The non-Arabic line is the requirement label, then the building part, then the tech
			// list; the Arabic form puts these in reverse with the label last.
			if (AppVersion.IS_ARABIC_VERSION)
			{
				building = science + " " + building + " [c5b5b3] :" + GKRTL.Convert(I18n.T("common.requirement"));
			}
			else
			{
				building = "[c5b5b3]" + I18n.T("common.requirement") + ": " + building + " " + science;
			}
			// Every piece is already RTL-converted, so the label's own conversion is switched off.
			if (AppVersion.IS_ARABIC_VERSION)
			{
				requirementLabel.rtlConvert = false;
			}
			requirementLabel.text = building;
		}
		else if (isMax)
		{
			buttonsGO.SetActive(false);
			requirementGO.SetActive(true);
			requirementLabel.fontSize = 28;
			requirementLabel.text = I18n.T("common.maxlevel");
			icoMax.gameObject.SetActive(true);
			icoLock.gameObject.SetActive(false);
		}
		else
		{
			buttonsGO.SetActive(true);
			requirementGO.SetActive(false);
			researchLabel.text = I18n.T("common.research");

			if (nextResearchVO != null)
			{
				// Research time is costTime passed through the RESEARCH_SPEED property, floored to
				// an integer for display and for pricing.
				float timeReduceValue = PropertyProxy.Instance.GetProperty(PropertyConstants.RESEARCH_SPEED, nextResearchVO.costTime);
				researchTimeLabel.text = Formatter.FormatTime(Mathf.FloorToInt(timeReduceValue));
				instantResearchLabel.text = I18n.T("common.instant.research");

				// Only shortfalls are priced: with costFood 1000 and 400 food held, 600 food is
				// converted to gold; holding more than the cost prices that resource at 0.
				float diffResValue = Mathf.Max(nextResearchVO.costFood - PlayerProxy.Instance.Food, 0);
				float curResGold = Utils.res2Gold("Food", Convert.ToInt64(diffResValue));

				diffResValue = Mathf.Max(nextResearchVO.costWood - PlayerProxy.Instance.Wood, 0);
				float curWoodGold = Utils.res2Gold("Wood", Convert.ToInt64(diffResValue));

				diffResValue = Mathf.Max(nextResearchVO.costStone - PlayerProxy.Instance.Stone, 0);
				float curStoneGold = Utils.res2Gold("Stone", Convert.ToInt64(diffResValue));

				diffResValue = Mathf.Max(nextResearchVO.costOre - PlayerProxy.Instance.Ore, 0);
				float curOreGold = Utils.res2Gold("Ore", Convert.ToInt64(diffResValue));

				// Time is converted to gold and discounted; the four resource prices plus the time
				// price are summed and floored into instantResearchGold.
				float timeGold = Utils.getDiscountGold(Utils.res2Gold("Time", Convert.ToInt32(timeReduceValue)));
				instantResearchGold = (Utils.floorToInt(curResGold + curWoodGold + curStoneGold + curOreGold + timeGold));
				instantResearchGoldLabel.text = instantResearchGold.FormatWithComma();
			}
		}

		// These run in every state, even when the buttons are hidden.
		Utils.ConnectLabelAndIco(goldContainer.width, icoGold, instantResearchGoldLabel, 5);
		Utils.ConnectLabelAndIco(timeContainer.width, icoTime, researchTimeLabel, 5);

		// Centers icon and requirement label together in a 900-wide area offset by 50: an icon 40
		// wide and a label 300 wide give offsetX 280, icon x 350 and, with the 10 gap, label x
		// 380.
		Vector3 updatePosition = Vector3.zero;
		float offset = 10;
		int maxWidth = 900;

		Vector3 labelpos = requirementLabel.transform.localPosition;
		if (icoMax.gameObject.activeInHierarchy)
		{
			float offsetX = (maxWidth - (icoMax.width + requirementLabel.width)) / 2f;
			float icoX = offsetX + icoMax.width / 2f;
			updatePosition = icoMax.transform.localPosition;
			updatePosition.x = 50f + icoX;
			icoMax.transform.localPosition = updatePosition;
			labelpos.x = icoMax.transform.localPosition.x + icoMax.width / 2f + offset;
			if (AppVersion.IS_ARABIC_VERSION)
			{
				labelpos.x = icoMax.transform.localPosition.x + icoMax.width / 2f + requirementLabel.width / 2 + offset;
			}
			requirementLabel.transform.localPosition = labelpos;
			requirementLabel.color = NGUIText.ParseColor("FF5900", 0);
		}

		if (icoLock.gameObject.activeInHierarchy)
		{
			requirementLabel.color = NGUIText.ParseColor("FFFFFF", 0);
			float offsetX = (maxWidth - (icoLock.width + requirementLabel.width)) / 2f;
			// When icon and text don't fit in 900, they start at the left edge and the label wraps
			// to at most two lines instead of growing wider.
			if (offsetX <= 0)
			{
				offsetX = 0;
				requirementLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
				requirementLabel.width = maxWidth - icoMax.width;
				requirementLabel.maxLineCount = 2;
			}

			float icoX = offsetX + icoLock.width / 2f;
			updatePosition = icoLock.transform.localPosition;
			updatePosition.x = 50f + icoX;
			icoLock.transform.localPosition = updatePosition;
			if (AppVersion.IS_ARABIC_VERSION)
			{
				labelpos.x = icoLock.transform.localPosition.x + icoLock.width / 2f + offset + requirementLabel.width / 2;
			}
			else
			{
				labelpos.x = icoLock.transform.localPosition.x + icoLock.width / 2f + offset;
			}

			requirementLabel.transform.localPosition = labelpos;

		}

		// Hidden by default; shown only when the busy worker is on another node.
		busyObject.gameObject.SetActive(false);
		List<GKClient.Worker> workers = CityProxy.Instance.GetWorkers(WorkerType.RESEARCH);
		if (workers != null)
		{
			// Picks the first busy research worker in the list.
			worker = workers.Find(w => w.isBusy);
		}

		if (worker != null)
		{
			// The worker's numeric t_id is compared as a string with the node's ID.
			if (worker.researchWorker.t_id.ToString() == main.ID)
			{
				if (workerBar == null)
				{
					workerBar = Instantiate(workerBarPrefab);
					workerBar.transform.parent = workerGroup.transform;
					workerBar.transform.Reset();
					workerBar.gameObject.SetActive(true);
				}
				requirementGO.gameObject.SetActive(false);
				buttonsGO.gameObject.SetActive(false);
				// Requirement and buttons are hidden so the worker bar alone shows this node's
				// progress.
				workerGroup.gameObject.SetActive(true);
				workerBar.UpdateWorker(worker, window);
			}
			else
			{
				busyObject.gameObject.SetActive(true);
				workerGroup.gameObject.SetActive(false);
			}
		}
		else
		{
			workerGroup.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Starts research of nextResearchVO. A positive result from isEnoughResource is a missing
	/// resource type: a toast shows, and a quick-get notification for that type is sent. Zero means
	/// resources suffice.
	/// </summary>
	public void OnClickResearch()
	{

		int hasEnoughRestype = ResearchProxy.Instance.isEnoughResource(nextResearchVO);
		if (hasEnoughRestype > 0)
		{
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.notenough.resource"), "common_tanhao");
			((INotifier)Facade.Instance).SendNotification(new ResQuickGetNotication((ItemTypeConstants)hasEnoughRestype));
			return;
		}

		bool hasEnoughRes = hasEnoughRestype == 0;
		// rw is the research worker already busy, or null; with enough resources and no busy
		// worker, the study request goes out directly.
		GKClient.Worker rw = CityProxy.Instance.City.IsWorkersBusy(WorkerType.RESEARCH);
		if (hasEnoughRes && rw == null)
		{
            // An idle worker able to take this research must still exist, or the queue-full alert
            // is shown.
            GKClient.Worker idleWorker = CityProxy.Instance.FindIdleWorkers(nextResearchVO);
            if (idleWorker == null)
            {
                GKAlert.Show(I18n.T("warnning.research.queue.full"));
                return;
            }
			// The time button stays disabled until the request callback runs; the null checks
			// there cover a view destroyed meanwhile, since Unity's overloaded comparison makes a
			// destroyed object equal null.
			Utils.disabledButton(timeContainer.gameObject.GetComponent<UIButton>());
			NetProxy.Instance.OnStudyResearch(mainResearch.ID, mainResearch.Level, idleWorker.id, null, () =>
			{
				if (this != null && timeContainer != null)
				{
					Utils.enabledButton(timeContainer.gameObject.GetComponent<UIButton>());
				}
			});
			// While FTEComplete is false, the research board dialog is also hidden after sending.
			if (!PlayerProxy.Instance.FTEComplete)
			{
				GKFrameManager.Instance.Hide("researchboardview_dialog");
			}
			return;
		}

		// Otherwise the quick shop opens with the four costs. Its callback checks gold, finds an
		// idle worker, then sends the study request with the resource shortfalls and the gold to
		// spend.
		GKView.QuickShopVO quickShopVO = new GKView.QuickShopVO(rw, nextResearchVO.costFood, nextResearchVO.costWood, nextResearchVO.costStone, nextResearchVO.costOre, delegate(GKView.QuickShopVO vo, int gold)
		{
			if (PlayerProxy.Instance.HasEnoughGold(gold))
			{
				GKClient.Worker worker = CityProxy.Instance.FindIdleWorkers(nextResearchVO);
				if (worker == null)
				{
					GKAlert.Show(I18n.T("warnning.research.queue.full"));
					return;
				}
				Dictionary<string, long> resources = new Dictionary<string, long>();
				resources.Add("food", vo.DiffFood);
				resources.Add("wood", vo.DiffWood);
				resources.Add("stone", vo.DiffStore);
				resources.Add("ore", vo.DiffOre);
				resources.Add("gold", gold);

				Utils.disabledButton(timeContainer.gameObject.GetComponent<UIButton>());
				NetProxy.Instance.OnStudyResearch(mainResearch.ID, mainResearch.Level, worker.id, resources, () =>
				{
					if (this != null && timeContainer != null)
					{
						Utils.enabledButton(timeContainer.gameObject.GetComponent<UIButton>());
					}
				});

				if (!PlayerProxy.Instance.FTEComplete)
				{
					GKFrameManager.Instance.Hide("researchboardview_dialog");
				}
			}
		});
		QuickWindow.instance.Show("quick_shop", quickShopVO);
	}

	/// <summary>
	/// Sends the gold price from the last initData; the gold button stays disabled until the
	/// request callback runs.
	/// </summary>
	public void OnClickInstantResearch()
	{
		Utils.disabledButton(goldContainer.gameObject.GetComponent<UIButton>());
		NetProxy.Instance.OnInstantStudyResearch(mainResearch.ID, mainResearch.Level, instantResearchGold, () =>
		{
			if (this != null && goldContainer != null)
			{
				Utils.enabledButton(goldContainer.gameObject.GetComponent<UIButton>());
			}
		});
	}

	/// <summary>
	/// Opens the details content for the same node; initData activates the detail button only for
	/// researches with more than one level.
	/// </summary>
	public void OnClickResearchInfo()
	{
		window.ShowContent("buildinginfodetails", mainResearch);
	}

	private string unitType(int effectID)
	{
		return effectID % 10 == 0 ? "%" : string.Empty;
	}
}
