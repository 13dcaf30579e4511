/*
 * Routes the network error, "server_maintance" and "forbid_login" notifications to NetRTSCommand,
 * with a new instance built by each factory.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;

public class NetCommand : SimpleCommand
{
    public NetCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        Facade.RegisterCommand("netErrorNotification", () => { return new NetRTSCommand(); });
        Facade.RegisterCommand("server_maintance", () => { return new NetRTSCommand(); });
        Facade.RegisterCommand("forbid_login", () => { return new NetRTSCommand(); });

    }
}
