// Stand-in for the Unity engine's KeyCode (not the engine): keys that Input is asked about.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
