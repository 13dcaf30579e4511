/*
 * Always posts LOADING_MESSAGE with one message string, which is set in the constructor and
 * read-only afterwards.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class LoadingMessageNotication : Notification
{
    public const string LOADING_MESSAGE = "loadingMessageNotication";
    public LoadingMessageNotication(string message)
        : base(LOADING_MESSAGE)
	{
        Message = message;
	}

	public string Message
	{
		get;
		private set;
	}
}
