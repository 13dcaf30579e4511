/*
 * Carries one name string under a caller-supplied notification name; RESOURCE_HELP_NOTICE is the
 * only name constant defined here.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class MarketNotification : Notification
{
	public MarketNotification(string noti, string name) : base(noti)
	{
	    this.name = name;
	}

	public const string RESOURCE_HELP_NOTICE = "RESOURCE_HELP_NOTICE";

    public string name;
}
