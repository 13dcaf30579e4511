using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.GETMAP, NetAPI.SendAPI.GET_OTHER_MAP_DATA, as the client reads it.
    /// </summary>
    public class ReceiveMapVO : GKServerVO
    {
        public List<ApiSceneObj> scene_objs;
    }
}
