/*
 * Carries a toaster message, an icon and a delay under a caller-chosen name.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class ToasterNotification : Notification
{
	/// <summary>
	/// str needs at least two elements: index 0 becomes strMsg and index 1 becomes strIcon, or
	/// construction throws.
	/// </summary>
	public ToasterNotification(string noti, string[] str, float delayTime = 0) : base(noti)
	{
		strMsg = str[0];
        strIcon = str[1];
        this.delayTime = delayTime;
	}

	public const string SHOW_TOASTER = "SHOW_TOASTER";

    public string strMsg;

    public string strIcon;

    public float delayTime;
}
