/*
 * Always posts UPDATE_MENU_LIST_TITLE with a list of title strings. It keeps the caller's list
 * reference, so later changes to that list are visible to receivers.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class UpdateMenuListTitleNotification:Notification
{
	public const string UPDATE_MENU_LIST_TITLE = "UpdateMenuListTitleNotification";
    public List<string> titles;
	public UpdateMenuListTitleNotification(List<string> titles) : base(UPDATE_MENU_LIST_TITLE)
	{
		this.titles = titles;
	}
}
