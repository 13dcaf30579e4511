/*
 * A name-only notification with no payload; its defined names are SHOW_INDICATOR and
 * HIDE_INDICATOR.
 */
using UnityEngine;
using SELSAVIO.MVC;


public class NetIndicatorNotication:Notification
{
	public const string SHOW_INDICATOR = "show_indicator";
	public const string HIDE_INDICATOR = "hide_indicator";

	public NetIndicatorNotication (string notiName) : base(notiName)
	{
		
	}
	
}
