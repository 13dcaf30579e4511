using System;
using SELSAVIO.MVC;

/// <summary>
/// Sent on the device's back key; action runs only when no window handled the key.
/// </summary>
public class BackButtonNotication : Notification
{
	public const string ANDROID_KEY_BACK = "android_key_back";

	public Action action;

	public BackButtonNotication(string notiName, Action action) : base(notiName)
	{
		this.action = action;
	}
}
