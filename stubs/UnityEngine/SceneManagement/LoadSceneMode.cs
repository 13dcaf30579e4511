// Stand-in for the Unity engine's LoadSceneMode (not the engine).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
