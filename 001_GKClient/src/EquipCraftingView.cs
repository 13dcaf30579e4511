/*
 * Drives the equipment crafting screen. initData stores the equipment, resets the panels, fills
 * every material slot with -1 and scales the base craft time by the forging-speed property, then
 * fills in silver and gold costs, craft state, equipment display, quality chances and bonus
 * tables. craftStatus comes from EquipProxy and picks one of three layouts: 1 shows worker
 * progress and the forge animation, 2 shows the craft buttons, and any other value shows the
 * missing-materials notice. The per-slot arrays equipMaterialGDSs and materialCount are shared by
 * slot filling, chance computation, the material selection panel and both craft requests. Craft
 * requests send the material id of slots 0 to 3.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;

[ContentIDAttribute("equip_crafting_content")]
[SELSAVIO.MVC.RegisterAttribute(typeof(EquipCraftingViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class EquipCraftingView : GKContent
{
	public UILabel lblSliverValue;
	public UILabel lblStorageBox;
	public GameObject craftButtons;
	public UISprite instantBG;
	public UISprite goldIco;
	public UILabel lblInstant;
	public UILabel lblInstantGold;
	public UISprite craftBG;
	public UISprite sliverIco;
	public UILabel lblCraft;
	public UILabel lblCraftSliver;
	public UILabel workerBussy;
	public UITexture equipTexture;
	public UILabel equipName;
	public UILabel lblCraftTime;
	public GameObject craftTimeObj;
	public SpecialEquipTimer specialTimer;
	/// <summary>
	/// materialTextures, qualityTextures, materialLocks and lblMaterialNumbers are parallel arrays
	/// indexed by material slot, and materialTextures.Length sets the slot count.
	/// </summary>
	public UITexture[] materialTextures;
	public UITexture[] qualityTextures;
	public GameObject[] materialLocks;
	public UILabel[] lblMaterialNumbers;
	/// <summary>
	/// Material config chosen for each slot, or null when the slot is locked; setChances and the
	/// craft requests read it.
	/// </summary>
	private MaterialGDS[] equipMaterialGDSs;
	/// <summary>
	/// Per slot: -1 means not yet filled since initData, 0 means locked or short of material, and a
	/// positive value is the required count when it is met.
	/// </summary>
	private int[] materialCount;
	public WorkerSpeedAndCancelBar workerGroup;
	public UILabel materialNotEnough;
	public UILabel lblMore;
	public UILabel lblEquipType;
	public UILabel lblBonus;
	/// <summary>
	/// Index 0 holds the title and indexes 1 to 6 hold the percentage for that material quality.
	/// </summary>
	public UILabel[] lblChancesValue;
	/// <summary>
	/// Each bonus row uses element 0 for the property name and element q for the value at equipment
	/// quality q.
	/// </summary>
	public UILabel[] lblbouns1;
	public UILabel[] lblbouns2;
	public UILabel[] lblbouns3;
	public UILabel[] lblbouns4;
	public GameObject selectMaterial;
	public UILabel currMaterialName;
	/// <summary>
	/// Reusable entries for the selection panel, one for each material of the clicked slot's type.
	/// </summary>
	public EquipCraftingMaterial[] materialItems;
	public GameObject animation;
	public UIHelpContent helpContent;
	public UIButton lblHelp;
	public UITexture equipInlayBase;
	private List<UILabel[]> lblBouns;
	private int craftStatus;
	/// <summary>
	/// Slot whose selection panel is open, or -1 when it is closed; clickItem does nothing while
	/// this is -1.
	/// </summary>
	private int currSelectMaterialIndex = -1;
	private GKClient.Worker worker;
	private int craftTime;
	private bool isShowBussyToaster;
	/// <summary>
	/// Computed in setSliverValue and sent with the instant craft request as the gold the player
	/// accepts to pay.
	/// </summary>
	private int instantGoldValue;
	
	public GKClient.EquipVO equipVO { get; set; }
	/// <summary>
	/// Set to false after each craft request is sent from this class.
	/// </summary>
	public bool isDoingWork { get; set; }
	
	private void Awake()
	{
		lblStorageBox.text = SELSAVIO.I18N.I18n.T("storagebox.tab.material");
		materialNotEnough.text = SELSAVIO.I18N.I18n.T("equipment.material_not_enough");
		lblMore.text = SELSAVIO.I18N.I18n.T("common.more");
		lblInstant.text = SELSAVIO.I18N.I18n.T("common.instant_craft");
		lblCraft.text = SELSAVIO.I18N.I18n.T("common.craft");
		lblEquipType.text = SELSAVIO.I18N.I18n.T("common.equipment_type");
		lblBonus.text = SELSAVIO.I18N.I18n.T("common.bonus");
		workerBussy.text = SELSAVIO.I18N.I18n.T("common.busy");
		this.InitHelpContent();
	}
	
	public void InitHelpContent()
	{
		// Replaces the prefab reference with a clone parented under this view, so later Show and
		// Hide calls act on the clone.
		this.helpContent = Instantiate(this.helpContent);
		this.helpContent.transform.parent = base.transform;
		ExtraMethods.Reset(this.helpContent.transform);
		this.helpContent.transform.localPosition = new Vector3(300f, -190f, 0f);
		this.helpContent.Hide();
		// The close callback shows the help button again, since OnClickHelp hides it while the
		// panel is open.
		this.helpContent.SetAttr(SELSAVIO.I18N.I18n.T("common.craft_equipment"), SELSAVIO.I18N.I18n.T("equipment.equipment_craft_help.content"), delegate()
		{
			lblHelp.gameObject.SetActive(true);
			this.helpContent.Hide();
		}, false, null);
	}
	
	/// <summary>
	/// Order matters here. lblBouns must exist before setBonus hides its rows, the slots must be -1
	/// before setCraft so getNotSetMaterialIndex can find unfilled ones, and craftTime must be set
	/// before setSliverValue and setEquip read it.
	/// </summary>
	public void initData(GKClient.EquipVO equipVO)
	{
		this.equipVO = equipVO;
		this.selectMaterial.SetActive(false);
		this.craftButtons.SetActive(false);
		materialNotEnough.transform.parent.gameObject.SetActive(false);
		this.workerGroup.gameObject.SetActive(false);
		this.workerBussy.gameObject.SetActive(false);
		this.isShowBussyToaster = false;
		this.lblBouns = new List<UILabel[]>();
		this.lblBouns.Add(lblbouns1);
		this.lblBouns.Add(lblbouns2);
		this.lblBouns.Add(lblbouns3);
		this.lblBouns.Add(lblbouns4);
		// Both arrays take their size from the slot textures. The craft requests read indexes 0 to
		// 3, so at least four slots are needed.
		this.equipMaterialGDSs = new MaterialGDS[this.materialTextures.Length];
		this.materialCount = new int[this.materialTextures.Length];
		for (int i = 0; i < this.materialCount.Length; i++)
		{
			this.materialCount[i] = -1;
		}
		// The property result is floored to whole seconds, so a scaled time of 3240.7 becomes
		// 3240.
		this.craftTime = Mathf.FloorToInt(PropertyProxy.Instance.GetProperty(PropertyConstants.FORGING_SPEED, (float)equipVO.equipmentGDS.EQUIP_TIME));
		this.setSliverValue();
		this.setCraft();
		this.setEquip();
		this.setChances();
		this.setBonus();
		if (this.specialTimer != null)
		{
			this.specialTimer.setSpecialEquipTime(this.equipVO);
		}
	}
	
	/// <summary>
	/// Status is fetched first because both updateCraft and initMaterials branch on it.
	/// materialCount is not reset here, so on a later call slots keep their earlier counts.
	/// </summary>
	public void setCraft()
	{
		this.setCraftStatus();
		this.updateCraft();
		this.initMaterials();
	}
	
	/// <summary>
	/// Chances are recomputed because refilling the slots can change which material config each
	/// slot holds.
	/// </summary>
	public void updateCraftingMaterials()
	{
		this.setCraft();
		this.setChances();
	}
	
	private void updateCraft()
	{
		if (this.craftStatus == 1)
		{
			this.workerGroup.gameObject.SetActive(true);
			this.craftButtons.SetActive(false);
			materialNotEnough.transform.parent.gameObject.SetActive(false);
			this.workerGroup.UpdateWorker(this.worker, base.window, false);
			this.craftTimeObj.SetActive(false);
			// Closes the selection panel so materials cannot be swapped while crafting runs or
			// while materials are missing.
			if (this.selectMaterial.activeSelf)
			{
				this.hideSelectMaterial();
			}
			this.playCaraftingAnimation();
		}
		else if (this.craftStatus == 2)
		{
			this.workerGroup.gameObject.SetActive(false);
			this.craftButtons.SetActive(true);
			materialNotEnough.transform.parent.gameObject.SetActive(false);
			this.workerBussy.gameObject.SetActive(false);
			this.craftTimeObj.SetActive(true);
			this.stopCaraftingAnimation();
			// If the worker is busy, the buttons stay visible but disabled. The busy toaster
			// appears only once for each initData, because isShowBussyToaster is reset there.
			if (this.worker != null && this.worker.isBusy)
			{
				this.disableCraftButtons();
			}
			else
			{
				this.enableCraftButtons();
			}
		}
		else
		{
			this.workerGroup.gameObject.SetActive(false);
			this.craftButtons.SetActive(false);
			materialNotEnough.transform.parent.gameObject.SetActive(true);
			this.craftTimeObj.SetActive(true);
			if (this.selectMaterial.activeSelf)
			{
				this.hideSelectMaterial();
			}
			this.stopCaraftingAnimation();
		}
	}
	
	private void setCraftStatus()
	{
		// worker may be null; EquipProxy decides the status from the worker and the equipment.
		this.worker = CityProxy.Instance.getEquipCraftWorker();
		this.craftStatus = EquipProxy.Instance.getSetCraftStatus(this.worker, this.equipVO);
	}
	
	private void setEquip()
	{
		this.lblCraftTime.text = Formatter.FormatTime(this.craftTime, false);
		EquipProxy.Instance.loadEquipIconTexture2D(this.equipVO, delegate(Texture2D receive)
		{
			this.equipTexture.mainTexture = receive;
		}, this.equipTexture.gameObject);
		this.equipName.text = SELSAVIO.I18N.I18n.T("common.lv") + this.equipVO.equipmentGDS.EQUIP_LV + "\n" + this.equipVO.Name;
		EquipProxy.Instance.setEquipInlay(EquipMainTypeConstants.NORMAL, this.equipVO, this.equipInlayBase, null);
	}
	
	/// <summary>
	/// While crafting with a recorded material list, the worker's materials are shown. Otherwise
	/// each recipe entry [slot, type, count] is applied, and each texture index past the recipe's
	/// length locks the next slot still at -1. Example: four slots and recipe entries for slots 0
	/// and 2 fill those two, then two null calls lock slot 1 and then slot 3.
	/// </summary>
	private void initMaterials()
	{
		int arrayLength = this.materialTextures.Length;
		if (this.craftStatus == 1 && this.worker.equipWorker.material_list != null)
		{
			this.setCraftingMaterial(this.worker.equipWorker.material_list);
		}
		else
		{
			int equipMaterialArrayLength = (this.equipVO.EQUIP_MATERIAL == null) ? 0 : this.equipVO.EQUIP_MATERIAL.Length;
			for (int i = 0; i < arrayLength; i++)
			{
				if (i < equipMaterialArrayLength)
				{
					this.setMaterial(this.equipVO.EQUIP_MATERIAL[i]);
				}
				else
				{
					this.setMaterial(null);
				}
			}
		}
	}
	
	/// <summary>
	/// pos gives the slot. Items come from the config, not the inventory, and since craftStatus is
	/// 1 here, setMaterialDatas treats every count as met.
	/// </summary>
	private void setCraftingMaterial(List<GKClient.CraftMaterial> material_list)
	{
		foreach (GKClient.CraftMaterial data in material_list)
		{
			int index = data.pos;
			int material_id = data.m_id;
			int count = data.count;
			this.setMaterialDatas(ItemProxy.Instance.getGdsItemVO(material_id), index, count, null);
		}
	}
	
	/// <summary>
	/// A non-null material is [slot, type, count]; a slot at or past the texture count is ignored.
	/// </summary>
	private void setMaterial(int[] material)
	{
		if (material == null)
		{
			int index = this.getNotSetMaterialIndex();
			if (index >= 0)
			{
				this.setMaterialDatas(null, index, 0, null);
			}
		}
		else
		{
			int index = material[0];
			if (index < this.materialTextures.Length)
			{
				int type = material[1];
				int count = material[2];
				// A type of zero or below locks the slot.
				if (type > 0)
				{
					List<MaterialGDS> materialGDSList = GDSManager.Instance.GetMaterialsGDSByType(type);
					bool isFind = false;
					GKClient.ItemVO itemVO = null;
					int i;
					// Scans the type's material list from its end and takes the first owned item
					// with at least count.
					for (i = materialGDSList.Count - 1; i >= 0; i--)
					{
						itemVO = ItemProxy.Instance.getPlayerItemVO(materialGDSList[i].MATERIAL_ID);
						if (itemVO != null && itemVO.count >= count)
						{
							this.setMaterialDatas(itemVO, index, count, materialGDSList[i]);
							isFind = true;
							break;
						}
					}
					// The fallback runs only when no owned item is enough and the slot has no met
					// count from an earlier pass, so a slot filled before is left as it was. After
					// the downward scan, itemVO still holds the player's entry for list index 0.
					// If that entry exists, the loop below is skipped and i stays 0, so the owned
					// but short item is shown. An empty list leaves itemVO null and locks the
					// slot.
					if (!isFind && this.materialCount[index] <= 0)
					{
						for (i = 0; itemVO == null && i < materialGDSList.Count; i++)
						{
							itemVO = ItemProxy.Instance.getGdsItemVO(materialGDSList[i].MATERIAL_ID);
							if (itemVO != null)
							{
								break;
							}
						}
						this.setMaterialDatas(itemVO, index, count, (itemVO == null) ? null : materialGDSList[i]);
					}
				}
				else
				{
					this.setMaterialDatas(null, index, 0, null);
				}
			}
		}
	}
	
	/// <summary>
	/// Slot weights are summed per quality. The highest quality present has its weight passed
	/// through the FORGE_HIGH_QUALITY property, shares are truncated to whole percents, and the
	/// lowest quality present takes the remainder, so the labels total 100. Example: three slots of
	/// weight 10 at qualities 3, 4 and 5, with the property leaving 10 unchanged, give 33% for 5,
	/// 33% for 4 and 34% for 3.
	/// </summary>
	private void setChances()
	{
		this.lblChancesValue[0].text = SELSAVIO.I18N.I18n.T("equipment.chances.title");
		for (int i = 1; i < this.lblChancesValue.Length; i++)
		{
			this.lblChancesValue[i].text = "0%";
		}
		// Indexed by quality up to 6, so lblChancesValue needs at least seven labels.
		float[] totalWeights = new float[this.lblChancesValue.Length];
		int minQuality = 1;
		int maxQuality = 6;
		for (int quality = minQuality; quality <= maxQuality; quality++)
		{
			float totalWeight = 0f;
			for (int index = 0; index < this.equipMaterialGDSs.Length; index++)
			{
				if (this.equipMaterialGDSs[index] != null && this.equipMaterialGDSs[index].MATERIAL_QUALITY == quality)
				{
					totalWeight += this.equipMaterialGDSs[index].MATERIAL_WEIGHT;
				}
			}
			if (totalWeight > 0f)
			{
				totalWeights[quality] = totalWeight;
			}
		}
		float allWeight = 0f;
		int totalMinQuality = 0;
		for (int quality = maxQuality; quality >= minQuality; quality--)
		{
			if (totalWeights[quality] > 0f)
			{
				// allWeight is still zero only for the first, and therefore highest, quality met
				// in this descending loop.
				if (allWeight == 0f)
				{
					totalWeights[quality] = PropertyProxy.Instance.GetProperty(PropertyConstants.FORGE_HIGH_QUALITY, totalWeights[quality]);
				}
				allWeight += totalWeights[quality];
				totalMinQuality = quality;
			}
		}
		int sumPercent = 0;
		for (int quality = totalMinQuality + 1; quality <= maxQuality; quality++)
		{
			if (totalWeights[quality] > 0f)
			{
				int percent = (int)(totalWeights[quality] * 100f / allWeight);
				this.lblChancesValue[quality].text = percent + "%";
				sumPercent += percent;
			}
		}
		// totalMinQuality stays 0 when no slot has a material config, and every label then keeps
		// "0%".
		if (totalMinQuality >= minQuality)
		{
			this.lblChancesValue[totalMinQuality].text = (100 - sumPercent) + "%";
		}
	}
	
	private void setBonus()
	{
		this.hideBonus();
		// Every buff config sharing this equipment's class is applied; each config carries one
		// EQUIP_QUALITY and fills that column.
		List<EquipGDS> equipmentBuffGDSList = GDSManager.Instance.equipmentBuffGDS.FindAll((EquipGDS e) => e.EQUIP_CLASS == this.equipVO.equipmentGDS.EQUIP_CLASS);
		if (equipmentBuffGDSList != null)
		{
			foreach (EquipGDS data in equipmentBuffGDSList)
			{
				float[][] MATERIAL_BUFFS;
				data.ParseMaterialBuff(out MATERIAL_BUFFS);
				this.setBuff(MATERIAL_BUFFS, data);
			}
		}
	}
	
	/// <summary>
	/// Each entry is [propType, value], and entries with propType of zero or below are skipped.
	/// bonusIndex restarts at 0 for each config, so row i shows the i-th positive buff of every
	/// config, and the row name is overwritten by each config in turn. At most lblBouns.Count
	/// positive entries fit per config.
	/// </summary>
	private void setBuff(float[][] MATERIAL_BUFFS, EquipGDS equipmentBuffGDS)
	{
		if (MATERIAL_BUFFS != null)
		{
			int bonusIndex = 0;
			int lblBounsLength = this.lblBouns[0].Length;
			foreach (float[] input in MATERIAL_BUFFS)
			{
				int propType = (int)input[0];
				if (propType > 0)
				{
					float propValue = input[1];
					string propTypeName = Utils.getPropertyName(propType);
					int isPercent = PropertyProxy.Instance.getPercent(propType);
					int quality = equipmentBuffGDS.EQUIP_QUALITY;
					this.lblBouns[bonusIndex][0].text = propTypeName;
					if (quality < this.lblBouns[bonusIndex].Length)
					{
						// The value has one decimal, so 2.5 shows as "2.5", and "%" is appended
						// only when getPercent returns 0. A quality at or past the row length is
						// not shown.
						this.lblBouns[bonusIndex][quality].text = string.Format("{0:N1}", propValue) + ((isPercent != 0) ? string.Empty : "%");
					}
					this.lblBouns[bonusIndex][0].transform.parent.gameObject.SetActive(true);
					bonusIndex++;
				}
			}
		}
	}
	
	private void hideBonus()
	{
		foreach (UILabel[] data in this.lblBouns)
		{
			// Hides the parent of each row's name label; setBuff shows the rows it fills again.
			data[0].transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Instant gold is the discounted gold for the craft time plus gold for any missing silver,
	/// floored. Example: with a cost of 1000 silver and 600 held, the silver part is
	/// res2Gold("Silver", 400); with 1200 held it is 0.
	/// </summary>
	public void setSliverValue()
	{
		this.lblSliverValue.text = PlayerProxy.Instance.GetSilver();
		EquipProxy.Instance.setSilver(this.lblCraftSliver, this.equipVO.equipmentGDS.EQUIP_SLIVER);
		float silverGold = (PlayerProxy.Instance.Silver >= this.equipVO.equipmentGDS.EQUIP_SLIVER) ? 0f : Utils.res2Gold("Silver", (float)(this.equipVO.equipmentGDS.EQUIP_SLIVER - PlayerProxy.Instance.Silver));
		float timeGold = Utils.getDiscountGold(Utils.res2Gold("Time", (float)this.craftTime));
		this.instantGoldValue = Utils.floorToInt(timeGold + silverGold);
		Debug.Log("-----instant gold:" + this.instantGoldValue + ",timeGold:" + timeGold + ",silverGold:" + silverGold);
		this.lblInstantGold.text = ExtraMethods.FormatWithComma(this.instantGoldValue);
		// Lays out each cost label and icon against its background's width once the text has
		// changed.
		Utils.ConnectLabelAndIco(this.instantBG.width, this.goldIco, this.lblInstantGold, 5);
		Utils.ConnectLabelAndIco(this.craftBG.width, this.sliverIco, this.lblCraftSliver, 5);
	}
	
	private void disableCraftButtons()
	{
		// The buttons are found as the parents of their label objects.
		Utils.disabledButton(this.lblInstant.transform.parent.GetComponent<UIButton>());
		Utils.disabledButton(this.lblCraft.transform.parent.GetComponent<UIButton>());
		if (!this.isShowBussyToaster)
		{
			this.isShowBussyToaster = true;
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict["name"] = EquipProxy.Instance.getEquipName(this.equipVO.EquipClass);
			ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.equipment.enter_other_busy", dict), "common_tanhao", 0f);
		}
	}
	
	private void enableCraftButtons()
	{
		Utils.enabledButton(this.lblInstant.transform.parent.GetComponent<UIButton>());
		Utils.enabledButton(this.lblCraft.transform.parent.GetComponent<UIButton>());
	}
	
	public void OnClickStorageBox()
	{
		// Hides this window before the material window opens.
		GKFrameManager.Instance.Hide(base.window.id);
		EquipProxy.Instance.switchToMaterialWindow();
	}
	
	public void OnClickMaterial(GameObject go)
	{
		// The clicked object's name must be a slot index number, since Convert.ToInt32 throws on
		// other text.
		int index = Convert.ToInt32(go.name);
		// Locked slots ignore clicks, a second click closes an open panel, and a slot with no
		// recipe entry does nothing.
		if (this.materialLocks[index].activeSelf)
		{
			return;
		}
		if (this.selectMaterial.activeSelf)
		{
			this.hideSelectMaterial();
		}
		else
		{
			int[] material = this.getEquipMaterialFromIndex(index);
			if (material != null)
			{
				this.showSelectMaterial(material);
			}
		}
	}
	
	public void OnClickInstant()
	{
		// A full equipment storage stops the request and shows the slot-unlock prompt.
		if (EquipProxy.Instance.isEquipmentSlotFull())
		{
			EquipProxy.Instance.showStorageboxSlotUnlock();
		}
		else
		{
			int material0 = (this.equipMaterialGDSs[0] == null) ? 0 : this.equipMaterialGDSs[0].MATERIAL_ID;
			int material1 = (this.equipMaterialGDSs[1] == null) ? 0 : this.equipMaterialGDSs[1].MATERIAL_ID;
			int material2 = (this.equipMaterialGDSs[2] == null) ? 0 : this.equipMaterialGDSs[2].MATERIAL_ID;
			int material3 = (this.equipMaterialGDSs[3] == null) ? 0 : this.equipMaterialGDSs[3].MATERIAL_ID;
			// Sends the four slot material ids (0 for a locked slot) and the gold computed in
			// setSliverValue. The callback opens the detail dialog for the new equipment id, and
			// isDoingWork is cleared as soon as the request is sent, not in the callback.
			NetProxy.Instance.OnEquipmentInstantCraft(this.equipVO.equipmentGDS.EQUIP_CLASS, material0, material1, material2, material3, Convert.ToInt32(this.instantGoldValue), delegate(long equipId)
			{
				EquipmentDetailData detailData = new EquipmentDetailData();
				detailData.equipVO = EquipProxy.Instance.getPlayerEquipVO(equipId);
				detailData.type = 1;
				GKFrameManager.Instance.Hide(this.window.id);
				GKFrameManager.Instance.Show("equip_detail_dialog", "equip_detail_content", detailData, "transformwindow");
			});
			this.isDoingWork = false;
		}
	}
	
	/// <summary>
	/// Checks run in this order: enough silver, free equipment storage, then a busy worker, which
	/// opens the quick shop and crafts from its callback; otherwise crafting starts at once.
	/// </summary>
	public void OnClickCraft()
	{
		if (PlayerProxy.Instance.Silver < this.equipVO.equipmentGDS.EQUIP_SLIVER)
		{
			GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.equipment.silver_not_enough"), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
		}
		else if (EquipProxy.Instance.isEquipmentSlotFull())
		{
			EquipProxy.Instance.showStorageboxSlotUnlock();
		}
		else if (this.workerBussy.gameObject.activeSelf)
		{
			GKView.QuickShopVO shopVO = new GKView.QuickShopVO(this.worker, 0L, 0L, 0L, 0L, delegate(GKView.QuickShopVO vo, int gold)
			{
				this.OnEquipmentCraft();
			}, 0, 0, 0, 0);
			QuickWindow.instance.Show("quick_shop", shopVO);
		}
		else
		{
			this.OnEquipmentCraft();
		}
	}
	
	public void OnClickMore()
	{
		// EQUIP_OUTER picks the source screen: 2 opens item navigation at tab 5, 1 opens the
		// payment view for the activity monster id, and any other value opens the material source
		// dialog for this window.
		int category = this.equipVO.equipmentGDS.EQUIP_OUTER;
		if (2 == category)
		{
			GKFrameManager.Instance.Show("itemnavigationdialog", "item_navigation", 5, "popbigtabwindow");
		}
		else if (1 == category)
		{
			int monster_id = EquipProxy.Instance.getActivityMonsterID(this.equipVO.equipmentGDS);
			if (monster_id > 0)
			{
				Utils.ShowPaymentView(IAPViewTypeConstants.FUNCTION, monster_id);
			}
			else
			{
				Debug.Log("EquipClassGDS: " + this.equipVO.equipmentGDS.EQUIP_CLASS + " EQUIP_GROUP error!");
			}
		}
		else
		{
			GKFrameManager.Instance.Show("equipmaterialgetview_dialog", "equipmaterialgetview_content", base.window.id, "bigtransformwindow");
		}
	}
	
	/// <summary>
	/// id is the material id picked in the selection panel. The item must be owned in at least the
	/// slot's required count. Passing a null config makes setMaterialDatas look it up by the item
	/// id, and the chances and panel highlights then follow the new material.
	/// </summary>
	public void clickItem(string id)
	{
		if (this.currSelectMaterialIndex >= 0)
		{
			int index = this.currSelectMaterialIndex;
			GKClient.ItemVO item = ItemProxy.Instance.getPlayerItemVO(Convert.ToInt32(id));
			int[] craftMaterial = this.getEquipMaterialFromIndex(index);
			// The open slot always has a recipe entry, because showSelectMaterial is only reached
			// through one.
			int count = craftMaterial[2];
			if (item != null)
			{
				if (item.count >= count)
				{
					this.setMaterialDatas(item, index, count, null);
					this.setChances();
					foreach (EquipCraftingMaterial data in this.materialItems)
					{
						data.setSelect(data.Id == item.id);
					}
					return;
				}
			}
			ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("equipment.material_not_enough"), "common_tanhao", 0f);
		}
	}
	
	public void OnClickHelp()
	{
		this.lblHelp.gameObject.SetActive(false);
		this.helpContent.Show();
	}
	
	public void OnClickSelectMaterialMask()
	{
		this.hideSelectMaterial();
	}
	
	/// <summary>
	/// Sends the same four slot ids as the instant craft, without gold or a callback.
	/// </summary>
	private void OnEquipmentCraft()
	{
		SoundManager.Instance.PlaySound("sfx_blacksmith", null, 0, false);
		int material0 = (this.equipMaterialGDSs[0] == null) ? 0 : this.equipMaterialGDSs[0].MATERIAL_ID;
		int material1 = (this.equipMaterialGDSs[1] == null) ? 0 : this.equipMaterialGDSs[1].MATERIAL_ID;
		int material2 = (this.equipMaterialGDSs[2] == null) ? 0 : this.equipMaterialGDSs[2].MATERIAL_ID;
		int material3 = (this.equipMaterialGDSs[3] == null) ? 0 : this.equipMaterialGDSs[3].MATERIAL_ID;
		NetProxy.Instance.OnEquipmentCraft(this.equipVO.equipmentGDS.EQUIP_CLASS, material0, material1, material2, material3);
		this.isDoingWork = false;
	}
	
	/// <summary>
	/// Lists every material of the slot's type, using config item data for materials the player
	/// lacks. materialItems needs at least as many entries as that list. The slot's config is never
	/// null here, because locked slots never open the panel.
	/// </summary>
	private void showSelectMaterial(int[] material)
	{
		this.selectMaterial.SetActive(true);
		int materialIndex = material[0];
		int materialType = material[1];
		int materialCount = material[2];
		List<MaterialGDS> materialGDSList = GDSManager.Instance.GetMaterialsGDSByType(materialType);
		int materialItemIndex = 0;
		foreach (MaterialGDS data in materialGDSList)
		{
			GKClient.ItemVO item = ItemProxy.Instance.getPlayerItemVO(data.MATERIAL_ID);
			if (item == null)
			{
				item = ItemProxy.Instance.getGdsItemVO(data.MATERIAL_ID);
			}
			this.materialItems[materialItemIndex].initUI(this.selectMaterial.transform);
			this.materialItems[materialItemIndex].setData(this.selectMaterial.transform, item);
			this.materialItems[materialItemIndex].setSelect(data.MATERIAL_ID == this.equipMaterialGDSs[materialIndex].MATERIAL_ID);
			materialItemIndex++;
		}
		this.currMaterialName.text = EquipProxy.Instance.getMaterialTypeName(this.equipMaterialGDSs[materialIndex]);
		this.currSelectMaterialIndex = materialIndex;
	}
	
	/// <summary>
	/// Resetting the index makes later clickItem calls do nothing until a slot is opened again.
	/// </summary>
	private void hideSelectMaterial()
	{
		this.selectMaterial.SetActive(false);
		this.currSelectMaterialIndex = -1;
	}
	
	/// <summary>
	/// Matches a recipe entry by its slot field, not its array position, and returns null when no
	/// entry names the slot.
	/// </summary>
	private int[] getEquipMaterialFromIndex(int index)
	{
		int[] material = null;
		if (this.equipVO.EQUIP_MATERIAL != null)
		{
			int[][] iArray = this.equipVO.EQUIP_MATERIAL;
			foreach (int[] data in iArray)
			{
				if (data[0] == index)
				{
					material = data;
					break;
				}
			}
		}
		return material;
	}
	
	/// <summary>
	/// A null item locks the slot and sets its count to 0. Otherwise the config comes from the
	/// argument or from a lookup by item id, and the icon loads asynchronously.
	/// </summary>
	private void setMaterialDatas(GKClient.ItemVO itemVO, int index, int count, MaterialGDS materialGDS)
	{
		if (itemVO == null)
		{
			this.materialTextures[index].mainTexture = null;
			this.qualityTextures[index].mainTexture = null;
			this.lblMaterialNumbers[index].gameObject.SetActive(false);
			this.materialLocks[index].SetActive(true);
			this.equipMaterialGDSs[index] = null;
			this.materialCount[index] = 0;
		}
		else
		{
			if (materialGDS == null)
			{
				this.equipMaterialGDSs[index] = GDSManager.Instance.equipmentMaterialGDS[itemVO.id];
			}
			else
			{
				this.equipMaterialGDSs[index] = materialGDS;
			}

			ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), delegate(Texture2D receive)
			{
				this.materialTextures[index].mainTexture = receive;
			}, this.materialTextures[index].gameObject);

			// The count is met when the item count reaches it or crafting is in progress. The
			// slot's config stays set when the count falls short, so setChances still weighs it
			// and craft requests still send its id.
			if (itemVO.count >= count || craftStatus == 1)
			{
				ImageEffect.TurnNormal(this.materialTextures[index]);
				this.materialCount[index] = count;
				this.qualityTextures[index].mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemVO);
				this.qualityTextures[index].color = Utils.getQualityColor(this.equipMaterialGDSs[index].MATERIAL_QUALITY);
			}
			else
			{
				ImageEffect.TurnGray(this.materialTextures[index]);
				this.materialCount[index] = 0;
				this.qualityTextures[index].mainTexture = null;
			}
			// Shows "held/needed" such as "3/5", or only the needed count while crafting.
			this.lblMaterialNumbers[index].text = (this.craftStatus == 1) ? count.ToString() : (itemVO.count + "/" + count);
			this.lblMaterialNumbers[index].gameObject.SetActive(true);
			this.materialLocks[index].SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns the first slot still at -1, or -1 when every slot has been filled.
	/// </summary>
	private int getNotSetMaterialIndex()
	{
		int result = -1;
		for (int i = 0; i < this.materialCount.Length; i++)
		{
			if (this.materialCount[i] < 0)
			{
				result = i;
				break;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Loops every effect tween and the equipment colour tween. Child objects named material_fg_i
	/// and material_fire_i must exist for each slot, and their effects show only for slots whose
	/// icon texture is set.
	/// </summary>
	public void playCaraftingAnimation()
	{
		this.animation.SetActive(true);
		UI2DSpriteAnimation anim = this.animation.transform.Find("equipment_fire").GetComponentInChildren<UI2DSpriteAnimation>();
		anim.Play();
		TweenAlpha[] fgAnimArray = this.animation.GetComponentsInChildren<TweenAlpha>();
		foreach (TweenAlpha data in fgAnimArray)
		{
			data.style = UITweener.Style.Loop;
			data.Play();
		}
		TweenColor equipColor = this.equipTexture.GetComponent<TweenColor>();
		equipColor.style = UITweener.Style.Loop;
		equipColor.Play();
		int arrayLength = this.materialTextures.Length;
		for (int i = 0; i < arrayLength; i++)
		{
			Transform fg = this.animation.transform.Find("material_fg_" + i);
			Transform fire = this.animation.transform.Find("material_fire_" + i);
			if (this.materialTextures[i].mainTexture != null)
			{
				fg.gameObject.SetActive(true);
				TweenAlpha tween = fg.GetComponent<TweenAlpha>();
				tween.style = UITweener.Style.Loop;
				equipColor.Play();
				fire.gameObject.SetActive(true);
				UI2DSpriteAnimation animComponent = fire.GetComponent<UI2DSpriteAnimation>();
				animComponent.Play();
			}
			else
			{
				fg.gameObject.SetActive(false);
				fire.gameObject.SetActive(false);
			}
		}
	}
	
	public void stopCaraftingAnimation()
	{
		// Tweens are switched to Once rather than stopped, so each finishes its current cycle and
		// ends. The effects are hidden first, so the fire's animation is looked up among inactive ones.
		this.animation.SetActive(false);
		UI2DSpriteAnimation anim = this.animation.transform.Find("equipment_fire").GetComponentInChildren<UI2DSpriteAnimation>(true);
		anim.Pause();
		TweenAlpha[] fgAnimArray = this.animation.GetComponentsInChildren<TweenAlpha>();
		foreach (TweenAlpha data in fgAnimArray)
		{
			data.style = UITweener.Style.Once;
		}
		TweenColor equipColor = this.equipTexture.GetComponent<TweenColor>();
		equipColor.style = UITweener.Style.Once;
		int arrayLength = this.materialTextures.Length;
		for (int i = 0; i < arrayLength; i++)
		{
			// Only slots with a texture are handled here; effects for the other slots were already
			// hidden when the animation was started.
			if (this.materialTextures[i].mainTexture != null)
			{
				Transform fire = this.animation.transform.Find("material_fire_" + i);
				Transform fg = this.animation.transform.Find("material_fg_" + i);
				fg.gameObject.SetActive(false);
				TweenAlpha tween = fg.GetComponent<TweenAlpha>();
				tween.style = UITweener.Style.Once;
				equipColor.Play();
				fire.gameObject.SetActive(false);
				UI2DSpriteAnimation animComponent = fire.GetComponent<UI2DSpriteAnimation>();
				animComponent.Pause();
			}
		}
	}
}
