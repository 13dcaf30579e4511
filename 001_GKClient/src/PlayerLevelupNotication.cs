/*
 * Carries a target level, to, under a caller-chosen name such as PLAYER_LEVELUP.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class PlayerLevelupNotication:Notification
{
	public PlayerLevelupNotication(string notiName, int to) : base(notiName)
	{
		this.to = to;
	}
	public int to;
	/// <summary>
	/// These are static, not const, so they cannot be used as switch case labels.
	/// </summary>
	public static string PLAYER_LEVELUP = "playerlevelup";
	public static string CHECK_NEXT_LEVELUP = "playernextlevelup";
}
