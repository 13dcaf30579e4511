// Stand-in for the Unity engine's Touch (not the engine): one finger on the screen.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }
}
