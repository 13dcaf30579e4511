/*
 * Always posts SHOW_LIST with a show flag and a slot id. Both are private fields exposed through
 * read-only properties, so they are fixed after construction.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class ShowListNotication : Notification
{
	public ShowListNotication(bool showList, int slotId) : base(SHOW_LIST)
	{
		this.show = showList;
		this.slotId = slotId;
	}

	public int SlotId
	{
		get { return this.slotId; }
	}

	public bool Show
	{
		get { return this.show; }
	}

	private bool show;
    private int slotId;

	public const string SHOW_LIST = "ShowListNotication";
}
