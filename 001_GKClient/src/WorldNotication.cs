/*
 * A name-only notification with no payload; ENTER_WORLD and EXIT_WORLD are the two names defined
 * here.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class WorldNotication:Notification
{
	public WorldNotication(string notiName) : base(notiName)
	{
		
	}

	public const string ENTER_WORLD = "enterworldNotification";
	public const string EXIT_WORLD = "exitworldnotification";
}
