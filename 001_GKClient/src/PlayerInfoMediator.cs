/*
 * Mediates the player-info window: it takes the player VO on creation, sets the title and fills
 * the view, and for the local player it also asks the server for fresh data and refreshes once
 * that arrives. After that it maps status, avatar, city-state, window-close, item and equipment
 * notifications to view updates. Several of these run only for the own profile, and item changes
 * only for another player's profile.
 */
using System.Collections;
using System.Collections.Generic;
using SELSAVIO.I18N;
using UnityEngine;
using GKServer;
using SELSAVIO.MVC;

public class PlayerInfoMediator : GKContentMediator {

	public new const string NAME = "PlayerInfoMediator";
    /// <summary>
    /// VO given to OnCreate; later refreshes replace the view's own apivo, not this field.
    /// </summary>
    private ApiPlayerInfoVO apiv;

	public PlayerInfoMediator(object viewComponent) : base(NAME, viewComponent)
	{
		
	}

	public override void OnRegister()
	{
		base.OnRegister();
		
	}
	
	public override void OnRemove()
	{
		base.OnRemove();
        PlayerInfoView.clearInvokes();
	}

    protected override void OnCreate(object data)
    {
        // data must be an ApiPlayerInfoVO, since the direct cast throws for any other type.
        apiv = (ApiPlayerInfoVO)data;
		setPlayerInfoTitle(apiv.name, apiv.level);
        PlayerInfoView.initUI(apiv);
        PlayerInfoView.initData(apiv);
        // Local player only: the view has already been filled from the passed VO, and the server
        // fetch then swaps in the proxy's copy; the null check in the callback skips the refresh
        // if the view is gone by the time the response arrives.
        if (apiv.id == PlayerProxy.Instance.playerId)
        {
            //对方法包装一下,成函数
            NetProxy.Instance.getPlayerInfo(()=>
            {
                if (PlayerInfoView != null)
                {
                    PlayerInfoView.apivo = PlayerProxy.Instance.getApiPlayerInfoVO();
                    PlayerInfoView.setPlayerInfos();
                }
            });
        }
	}

	/**
	 * This Method Must Override for notications
	 **/ 
	public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests() {
		return new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>> {
			{ NotificationList.player_status_change.ToString(), UpdatePlayerStatus },
			{ NotificationList.player_avatar_change.ToString(), UpdatePlayerAvatar },
			{NotificationList.cityStateUpdate.ToString(),UpdatePlayerTitle},
            {NotificationList.CloseWindowNotication.ToString(),ShowPartile},
			{NotificationList.player_item_change.ToString() , UpdatePlayerItem },
            {NotificationList.player_equip_change.ToString(),UpdatePlayerEquip}
		};
	}

    private void ShowPartile(INotification obj)
    {
        CloseWindowNotication Closewindow = obj as CloseWindowNotication;
        if (PlayerInfoView != null)
        {
            // Only these three dialog IDs trigger the view's hide callback; closing any other
            // window is ignored.
            if (Closewindow.ID == "alliance_dialog" || Closewindow.ID == "throne_title_info_dialog" || Closewindow.ID == "playeritemdialog")
            {
                PlayerInfoView.hideCallBack();
            }
        }
    }

    /***
     * 刷新头像信息
     **/
    void UpdatePlayerStatus(INotification obj = null)
    {
        if (PlayerInfoView != null && PlayerInfoView.IsOwn)
        {
            PlayerInfoView.avatarView.setExp(PlayerProxy.Instance.CurrentExp, PlayerProxy.Instance.TotalExp);
            PlayerInfoView.avatarView.setPlayerAvatar();
            PlayerInfoView.avatarView.setPlayerName();

            // Equipment power is recomputed from EquipProxy and total power is read from
            // PlayerProxy, then both are written into the view's VO so later reads match the
            // labels, and pushed to the description view.
            int EquipmentPower = EquipProxy.Instance.equipmentsPower();
            PlayerInfoView.apivo.TotalPower = PlayerProxy.Instance.Power;
            PlayerInfoView.apivo.EquipmentPower = EquipmentPower;

            PlayerInfoView.descView.setEquipmentPower(PlayerInfoView.apivo.EquipmentPower, PlayerInfoView.apivo.TotalPower);
            setPlayerInfoTitle(PlayerProxy.Instance.Name, PlayerProxy.Instance.Level);
        }
    }

    void UpdatePlayerTitle(INotification noti)
    {
        if (PlayerInfoView!=null && PlayerInfoView.IsOwn)
        {
            // Fetches the whole VO again from the proxy before redrawing the title.
            PlayerInfoView.apivo= PlayerProxy.Instance.getApiPlayerInfoVO();
            PlayerInfoView.setPlayerTitle();
        }
    }

    void UpdatePlayerItem(INotification noti)
    {
        // Runs only when the view shows another player, not the own profile.
        if (PlayerInfoView != null && !PlayerInfoView.IsOwn)
        {
            PlayerInfoView.avatarView.setSendGift();
        }
    }

    /***
     * 刷新头像
     **/
    void UpdatePlayerAvatar(INotification obj = null)
    {
        // Closes the avatar picker only if it is open, and does nothing otherwise.
        if (PlayerInfoView != null && PlayerInfoView.changeAvatarView.gameObject.activeSelf)
        {
            PlayerInfoView.clickChangePlayerAvatarClose();
        }
    }

    void setPlayerInfoTitle(string name, int level)
    {
        // The window title text is set only while the view is active, but the title label is
        // passed to the view and the window resized either way.
        if (PlayerInfoView.gameObject.activeSelf)
        {
            SetTitle(name);
        }
        PlayerInfoView.setWindowTitle(getTitleLabel());
        PlayerInfoView.AfterResizeWindow();
    }
    void UpdatePlayerEquip(INotification noti)
    {
        if (PlayerInfoView != null && PlayerInfoView.IsOwn)
        {
            PlayerInfoView.updatePlayerEquip();
        }
    }

	public PlayerInfoView PlayerInfoView
	{
		// Null when the view component is not a PlayerInfoView; the handlers' null checks depend
		// on this.
		get { return ViewComponent as PlayerInfoView; }
	}
}
