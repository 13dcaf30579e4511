// Stand-in for the Unity engine's YieldInstruction (not the engine): what a coroutine may yield to wait.
namespace UnityEngine
{
    public class YieldInstruction
    {
        // True while a coroutine that yielded this must still wait.
        internal virtual bool KeepWaiting { get { return false; } }
    }
}
