// Stand-in for the Unity engine's Input (not the engine): there is no mouse, touch screen or keyboard
// here. A host raises the touches and mouse presses (RaiseTouch, RaiseMouseDown, RaiseMouseUp); from
// the next frame on they are reported as the engine reports them: a button down or up in that frame
// only, held in between. The fingers move the mouse as the engine simulates it from touches: the
// first finger's place, button 0 down while a finger is.
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        static readonly bool[] s_Held = new bool[3], s_NextHeld = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
        static Vector3 s_Position, s_NextPosition;
        static Touch[] s_Touches = new Touch[0], s_NextTouches = new Touch[0];

        /// <summary>The fingers on the screen from the next frame on, at these places (none: lifted).</summary>
        public static void RaiseTouch(params Vector2[] positions)
        {
            s_NextTouches = positions.Select(p => new Touch { position = p }).ToArray();
            if (positions.Length > 0) s_NextPosition = positions[0];
            s_NextHeld[0] = positions.Length > 0;
        }

        public static void RaiseMouseDown(int button, Vector3 position)
        {
            s_NextPosition = position;
            s_NextHeld[button] = true;
        }

        public static void RaiseMouseUp(int button, Vector3 position)
        {
            s_NextPosition = position;
            s_NextHeld[button] = false;
        }

        /// <summary>The start of a frame: what was raised since the last one.</summary>
        internal static void NextFrame()
        {
            for (int b = 0; b < s_Held.Length; b++)
            {
                s_Down[b] = s_NextHeld[b] && !s_Held[b];
                s_Up[b] = !s_NextHeld[b] && s_Held[b];
                s_Held[b] = s_NextHeld[b];
            }
            s_Position = s_NextPosition;
            s_Touches = s_NextTouches;
        }

        public static Vector3 mousePosition { get { return s_Position; } }

        public static bool GetMouseButton(int button) { return s_Held[button]; }

        public static bool GetMouseButtonDown(int button) { return s_Down[button]; }

        public static bool GetMouseButtonUp(int button) { return s_Up[button]; }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new System.ArgumentOutOfRangeException("index", "Index out of bounds.");
            return s_Touches[index];
        }

        public static bool GetKeyUp(KeyCode key) { return false; }
    }
}
