// Stand-in for the Unity engine's AnimationClip (not the engine): an animation of a given length;
// nothing moves here.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }
}
