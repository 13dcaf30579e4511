/*
 * Switches the view to the world map. The incoming SearchMapNotification's fields are copied into
 * a new showMapNotification. If the city object is active, that is sent only from the
 * hideCityNotification callback, otherwise at once; menu hiding and the music swap always run
 * right away.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;

public class MapCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        // Precondition: the notification must be a SearchMapNotification, since the as-cast gives
        // null for any other type and the field reads below then throw.
        var noti = notification as SearchMapNotification;

        if (MainGame.Instance.city.gameObject.activeInHierarchy)
        {
            this.SendNotification(new CloudNotication("hideCityNotification", () => 
                {
            this.SendNotification(new SearchMapNotification("showMapNotification",noti.localX,noti.localY,noti.isShowMenu,noti.fromUI,noti.callback,noti.kid));
                }));
        }
        else
        {
            this.SendNotification(new SearchMapNotification("showMapNotification", noti.localX, noti.localY, noti.isShowMenu, noti.fromUI, noti.callback, noti.kid));
        }
        CircleMenuProxy.Instance.HideMenu();
        // The city track is stopped before the map track starts looping on the bgm channel.
        SoundManager.Instance.StopSound("mx_city");
        SoundManager.Instance.PlaySound("mx_map", "bgm", 0, true);
    }
}
