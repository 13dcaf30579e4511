// Stand-in for the Unity engine's Font (not the engine): an asset; missing art loads as a blank one.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
