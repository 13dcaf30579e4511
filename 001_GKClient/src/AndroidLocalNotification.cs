using System;
using UnityEngine;

using Convert = System.Convert;

/// <summary>
/// Every call is forwarded to one Java plugin class and skipped when the static handle is null.
/// </summary>
class AndroidLocalNotification
{
	public enum NotificationExecuteMode
	{
		//Doing all attempt to execute local notification in time but can be a little later 
		Inexact,
		//executing notification exactly at assigned time 
		Exact,
		//executing local notification exactly even when device is being idle 
		ExactAndAllowWhileIdle
	}

	private static AndroidJavaClass pluginClass = new AndroidJavaClass("com.elvaza.rok.androidnotification.UnityNotificationManager");
	
	/** Create & launch a notification on android device.
	 * id = Notification id
	 * delay = Integer for the duration before the notification is fired in seconds
	 * title = String for the title of the notification
	 * message = String for the message of the notification
	 */
	public static void SendNotification(int id, int delay, string title, string message)
	{
		// Uses a white background, sound and lights on, vibration off, the platform icon and
		// inexact timing.
		SendNotification(id, delay, title, message, Color.white, true, false, true, GKPlatformConsts.ANDROID_NOTIFICATION_ICON, NotificationExecuteMode.Inexact);
	}


	/** Create & launch a notification on android device.
	 * id = Notification id
	 * delay = the duration before the notification is fired
	 * title = String for the title of the notification
	 * message = String for the message of the notification
	 */
	public static void SendNotification(int id, System.TimeSpan delay, string title, string message)
	{
		// Fractional seconds are truncated, so 1.9 s becomes 1. Unlike the int overload, this
		// passes an empty big icon.
		SendNotification(id, (int) delay.TotalSeconds, title, message, Color.white, true, false, true, string.Empty, NotificationExecuteMode.Inexact);
	}


	/** Create & launch a notification on android device.
	 * id = Notification id
	 * delay = the duration before the notification is fired in seconds
	 * title = String for the title of the notification
	 * message = String for the message of the notification
	 * sound = should the notification sound play
	 */
	public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = false, bool lights = true, string bigIcon = "", NotificationExecuteMode executeMode = NotificationExecuteMode.Inexact)
	{
		// Seconds become milliseconds (90 becomes 90000). The colour is packed as r*65536 + g*256
		// + b, so white gives 16777215. The message is passed twice.
		if (pluginClass != null)
			pluginClass.CallStatic("SetNotification", id, delay * 1000, title, message, message, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small", bgColor.r * 65536 + bgColor.g * 256 + bgColor.b, (int)executeMode);
	}


	/** Create & launch a notification on android device.
	 * id = Notification id
	 * delay = the duration before the notification is fired in seconds
	 * title = String for the title of the notification
	 * message = String for the message of the notification
	 * sound = should the notification sound play
	 */
	public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = false, bool lights = true, string bigIcon = "")
	{
		// Timeout is also converted to milliseconds and sits after the second message, unlike
		// SetNotification.
		if (pluginClass != null)
			pluginClass.CallStatic("SetRepeatingNotification", id, delay * 1000, title, message, message, timeout * 1000, sound ? 1 : 0, vibrate ? 1 : 0, lights ? 1 : 0, bigIcon, "notify_icon_small", bgColor.r * 65536 + bgColor.g * 256 + bgColor.b);
	}
	
	public static void CancelNotification(long id)
	{
		if (pluginClass != null)
			pluginClass.CallStatic("CancelNotification", Convert.ToInt32(id));
	}
	
	public static void ClearAllNotificationsInBar()
	{
		if (pluginClass != null)
			pluginClass.CallStatic("CancelAll");
	}

	/// <summary>
	/// Informs the plugin of the app state. 
	/// </summary>
	/// <param name="isAppRunning">app state</param>
	public static void SetAppRunning(bool isAppRunning)
	{
		if (pluginClass != null)
			pluginClass.CallStatic("SetAppRunning", isAppRunning);
	}
}
