// Stand-in for the Unity engine's AnimationClip (not the engine): an asset; missing art loads as a blank one.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
