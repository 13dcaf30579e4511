/*
 * Links PlayerLevelupView to the notification system. OnCreate expects the data to be a boxed int
 * level, and clears and rebuilds the view's rewards for it. OnRemove saves the view's level and
 * sends CHECK_NEXT_LEVELUP with the player's current level. It subscribes to no notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;

public class PlayerLevelupViewMediator : GKContentMediator
{
    new public const string NAME = "PlayerLevelupViewMediator";

    public PlayerLevelupViewMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    #region Lifecycle
    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnRemove()
    {
        base.OnRemove();
        PlayerProxy.Instance.savePlayerLevel(this.PlayerLevelupView.to);
        this.SendNotification(new PlayerLevelupNotication(PlayerLevelupNotication.CHECK_NEXT_LEVELUP, PlayerProxy.Instance.Level));
    }

    protected override void OnCreate(object data)
    {
        // The unboxing cast throws InvalidCastException when data is not a boxed int.
        int level = (int)data;
        this.PlayerLevelupView.clearData();
        this.PlayerLevelupView.initData(level);
    }

    #endregion

    #region Listeners
    #endregion

    #region IMediator Implementation

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>();
    }

    public PlayerLevelupView PlayerLevelupView
    {
        get { return ViewComponent as PlayerLevelupView; }
    }

    #endregion

}
