// Stand-in for the Unity engine's SceneManager (not the engine): scenes are not written here. Loading
// one completes on a later frame: in Single mode the objects of the scenes before go (save those kept
// by DontDestroyOnLoad), then EngineLoop.SceneLoading lets the host put the scene's objects in place.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.m_Work = () => Load(sceneName, mode);
            EngineLoop.AddOperation(op);
            return op;
        }

        // Done at the end of the frame, as the engine loads.
        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) EngineLoop.UnloadScene();
            if (EngineLoop.SceneLoading != null) EngineLoop.SceneLoading(sceneName);
        }
    }
}
