using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// One march that the server pushes to the watchtower (13060, as at login): the fields of a
    /// march info.
    /// </summary>
    public class ServerResponseWatcherTowerObjVO : ApiMarchInfo
    {
    }
}
