// Stand-in for BestHTTP (a paid Unity plug-in, not served): what the game's files call of it.
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// The engine object that pumps HTTPManager once a frame; made on first use and kept across
    /// scene loads.
    /// </summary>
    public sealed class HTTPUpdateDelegator : MonoBehaviour
    {
        private static HTTPUpdateDelegator instance;

        internal static void CheckInstance()
        {
            if (instance != null)
                return;
            GameObject go = new GameObject("HTTP Update Delegator");
            Object.DontDestroyOnLoad(go);
            instance = go.AddComponent<HTTPUpdateDelegator>();
        }

        void Update()
        {
            HTTPManager.OnUpdate();
        }
    }
}
