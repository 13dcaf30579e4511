/*
 * Always posts SHOW_RESOURCE with a list of long values, which is kept as the caller's list
 * reference.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class ShowResourceNotification: Notification
{
	public const string SHOW_RESOURCE = "ShowResourceNotification";
    public List<long> buildList;

	public ShowResourceNotification(List<long> buildList) : base(SHOW_RESOURCE)
	{
		this.buildList = buildList;
	}
}
