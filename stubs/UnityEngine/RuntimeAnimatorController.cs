// Stand-in for the Unity engine's RuntimeAnimatorController (not the engine): the states of an
// Animator and their clips, made in the editor (not here): a loaded one holds no clips.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
    }
}
