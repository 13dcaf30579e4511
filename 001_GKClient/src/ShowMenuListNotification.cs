/*
 * Always posts SHOW_MENU_LIST with a menu item, a Vector3 position and an optional untyped object.
 * That object defaults to null, so receivers must check and cast obj.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;
using GKView;

public class ShowMenuListNotification:Notification
{
	public const string SHOW_MENU_LIST = "ShowMenuListNotification";
    public MenuListItemVO itemVO;
    public Vector3 pos;
	public object obj;
    public ShowMenuListNotification(MenuListItemVO itemVO, Vector3 pos, object obj = null) : base(SHOW_MENU_LIST)
    {
        this.itemVO = itemVO;
        this.pos = pos;
		this.obj = obj;
    }
}
