// Stand-in for the Unity engine's AndroidJavaClass (not the engine): a Java class of the Android
// device; there is no device here, so calls go nowhere.
namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }
    }
}
