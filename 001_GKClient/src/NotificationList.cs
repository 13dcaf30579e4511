/// <summary>
/// Names of notifications that mediators listen for by the member's name (ToString), so each
/// member is spelt as the notification is sent.
/// </summary>
public enum NotificationList
{
    player_status_change,
    player_avatar_change,
    player_item_change,
    player_equip_change,
    cityStateUpdate,
    CloseWindowNotication,
}
