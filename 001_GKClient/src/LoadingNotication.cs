/*
 * The constructor picks the name: the int form posts LOADING with a percentage, and the
 * parameterless form posts LOADING_OK with Percent left at 0.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class LoadingNotication : Notification
{
	public const string LOADING = "loadingNotification";
	public const string LOADING_OK = "LOADING_OK";
	public LoadingNotication(int percent) : base(LOADING)
	{
		Percent = percent; 
	}
	
	public LoadingNotication() : base(LOADING_OK)
	{
		
	}
    /// <summary>
    /// Starts empty rather than null, and neither constructor sets it.
    /// </summary>
    public string loadingTip = string.Empty;
	public int Percent
	{
		get;
		private set;
	}
}
