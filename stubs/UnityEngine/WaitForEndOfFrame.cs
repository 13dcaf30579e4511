// Stand-in for the Unity engine's WaitForEndOfFrame (not the engine): resumes a coroutine at the end
// of the frame, after LateUpdate.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
