using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to 13038, 13060, as the client reads it.
/// </summary>
public class ReceiveWatcherTowerVO : GKServerVO
{
    public List<ApiMarchInfo> march_infos;
}
