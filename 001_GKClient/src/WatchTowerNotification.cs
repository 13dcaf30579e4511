/*
 * Always posts UPDATE_WATCH_TOWER with one ApiWatchTowerNotify, stored in watchtower_notify_attack
 * as passed.
 */
using UnityEngine;
using SELSAVIO.MVC;
using GKServer;

public class WatchTowerNotification : SELSAVIO.MVC.Notification {
    public const string UPDATE_WATCH_TOWER = "update_watch_tower";

    public ApiWatchTowerNotify watchtower_notify_attack;

    public WatchTowerNotification(ApiWatchTowerNotify watchtower_notify_attack) : base(UPDATE_WATCH_TOWER){
        this.watchtower_notify_attack = watchtower_notify_attack;
    }
    
}
