/*
 * Mediator tying the MenuList view to notifications. It subscribes to the menu's close event,
 * which hides the circle menu. It also routes two notification names to handlers that refresh the
 * menu title and the map-explore item.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class MenuListMediator : Mediator
{
    public const string NAME = "MenuListMediator";

    public MenuListMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        MenuList.closeHandler += CloseHandler;
    }

    public override void OnRemove()
    {
        
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        // Each key is a notification name mapped to the handler that receives it.
        IDictionary<string, Action<INotification>> dict = new Dictionary<string, Action<INotification>>();
        dict.Add("UpdateMenuListTitleNotification", UpdateMenuListTitle);
        dict.Add("update_mapexplore_point", UpdateExplorePoint);
        return dict;
    }

    void UpdateMenuListTitle(INotification obj)
    {
        UpdateMenuListTitleNotification val = obj as UpdateMenuListTitleNotification;
        MenuList.UpdateTitle(val.titles);
    }

    void UpdateExplorePoint(INotification obj)
    {
        MenuListItem item = MenuList.GetMenuItemByIcoName("ico_mapexploer");
        // Refreshes only when the map-explore item exists and the menu is active, using the
        // coordinates of the menu's current itemVO.
        if (item != null && MenuList.gameObject.activeInHierarchy)
        {
            if (item.lblDesc != null)
            {
                item.lblDesc.text = MapFogProxy.Instance.GetExploreDesc(MenuList.itemVO.x, MenuList.itemVO.y);
            }
            
            if (item.icoMask != null)
            {
                MapFogProxy.Instance.ProcessIco(item.icoMask);
            }
        }
    }

    void CloseHandler() {
        CircleMenuProxy.Instance.HideMenu();
    }

    public MenuList MenuList {
        get
        {
            // The as cast yields null when the view component is not a MenuList.
            return base.ViewComponent as MenuList;
        }
    }
}
