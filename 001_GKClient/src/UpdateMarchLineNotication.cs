/*
 * Always posts FINISH_MARCH_LINE with one MarchLineVO, stored in marchLine as passed.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class UpdateMarchLineNotication:Notification
{
	public UpdateMarchLineNotication (MarchLineVO marchLine) : base(FINISH_MARCH_LINE)
	{
		this.marchLine = marchLine;
	}

	public MarchLineVO marchLine;
	public const string FINISH_MARCH_LINE = "finish_march_line";
}
