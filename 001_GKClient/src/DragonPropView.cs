/*
 * Shows a dragon's properties with upgrade, skill and talent tabs. SetData stores the dragon and
 * loads a 3D model only when the dragon type changes. It builds the tabs on the first call only,
 * opens the requested tab and fills that page, then refreshes level, power, love and the
 * stage-upgrade worker bar. Update keeps the model and water material one render queue above their
 * panels every frame. Level and stage upgrade effects play for about a second on the upgrade tab
 * before the proxy call; on other tabs the call happens at once.
 */
using UnityEngine;
using System.Collections;
using System;
using SELSAVIO.MVC;
using SELSAVIO.I18N;


[ContentID("dragon_prop_content")]
[Register(typeof(DragonPropViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonPropView : GKContent
{

	public Action<int> selectTabIndex;
	public TabPanel tabPage;
	public UILabel lblLevel;
	public UILabel lblPower;
	public UILabel lblLoveTitle;
	public UILabel lblLoveValue;
	public SimpleWater water;
	public UIPanel waterPanel;

	public DragonUpgradePage upgradePage;
	public DragonSkillPage skillPage;
	public DragonTalentPage talentPage;
	//巨龙升级工人显示进度条
	public WorkerSpeedAndCancelBar speedBar;
	public DragonUpgradeInfo info;

	public GameObject effectLevelUp;
	public GameObject effectStageUpgrade;
	public GameObject effectStageUpgrading;

	// Dragon
	public GameObject dragonPrefab;
	public GameObject indictor;

	private DragonVO dragon;
	private bool initTabPage = false;
	public UIPanel dragonPanel;
	public DepthAdjust depth;

	private int preDragonType = -1;
	private int currentTab = -1;
	private bool hasWorker=false;

	public void Awake()
	{
		speedBar.gameObject.SetActive(false);
		lblLoveTitle.text = I18n.T("common.dragon.lovetitle");
	}

	public void SetData(DragonVO dragon, int tab)
	{
		this.dragon = dragon;
		// Cleared on each SetData; UpdateWorker sets it when an active worker is found, so a later
		// call can notice that worker finishing.
		hasWorker=false;

		// A new type destroys the old model when the panel has children and starts an async load.
		// The indicator, keyed by the prefab name, stays visible until the load returns.
		if(preDragonType != dragon.DragonType) {
			if(dragonPanel.transform.childCount>0)
			{
				DestroyImmediate(dragonPrefab);
			}
			preDragonType = dragon.DragonType;
			var proxy = DragonProxy.Instance;
			string mutexKey=proxy.getDragonPrefabName(preDragonType);
			NetIndicatorManager.Instance.ShowIndicator(mutexKey,new NetIndicatorVO(){trigger=indictor,POS=INDICATOR_POS.CUSTOM,Mask=false});
			proxy.loadDragonPrefab(preDragonType, gameObject, (obj) => {
				NetIndicatorManager.Instance.HideIndicator(mutexKey);
				// Skips building the model if this view was destroyed before the load finished.
				if(this.gameObject != null)
				{
					dragonPrefab = GameObject.Instantiate(obj);
					dragonPrefab.SetActive(true);
					dragonPrefab.transform.parent = dragonPanel.transform;
					dragonPrefab.layer = LayerMask.NameToLayer("UI");

					var smr = dragonPrefab.GetComponentInChildren<SkinnedMeshRenderer>();
					// The skinned mesh lives on a child, so its layer is set separately from the
					// root.
					smr.gameObject.layer = LayerMask.NameToLayer("UI");

					dragonPrefab.transform.Reset();
					dragonPrefab.transform.localScale = new Vector3(50, 50, 50);
					var panel = dragonPrefab.GetComponentInChildren<DepthAdjust>();
					panel.enabled = true;
					// Kept so Update can hold the model's render queue one above dragonPanel.
					depth = panel; 
				}

			});
		}

		dragonPanel.transform.localRotation = Quaternion.Euler(new Vector3(0,-45,0));

		// OpenPageAt needs the pages that InitTabPages adds on its first call.
		InitTabPages();

		tabPage.OpenPageAt(tab);

		// Called directly so the opened page receives the current dragon and the index reaches
		// selectTabIndex.
		Tab_ToggleSelected(tab);

		ShowDragonInfo();
		UpdateWorker();
	}

	private void InitTabPages()
	{
		if (!initTabPage)
		{
			// 升级
			tabPage.AddPage("upgrade", I18n.T("common.upgrade"), upgradePage.gameObject);
			tabPage.AddPage("skill", I18n.T("common.skills"), skillPage.gameObject);
			tabPage.AddPage("talent", I18n.T("common.evolve"), talentPage.gameObject);

			tabPage.tab.setColorButtonColor(0);
			tabPage.DrawLayout();

			tabPage.tab.ToggleSelected += Tab_ToggleSelected;

			initTabPage = true;

			// Tags the skill and talent tabs with tutorial highlight ids, adding a marker only
			// when one is missing.
			TutorialHighlightTargetMarker skillTabHeightLightTarger = tabPage.tab.GetTabById("skill").gameObject.GetComponent<TutorialHighlightTargetMarker>();
			if(skillTabHeightLightTarger == null)
			{
				tabPage.tab.GetTabById("skill").gameObject.AddComponent<TutorialHighlightTargetMarker>().ID = "SkillBtn";
			}

			TutorialHighlightTargetMarker talentTabHeightLightTarger = tabPage.tab.GetTabById("talent").gameObject.GetComponent<TutorialHighlightTargetMarker>();
			if(talentTabHeightLightTarger == null)
			{
				tabPage.tab.GetTabById("talent").gameObject.AddComponent<TutorialHighlightTargetMarker>().ID = "TalentBtn";
			}
		}
	}

	/// <summary>
	/// Indexes 0, 1 and 2 match upgrade, skill and talent in the order InitTabPages adds them. Any
	/// other index fills no page but still notifies selectTabIndex.
	/// </summary>
	private void Tab_ToggleSelected(int index, string id="")
	{
		switch (index)
		{
		case 0:
			upgradePage.SetData(dragon);
			break;
		case 1:
			skillPage.SetData(dragon);
			break;
		case 2:
			talentPage.SetData(dragon);
			break;
		}
		if (selectTabIndex != null)
		{
			selectTabIndex(index);
		}
	}

	private void ShowDragonInfo()
	{

		// Fill fraction: love 30 of max 120 gives 0.25. The 1f multiplier forces float division.
		water.SetHeight(this.dragon.loveValue*1f/this.dragon.maxLoveValue);
		this.lblLevel.text = ExtraMethods.FormatWithComma(this.dragon.level);
		this.lblPower.text = I18n.T("common.power") + ": " + ExtraMethods.FormatWithComma(this.dragon.power);
		// Cancels any running repeat so repeated SetData calls leave only one per-second update.
		if(IsInvoking("updatetime"))
		{
			CancelInvoke("updatetime");
		}
		InvokeRepeating("updatetime",0,1f);
	}

	/// <summary>
	/// Writes love/max each second. When love is 0 or less it shows 0/max and stops repeating.
	/// </summary>
	private void updatetime()
	{
		bool have = false;
		if(this.dragon.loveValue>0)
		{
			this.lblLoveValue.text = this.dragon.loveValue+"/"+this.dragon.maxLoveValue;
			have = true;
		}
		else
		{
			this.lblLoveValue.text = "0/"+this.dragon.maxLoveValue;
		}
		if(!have)
		{
			CancelInvoke("updatetime");
		}
	}
	public void Update()
	{

		// Both queues are reset every frame to the owning panel's starting queue plus one, so they
		// render after that panel's widgets.
		if(depth!=null)
		{
			depth.renderQueue = dragonPanel.startingRenderQueue + 1;
		}
 		if(water.myMaterial.renderQueue != waterPanel.startingRenderQueue+1)
 		{
 		  water.myMaterial.renderQueue = waterPanel.startingRenderQueue+1; 
 		} 
		

	}

	//巨龙训练工人 显示进度条 update dragon worker

	public void UpdateWorker()
	{
		//工人
		var workers = CityProxy.Instance.GetWorkers(WorkerType.DRAGON_STAGE);
		// Finds the dragon-stage worker whose id equals this dragon's stage_jw_id.
		var worker=workers.Find(w=>w.id== dragon.stage_jw_id);
		if(worker != null && worker.Lefttime > 0)
		{
			hasWorker = true;
			speedBar.gameObject.SetActive(true);
			speedBar.UpdateWorker(worker,this.window, false);
			// The stage upgrading effect stays off while the upgrade skill dialog is open.
			if(!GKFrameManager.Instance.GKFrame.HasWindow("dragon_upgrade_skill_dialog"))
			{	
				effectStageUpgrading.SetActive(true);
			}
		}
		else
		{
			speedBar.gameObject.SetActive(false);
			// When a worker seen earlier is no longer active, dragon info is requested once, and
			// hasWorker is cleared so the request is not repeated.
			if(hasWorker)
			{
				hasWorker = false;
				DragonProxy.Instance.GetDragonInfo();
			}
			effectStageUpgrading.SetActive(false);
		}
	}
	 
	public void hideEffectStageUpgrading()
	{
		effectStageUpgrading.SetActive(false);
	}

	public void playEffectLevelUpgrade()
	{
		// On the upgrade tab the effect shows for 1 second, then hideEffectLevelUpgrade opens the
		// level dialog; on other tabs the dialog opens at once.
		if(tabPage.CurrentPageIndex == 0)
		{
			effectLevelUp.SetActive(true);
			Invoke("hideEffectLevelUpgrade",1);
		}
		else
		{
			DragonProxy.Instance.OpenDragonUpgradeLevel(dragon);
		}
	}

	private void hideEffectLevelUpgrade()
	{
		effectLevelUp.SetActive(false);
		DragonProxy.Instance.OpenDragonUpgradeLevel(dragon);
	}

	public void playEffectStageUpgrade(DragonVO dragon, int gold)
	{
		if(tabPage.CurrentPageIndex == 0)
		{
			// The effect and the 1-second delay apply only on the upgrade tab with gold above
			// zero. Otherwise UpgradeDragon runs at once with the same arguments.
			if(gold > 0)
			{
				effectStageUpgrade.SetActive(true);
				StartCoroutine(hideEffectStageUpgrade(dragon, gold));
			}
			else
			{
				DragonProxy.Instance.UpgradeDragon(dragon, gold);
			}
		}
		else
		{
			DragonProxy.Instance.UpgradeDragon(dragon, gold);
		}
	}

	private IEnumerator hideEffectStageUpgrade(DragonVO dragon, int gold)
	{
		yield return new WaitForSeconds(1);
		effectStageUpgrade.SetActive(false);
		DragonProxy.Instance.UpgradeDragon(dragon, gold);
	}
}
