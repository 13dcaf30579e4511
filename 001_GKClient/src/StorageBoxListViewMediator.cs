/*
 * Mediator for the storage-box list. It sets the window title, opens the tab passed as create data
 * and handles cell clicks and locked-slot clicks. A cell click opens a detail content for the
 * current tab. A locked-slot click opens the get-and-use window for the equipment bag item. The
 * equipment-slot and equipped-change notifications refresh the equipment tab.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class StorageBoxListViewMediator : GKContentMediator
{
	public const string NAME = "StorageBoxListViewMediator";

	public StorageBoxListView StorageView
	{
		get
		{
			return (base.ViewComponent as StorageBoxListView);
		}
	}

	public StorageBoxListViewMediator(object viewComponent) : base("StorageBoxListViewMediator", viewComponent)
	{
	}

	public override void OnRegister()
	{
		base.OnRegister();
		this.StorageView.OnClickItemHandler += new Action<GKClientVO>(this.OnClickItem);
		this.StorageView.OnClickLockHandler += new Action(this.OnClickLock);
	}

	public override void OnRemove()
	{
		base.OnRemove();
		this.StorageView.OnClickItemHandler -= new Action<GKClientVO>(this.OnClickItem);
		this.StorageView.OnClickLockHandler -= new Action(this.OnClickLock);
	}

	protected override void OnCreate(object data)
	{
		this.SetTitle(I18n.T("common.storage_box", null));
		// Null data opens the equipment tab (0). Any other data must be a boxed int, or the
		// unboxing cast throws.
		int storageTab = (data == null) ? 0 : ((int)data);
		this.StorageView.InitStorageBoxData(storageTab);
	}

	private void OnClickItem(GKClientVO vo)
	{
		// Routes by the current tab. Materials open the materials tab content with the VO,
		// equipment is cast to EquipVO and wrapped in EquipInlayData, and gems open the combine
		// content.
		if (this.StorageView.CurrentTab == StorageBoxListView.StorageTAB.MATERIAL)
		{
			this.StorageView.window.ShowContent("equip_meterials_tab_content", vo);
		}
		else if (this.StorageView.CurrentTab == StorageBoxListView.StorageTAB.EQUIPMENT)
		{
			this.StorageView.window.ShowContent("equip_inlay_detail_content", new EquipInlayData((GKClient.EquipVO)vo, true));
		}
		else if (this.StorageView.CurrentTab == StorageBoxListView.StorageTAB.GEM)
		{
			this.StorageView.window.ShowContent("equip_materials_combine_content", vo);
		}
	}

	private void OnClickLock()
	{
		// A locked slot opens the get-and-use window for the equipment bag item.
		GetAndUseItemData param = new GetAndUseItemData(ItemProxy.Instance.getEquipBagItem(), null, string.Empty, null, null, null, true, null);
		QuickWindow.instance.Show("getanduse_item_content", param);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>
		{
			{
				"update_equipment_slot",
				delegate(INotification arg)
				{
					// Both notifications lead to the same refresh, which reloads only when the
					// equipment tab is showing.
					this.RefreshEquipTabView();
				}
			},
			{
				"player_equip_change",
				delegate(INotification arg)
				{
					this.RefreshEquipTabView();
				}
			}
		};
	}

	private void RefreshEquipTabView()
	{
		// Skips the refresh when the view is gone, for example after its GameObject has been
		// destroyed.
		if (this.StorageView != null)
		{
			this.StorageView.UpdateEquipmentData();
		}
	}
}
