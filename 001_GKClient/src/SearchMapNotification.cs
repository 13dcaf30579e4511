/*
 * Carries a map search target: local coordinates, a kid value, whether to show a menu, and an
 * optional callback.
 */
using UnityEngine;
using System;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class SearchMapNotification:Notification
{
	/// <summary>
	/// Always posts SEARCH_MAP. Only this form can set isTween, and fromUI stays false here.
	/// </summary>
	public SearchMapNotification (int localX, int localY, int kid, bool isShowMenu = true, bool isTween = false, Action callback = null) : base(SEARCH_MAP)
	{
		this.localX = localX;
		this.localY = localY;
		this.kid = kid;
		this.isShowMenu = isShowMenu;
		this.isTween = isTween;
		this.callback = callback;
	}

    /// <summary>
    /// localX and localY default to -1 when the caller gives no position.
    /// </summary>
    public SearchMapNotification(string notiName, int localX = -1, int localY = -1, bool isShowMenu = true, bool fromUI = false, Action callback = null, int kid = -1) : base(notiName)
    {

        this.localX = localX;
        this.localY = localY;
        this.isShowMenu = isShowMenu;
        this.fromUI = fromUI;
        this.callback = callback;
        this.kid = kid;
        // A kid of -1 means none was given, so the current GKGameVO.kid is used instead; passing
        // -1 explicitly has the same effect.
        if (this.kid == -1)
        {
            this.kid = GKGameVO.kid;
        }
    }
    public const string SEARCH_MAP = "searchMap";
    public const string MAP_COMMAND = "mapCommand";
    public const string SHOW_MAP = "showMapNotification";

    public int kid;			
	public int localX;
	public int localY;
	public bool isShowMenu;
	public bool isTween;
	public readonly bool fromUI;
	public Action callback;
}
