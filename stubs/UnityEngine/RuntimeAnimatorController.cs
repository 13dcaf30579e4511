// Stand-in for the Unity engine's RuntimeAnimatorController (not the engine): an asset; missing art loads as a blank one.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
