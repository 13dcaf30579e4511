/*
 * Mediates for PlayerItemListView. On creation it clears the view and fills it with the backpack
 * items, optionally filtered and configured by a PlayerItemData. It then reacts to three
 * notifications: an item count change refreshes one entry or rebuilds the list, an update to the
 * castle building rebuilds the list, and closing the "alert" window re-enables the use button.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;

public class PlayerItemListMediator : GKContentMediator
{
    public const string NAME = "PlayerItemListMediator";

    public PlayerItemListMediator(object viewComponent) : base(NAME, viewComponent) { }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        PlayerItemListView.clearData();
        // Without data the view shows all backpack items in plain mode. With data it also sets the
        // window title and applies the filters and mode.
        if (data == null)
        {
            PlayerItemListView.initData(ItemProxy.Instance.getBackPackShowItems());
        }
        else
        {
            SetTitle(I18n.T("player.item.title"));
            PlayerItemListView.initData(ItemProxy.Instance.getBackPackShowItems(), (PlayerItemData)data);
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>> {
			{"player_item_change", ChangePlayerItem},
			{"UpdateBuildingNotication", UpdateBuilding},
            {"CloseWindowNotication", updateButton}
		};
    }

    public void ChangePlayerItem(INotification obj)
    {
        if (PlayerItemListView != null && PlayerItemListView.gameObject.activeSelf)
        {
            ItemNotication item = (ItemNotication)obj;
            ItemVO iv = PlayerItemListView.getItem(item.item.id);
            // An item missing from the current list, or one whose count dropped to zero, changes
            // which items the list holds, so the whole list is rebuilt. Otherwise only the stored
            // count is updated and the rows are reloaded.
            if (iv == null || item.item.count == 0)
            {
                PlayerItemListView.resetListView(ItemProxy.Instance.getBackPackShowItems());
            }
            else
            {
                iv.count = item.item.count;
                PlayerItemListView.setChangeItem();
            }

        }
    }

    void UpdateBuilding(INotification obj)
    {
        if (PlayerItemListView != null && PlayerItemListView.gameObject.activeSelf && obj != null)
        {
            UpdateBuildingNotication building = (UpdateBuildingNotication)obj;
            // Only updates to the castle building trigger a rebuild.
            if (building.BuildingVO != null && building.BuildingVO.type_id == (int)BuildingConstants.CASTLE)
                PlayerItemListView.resetListView(ItemProxy.Instance.getBackPackShowItems());
        }
    }
    void updateButton(INotification obj)
    {
        if (PlayerItemListView != null)
        {
            CloseWindowNotication wind = (CloseWindowNotication)obj;
            // Re-enables the use button, which clickItemUse disables before using or sending an
            // item.
            if (wind.ID == "alert")
                Utils.enabledButton(PlayerItemListView.btn_use);
        }
    }
    public PlayerItemListView PlayerItemListView
    {
        get
        {
            return ViewComponent as PlayerItemListView;
        }
    }
}
