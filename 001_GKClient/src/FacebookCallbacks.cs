using UnityEngine;

public class FacebookCallbacks : MonoBehaviour
{
    /// <summary>
    /// ActivateApp logs an app activation, either now or once Init's callback confirms success.
    /// </summary>
    public void Awake()
    {
        // Init the SDK
        if (!GKFB.IsInitialized)
        {
            // Initializing the SDK should trigger other GKFB methods
            GKFB.Init(InitCallback, OnHideUnity);
            
        }
        else
        {
            // Already Initialized, so just turn on the AppEvents
            GKFB.ActivateApp();
        }
    }

        
    private void InitCallback()
    {

        if (GKFB.IsInitialized)
        {
            // Signal an app activation App Event
            GKFB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
        
    /// <summary>
    /// The game is neither paused nor resumed when the SDK shows its UI.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
    }
}
