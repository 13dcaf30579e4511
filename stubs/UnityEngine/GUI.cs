// Stand-in for the Unity engine's GUI (not the engine): the immediate-mode GUI; nothing is drawn and
// no button is ever clicked here.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color backgroundColor { get; set; } = Color.white;

        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
