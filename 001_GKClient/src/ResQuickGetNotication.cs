/*
 * Always posts RES_QUICK_GET with one ItemTypeConstants value, stored unchanged in itemType.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class ResQuickGetNotication: Notification
{
    public const string RES_QUICK_GET = "res_quick_get";
    public ItemTypeConstants itemType;
    public ResQuickGetNotication(ItemTypeConstants itemType) : base(RES_QUICK_GET)
    {
        this.itemType = itemType;
    }
}
