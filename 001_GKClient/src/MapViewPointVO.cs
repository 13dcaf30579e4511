using System.Collections.Generic;
using GKServer;

/// <summary>
/// Server reply to NetAPI.SendAPI.GET_PLAYER_MAP_VIEWS, as the client reads it.
/// </summary>
public class MapViewPointVO : GKServerVO
{
    public List<ApiMapViewPoint> views;
}
