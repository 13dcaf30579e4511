/*
 * Mediator for VIPView. On create it sets the VIP title and rebuilds the view with clearData and
 * then initData, so the previous repeating refresh stops before a new one starts. Player status
 * and VIP worker notifications update the header or the active-time area, but only while the view
 * is active.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;

public class VIPViewMediator: GKContentMediator
{
	public const string NAME = "VIPViewMediator";

	public VIPViewMediator(object viewComponent):base ( "VIPViewMediator",viewComponent )
	{

	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate(object data)
	{
		SetTitle (I18n.T("common.vip"));
        VIPView.clearData();
		VIPView.initData ();
	}

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>() {
            {"player_status_change", UpdatePlayerStatus},
            {"vip_worker_update", UpdateVIPWorker}
        };
    }

    private void UpdatePlayerStatus(INotification obj)
    {
        if (VIPView != null && VIPView.gameObject.activeSelf)
        {
            VIPView.updateVIPConfig();
        }
    }

    private void UpdateVIPWorker(INotification obj)
    {
        if (VIPView != null && VIPView.gameObject.activeSelf)
        {
            VIPView.updateVIPWorker();
        }
    }

    public VIPView VIPView
    {
        get { return ViewComponent as VIPView; }
    }
}
