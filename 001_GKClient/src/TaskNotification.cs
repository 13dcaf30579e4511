/*
 * Carries a TaskVO under a caller-chosen name such as TASK_GOTO; the name is the second
 * constructor argument.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class TaskNotification:Notification
{
	public TaskNotification (TaskVO taskVO, string notiName) : base(notiName)
	{
		this.taskVO = taskVO;
	}

	public const string TASK_GOTO = "TASK_GOTO";

    public TaskVO taskVO;
}
