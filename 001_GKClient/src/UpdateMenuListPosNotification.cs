/*
 * Always posts UPDATE_MENU_LIST_POS with a Vector3 position and an untyped object; both arguments
 * are required and have no defaults.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class UpdateMenuListPosNotification:Notification
{
	public const string UPDATE_MENU_LIST_POS = "UpdateMenuListPosNotification";
    public Vector3 pos;
    public object obj;
    public UpdateMenuListPosNotification(Vector3 pos, object obj) : base(UPDATE_MENU_LIST_POS)
    {
        this.pos = pos;
        this.obj = obj;
    }
}
