using GKServer;

/// <summary>
/// Server push 15002, 15003, as NetProxy reads it.
/// </summary>
public class ServerResponseMap : GKServerVO
{
    public ApiSceneObj scene_obj;
}
