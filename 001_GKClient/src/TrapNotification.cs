/*
 * Always posts RERAIR_DEFENSE_TIME with a time given as a string and stored in s_Time.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class TrapNotification:Notification
{
	public TrapNotification(string time) : base(RERAIR_DEFENSE_TIME)
	{
		s_Time=time;
	}

	public const string RERAIR_DEFENSE_TIME="RERAIR_DEFENSE_TIME";

    public string s_Time;
}
