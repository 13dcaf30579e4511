using System.Collections.Generic;

namespace GKServer
{
    public class ServerResponseWatcherTowerObjVO : GKServerVO
    {
    }
}
