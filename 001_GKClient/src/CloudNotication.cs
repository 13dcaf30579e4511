using System;
using SELSAVIO.MVC;

/// <summary>
/// Carries the action to run once the cloud transition that hides the city or the map is done.
/// </summary>
public class CloudNotication : Notification
{
	public const string HIDE_CLOUD = "hide_cloud";
	public const string HIDE_MAP = "hideMapNotification";
	public const string HIDE_CITY = "hideCityNotification";

	public Action callback;

	public CloudNotication(string notiName, Action callback) : base(notiName)
	{
		this.callback = callback;
	}
}
