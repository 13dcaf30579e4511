// Stand-in for the Unity engine's Input (not the engine): there is no mouse, touch screen or keyboard
// here, so nothing is pressed and no finger is down.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButton(int button) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static bool GetMouseButtonUp(int button) { return false; }

        public static int touchCount { get { return 0; } }

        public static Touch[] touches { get { return new Touch[0]; } }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentOutOfRangeException("index", "Index out of bounds.");
        }

        public static bool GetKeyUp(KeyCode key) { return false; }
    }
}
