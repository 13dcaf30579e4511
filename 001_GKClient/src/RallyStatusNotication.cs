/*
 * Carries rally status updates under a caller-chosen name, with an optional text array and an
 * optional resource string. The constants are the names defined for rally march updates, the
 * start, cancel and result of attacks and defences, ice fight failure, and alliance changes.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class RallyStatusNotication:Notification
{
	public RallyStatusNotication(string notiName, string[] text = null, string resString = null )
		: base(notiName)
	{
        this.text = text;
        this.resString = resString;
	}
    /// <summary>
    /// A call with a name and one string argument binds here, which sets resString and leaves text
    /// null. Calls with only a name, or with a string array, use the first constructor instead.
    /// </summary>
    public RallyStatusNotication(string notiName, string resString)
        : base(notiName)
    {
        this.resString = resString;
    }
    public string[] text; 
    public string resString;

    public const string UPDATE_RALLY_MARCH = "update_rally_march";
    public const string RALLY_DEFEND_NOTIFICATION = "rally_defendNotification";
    public const string RALLY_ATTACK_NOTIFICATION = "rally_attackNotification";
    public const string RALLY_ATTACK_START_NOTIFICATION = "rally_attack_startNotification";
    public const string RALLY_DEFEND_START_NOTIFICATION = "rally_defend_startNotification";
    public const string RALLY_ATTACK_CANCEL_NOTIFICATION = "rally_attack_cancelNotification";
    public const string RALLY_DEFEND_CANCEL_NOTIFICATION = "rally_defend_cancelNotification";
    public const string FIGHT_ICE_FALIED_NOTIFACTION = "fight_ice_failedNotification";
    public const string UPDATE_RALLY_NOTIFACTION = "update_rally_notification";
    public const string ALLIANCE_CHANGE_NOTIFACTION = "alliance_change_notifaction";
}
