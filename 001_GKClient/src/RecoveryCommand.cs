/*
 * Handles the restart_game and reconnect_game notifications. Restart hands off to
 * NetRTS.RestartGame. Reconnect sends the reconnect protocol and, when the player is not in the
 * city, clears cached map data and requests a forced map refresh. Other names do nothing.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;

public class RecoveryCommand : SimpleCommand
{

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        switch (notification.Name)
        {
            case "restart_game":

                RestartGame();

                break;
            case "reconnect_game":

                ReConnectGame();

                break;
			default:
				break;

        }
    }

	private void RestartGame ()
	{
		NetRTS.RestartGame ();
	}

	private void ReConnectGame ()
	{
		NetProxy.Instance.SendReconnectProtocol ();
		// The map cache is emptied before force_refresh_map goes out, so handlers of that
		// notification see no earlier map data.
		if (!SceneProxy.Instance.inCity()) {//check is or not in castle
            MapProxy.Instance.MapVO.Clear();
			this.SendNotification (new DefaultNotication ("force_refresh_map"));
		}
    }
}
