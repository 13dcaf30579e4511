/*
 * Always posts UPDATE_MENU_LIST with a single MenuItemVO in itemVO. Unlike
 * ShowMenuListNotification, it carries no position or extra object.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;
using GKView;

public class UpdateMenuListNotification:Notification
{
    public const string UPDATE_MENU_LIST = "UpdateMenuListNotification";

    public MenuItemVO itemVO;
    public UpdateMenuListNotification(MenuItemVO itemVO) : base(UPDATE_MENU_LIST)
    {
        this.itemVO = itemVO;
    }
}
