using System.Collections.Generic;

namespace GKServer
{
    /// <summary> The watchtower's notice of one more march coming at the player (13060). </summary>
    public class ServerResponseWatcherTowerObjVO : ApiMarchInfo
    {
    }
}
