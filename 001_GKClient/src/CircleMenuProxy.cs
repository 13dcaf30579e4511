/*
 * Relays requests to show or hide the circular menu list as notifications through the MVC facade,
 * and keeps no state of its own.
 */
using UnityEngine;
using SELSAVIO.MVC;
using GKView;

public class CircleMenuProxy : Proxy
{
    public const string NAME = "CircleMenuProxy";
    public CircleMenuProxy() : base(NAME, null)
    {
        
    }
    
    public override void OnRegister()
    {
        
    }
    
    public override void OnRemove()
    {
        
    }

    public static CircleMenuProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as CircleMenuProxy;
        }
    }

    public void ShowMenu(GKView.MenuListItemVO itemvo, Vector3 pos, object param)
    {
        // Item, screen position and caller parameter go unchanged into one notification for the
        // view that draws the menu.
        SendNotification(new ShowMenuListNotification(itemvo, pos, param));
    }

    public void HideMenu()
    {
        SendNotification(new DefaultNotication("hideMenuListNotification"));
    }

}
