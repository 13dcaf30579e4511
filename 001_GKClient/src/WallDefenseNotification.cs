/*
 * Carries an int time under a caller-chosen name, and the time defaults to 0 when omitted.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class WallDefenseNotification:Notification
{
	public WallDefenseNotification(string name,int time = 0) : base(name)
	{
		s_Time =time;
	}

	public const string RERAIR_DEFENSE_TIME="repair_defense_time";

    public int s_Time;
}
