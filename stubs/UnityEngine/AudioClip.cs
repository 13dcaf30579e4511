// Stand-in for the Unity engine's AudioClip (not the engine): an asset; missing art loads as a blank one.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
