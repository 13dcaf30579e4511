/*
 * Keeps one persistent handler for the Escape key that shuts the process down when the key is
 * pressed twice within three seconds, and clears bar notifications when the app resumes. Before
 * Settings.InitDone, Escape goes straight to the double-press check. After that, it is sent
 * through the Facade as an "android_key_back" notification, with the check passed as a callback,
 * so listeners decide whether to call it. The first press records a Unix timestamp and shows a
 * toast. Each frame, the count resets once three or more seconds have passed.
 */
using System.Diagnostics;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

public class BackButtonManager : UnityEngine.MonoBehaviour
{
    private static BackButtonManager instance = null;

    private bool isPressEscape;

    private int loadingEscapeCount;
    private int loadingEscapeTime;

    public void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // A later copy destroys its whole GameObject, so only the first instance survives
            // scene loads.
            Destroy(gameObject);
        }
    }

    public void Start()
    {
        GKGoogle.Activate();
    }

    public void Update()
    {
        if(Settings.InitDone)
        {
            updateBackButton();
        }
        else
        {
            updateLoadingSceneBackButton();
        }
    }

    private void updateBackButton()
    {
        if(UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
        {
            BackButtonNotication notication = new BackButtonNotication("android_key_back", updateBackAgainQuit);
            Facade.Instance.SendNotification(notication);
        }

        if(loadingEscapeCount > 0)
        {
            if(Utils.UnixTimeStamp() - loadingEscapeTime >= 3)
            {
                loadingEscapeCount = 0;
            }
        }
    }

    private void updateLoadingSceneBackButton()
    {
        if(UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
        {
            updateBackAgainQuit();
        }
        
        if(loadingEscapeCount > 0)
        {
            if(Utils.UnixTimeStamp() - loadingEscapeTime >= 3)
            {
                loadingEscapeCount = 0;
            }
        }
    }

    private void updateBackAgainQuit()
    {
        if(loadingEscapeCount == 0)
        {
            ++loadingEscapeCount;
            loadingEscapeTime = Utils.UnixTimeStamp();
            NativeInvoke.NativeShowToast(I18n.T("common.back.again.quit"));
        }
        else
        {
            // A press at three seconds or later does nothing here. The per-frame check has usually
            // reset the count by then, so that press counts as a new first press.
            if(Utils.UnixTimeStamp() - loadingEscapeTime < 3)
            {
                //退出游戏
                GKMI.logout();
                GKWancms.recycle();
                // Logout and recycle run first because killing the process ends everything at
                // once.
                Process.GetCurrentProcess().Kill();
            }
        }
    }

    public void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            AndroidLocalNotification.ClearAllNotificationsInBar();
        }
    }
}
