/*
 * Tabbed storage-box list for equipment, materials and gems, drawn as rows of cells through a
 * GKListView. The first InitStorageBoxData picks the tab, and the toggle handlers switch it
 * afterwards. Each switch rebuilds the data with getDataList, where each kind is padded with
 * sentinel empty or locked cells. Cells send clickItem and buyUnlockItem up to this view, which
 * forwards them to the handlers the mediator registers. The craft button opens the gem showcase on
 * the gem tab and the crafting board on the other tabs.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using GKClient;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using UnityEngine;

[RequireComponent(typeof(__RegisterMediator))]
[ContentID("equip_materials_content")]
[RegisterAttribute(typeof(StorageBoxListViewMediator))]
public class StorageBoxListView : GridItemListView
{
	/// <summary>
	/// NONE (-1) means no tab has been chosen yet. The other values are the ints the mediator
	/// passes in, with 0 for equipment.
	/// </summary>
	public enum StorageTAB
	{
		NONE = -1,
		EQUIPMENT,
		MATERIAL,
		GEM
	}

	public Action<GKClientVO> OnClickItemHandler;

	public Action OnClickLockHandler;

	public UIToggle tabEquip;

	public UILabel lblEquip;

	public UIToggle tabMaterials;

	public UILabel lblMaterials;

	public UIToggle tabGem;

	public UILabel lblGem;

	public UIButton btnCraft;

	public UILabel lblCraft;

	public GameObject aniCraft;

	public StorageBoxListView.StorageTAB CurrentTab
	{
		get;
		private set;
	}

	public void Awake()
	{
		base.Awake();
		// Starting at NONE lets the first InitStorageBoxData take its argument. Later calls keep
		// whichever tab is current.
		this.CurrentTab = StorageBoxListView.StorageTAB.NONE;
		this.lblEquip.text = I18n.T("storagebox.tab.equipment", null);
		this.lblMaterials.text = I18n.T("storagebox.tab.material", null);
		this.lblGem.text = I18n.T("storagebox.tab.gem", null);
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem(this.ItemForRowAtIndexPath);
	}

	public void InitStorageBoxData(int storageTab)
	{
		if (this.CurrentTab == StorageBoxListView.StorageTAB.NONE)
		{
			this.CurrentTab = (StorageBoxListView.StorageTAB)storageTab;
		}
		switch (this.CurrentTab)
		{
		case StorageBoxListView.StorageTAB.EQUIPMENT:
			this.tabEquip.value = true;
			this.tabMaterials.value = false;
			this.tabGem.value = false;
			break;
		case StorageBoxListView.StorageTAB.MATERIAL:
			this.tabEquip.value = false;
			this.tabMaterials.value = true;
			this.tabGem.value = false;
			break;
		case StorageBoxListView.StorageTAB.GEM:
			this.tabEquip.value = false;
			this.tabMaterials.value = false;
			this.tabGem.value = true;
			break;
		}
		this.setCraft();
		this.initData(this.getDataList());
	}

	/// <summary>
	/// The list view calls this for each visible row index, and the row's cells come from
	/// base.datas at that index.
	/// </summary>
	public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		ListGridItem listGridItem = this.initListViewCell(listView, index);
		listGridItem.addItemIntoGrid(base.datas[index]);
		return listGridItem;
	}

	/// <summary>
	/// Refreshes only while the equipment tab is showing. It passes false so the scroll position
	/// stays where it is.
	/// </summary>
	public void UpdateEquipmentData()
	{
		if (this.CurrentTab == StorageBoxListView.StorageTAB.EQUIPMENT)
		{
			this.RefreshData(this.getDataList(), false);
		}
	}

	private void RefreshData(List<GKClientVO> list, bool isReset = true)
	{
		// Rows are rebuilt before the empty warning and the reload, so both see the new data. The
		// craft button is then set for the current tab.
		this.formatDatas(list);
		this.setEmptyWarning();
		if (isReset)
		{
			this.listView.ResetPosition();
		}
		this.listView.ReloadData();
		this.setCraft();
	}

	public void OnSelectEquip()
	{
		// These handlers also run when a toggle turns off. Only a newly checked tab that differs
		// from the current one triggers a reload, which also scrolls back to the top.
		if (this.CurrentTab == StorageBoxListView.StorageTAB.EQUIPMENT)
		{
			return;
		}
		if (this.tabEquip.value)
		{
			this.CurrentTab = StorageBoxListView.StorageTAB.EQUIPMENT;
			this.RefreshData(this.getDataList(), true);
		}
	}

	public void OnSelectMaterials()
	{
		if (this.CurrentTab == StorageBoxListView.StorageTAB.MATERIAL)
		{
			return;
		}
		if (this.tabMaterials.value)
		{
			this.CurrentTab = StorageBoxListView.StorageTAB.MATERIAL;
			this.RefreshData(this.getDataList(), true);
		}
	}

	public void OnSelectGem()
	{
		if (this.CurrentTab == StorageBoxListView.StorageTAB.GEM)
		{
			return;
		}
		if (this.tabGem.value)
		{
			this.CurrentTab = StorageBoxListView.StorageTAB.GEM;
			this.RefreshData(this.getDataList(), true);
		}
	}

	public void OnCraft()
	{
		// The gem tab opens the gem showcase. The other tabs open the crafting board, which is
		// refused with a notice while a blacksmith upgrade is running.
		if (this.CurrentTab == StorageBoxListView.StorageTAB.GEM)
		{
			GKFrameManager.Instance.Show("gem_list_dialog", "gem_list_content", null, "bigtransformwindow");
		}
		else
		{
			if (EquipProxy.Instance.IsBlacksmithUpgrade())
			{
				GKAlert.Show(I18n.T("alert.notice.blacksmith.upgrading", null), I18n.T("common.notice", null), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
				return;
			}
			GKFrameManager.Instance.Hide("equip_materials_dialog");
			GKFrameManager.Instance.Show("equip_type_board_dialog", "equip_type_board_content", null, "popbigwindow");
		}
	}

	public void OnDestroy()
	{
		this.clearData();
	}

	/// <summary>
	/// clickItem and buyUnlockItem are the targets of StorageBoxItem's SendMessageUpwards calls.
	/// </summary>
	public void clickItem(GKClientVO vo)
	{
		if (this.OnClickItemHandler != null)
		{
			this.OnClickItemHandler(vo);
		}
	}

	public void buyUnlockItem()
	{
		if (this.OnClickLockHandler != null)
		{
			this.OnClickLockHandler();
		}
	}

	private void setCraft()
	{
		switch (this.CurrentTab)
		{
		case StorageBoxListView.StorageTAB.EQUIPMENT:
			this.btnCraft.normalSprite = "equip_crafting";
			this.lblCraft.text = I18n.T("common.craft", null);
			this.aniCraft.SetActive(true);
			break;
		case StorageBoxListView.StorageTAB.MATERIAL:
			this.btnCraft.normalSprite = "equip_crafting";
			this.lblCraft.text = I18n.T("common.craft", null);
			this.aniCraft.SetActive(true);
			break;
		case StorageBoxListView.StorageTAB.GEM:
			this.btnCraft.normalSprite = "gem_showcase";
			this.lblCraft.text = I18n.T("common.showcase", null);
			this.aniCraft.SetActive(false);
			break;
		}
	}

	public List<GKClientVO> getDataList()
	{
		// Returns null while the tab is still NONE.
		List<GKClientVO> result = null;
		if (this.CurrentTab == StorageBoxListView.StorageTAB.EQUIPMENT)
		{
			result = this.getEquipments();
		}
		else if (this.CurrentTab == StorageBoxListView.StorageTAB.MATERIAL)
		{
			result = this.getMaterials();
		}
		else if (this.CurrentTab == StorageBoxListView.StorageTAB.GEM)
		{
			result = this.getGems();
		}
		return result;
	}

	public List<GKClientVO> getMaterials()
	{
		return this.parseMaterials(ItemProxy.Instance.GetMaterialsList());
	}

	public List<GKClientVO> getEquipments()
	{
		return this.parseEquipments(EquipProxy.Instance.GetPlayerEquipments(), PlayerProxy.Instance.equipSlot);
	}

	public List<GKClientVO> getGems()
	{
		return this.parseGems(ItemProxy.Instance.GetPlayerGemList());
	}

	private List<GKClientVO> parseMaterials(List<ItemVO> materialsList)
	{
		List<GKClientVO> list = new List<GKClientVO>();
		foreach (ItemVO material in materialsList)
		{
			if (material.IsMaterial)
			{
				list.Add(material);
			}
		}
		// The padding is never 0: 4 - count % 4 gives 1 to 4. With 12 more, 6 materials get 14
		// empty cells for 20 in total, and 8 materials get 16 empty cells for 24.
		int rowPadding = 4 - list.Count % 4;
		for (int i = rowPadding + 12; i > 0; i--)
		{
			list.Add(new ItemVO(-9999, 0));
		}
		return list;
	}

	private List<GKClientVO> parseEquipments(List<EquipVO> equipList, int ownNum)
	{
		// The proxy's list is sorted in place before it is copied.
		EquipProxy.Instance.sorlEquipmentList(equipList);
		List<GKClientVO> list = new List<GKClientVO>();
		foreach (EquipVO equip in equipList)
		{
			list.Add(equip);
		}
		int cellCount = list.Count;
		// Adds empty cells until the player's owned slot count, ownNum, is reached.
		while (cellCount < ownNum)
		{
			list.Add(new EquipVO
			{
				ID = -9999
			});
			cellCount++;
		}
		// rowPadding is counted from the list after the empty fill. For example, 5 items with ownNum 10
		// gives 10 entries, rowPadding is 2, and 2 locked cells are added for 12 total. If there are
		// more items than ownNum, no empty cells are added and at most rowPadding locked cells follow.
		int rowPadding = 4 - list.Count % 4;
		int cellTotal = ownNum + rowPadding;
		while (cellCount < cellTotal)
		{
			list.Add(new EquipVO
			{
				ID = -99999
			});
			cellCount++;
		}
		return list;
	}

	private List<GKClientVO> parseGems(List<EquipGemVO> gemsList)
	{
		List<GKClientVO> list = new List<GKClientVO>();
		foreach (EquipGemVO gem in gemsList)
		{
			list.Add(gem);
		}
		// Gems are padded the same way as materials, with 13 to 16 empty cells.
		int rowPadding = 4 - list.Count % 4;
		for (int i = rowPadding + 12; i > 0; i--)
		{
			list.Add(new EquipGemVO(-9999, 0));
		}
		return list;
	}
}
