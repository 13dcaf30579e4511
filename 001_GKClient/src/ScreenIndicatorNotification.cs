using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

/// <summary>
/// The bool overload sets the flags and leaves cur_count at 0; the int overload sets only
/// cur_count.
/// </summary>
public class ScreenIndicatorNotification: Notification
{
    public ScreenIndicatorNotification(string name, bool isCount, bool isNet = false) : base(name)
    {
        this.isCount = isCount;
        this.isNet = isNet;
    }

    public ScreenIndicatorNotification(string name, int count) : base(name)
    {
        cur_count = count;
    }

	public const string SHOW_SCREEN_INDICATOR = "show_screen_indicator";
	public const string HIDE_SCREEN_INDICATOR = "hide_screen_indicator";
	public const string RESTART_SCREEN_INDICATOR = "restart_screen_indicator";
	
	public bool isCount;
	public bool isNet;
	public int cur_count;

}
