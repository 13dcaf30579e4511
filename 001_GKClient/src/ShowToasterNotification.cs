/*
 * Carries an untyped id under a caller-chosen name, such as the research-finish or hospital-finish
 * toaster constants; receivers must cast id.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class ShowToasterNotification: Notification
{
    public const string SHOW_RESEARCH_FINISH_TOASTER = "show_research_finish_toaster";
    public const string SHOW_HOSPITAL_FINISH_TOASTER = "show_hospital_finish_toaster";
    
	public object id;
    public ShowToasterNotification(string name, object id): base(name)
	{
		this.id = id;
	}
}
