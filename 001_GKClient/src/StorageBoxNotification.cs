/*
 * A name-only notification with no payload; UPDATE_EQUIPMENT_SLOT is the only name constant
 * defined here.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class StorageBoxNotification: Notification
{
    public const string UPDATE_EQUIPMENT_SLOT = "update_equipment_slot";

	public StorageBoxNotification(string notiName) : base(notiName)
	{
		
	}
}
