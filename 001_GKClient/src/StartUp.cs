/*
 * Loading screen shown at startup. It mirrors parts of the UI for Arabic builds and anchors the
 * progress bar and tip near the screen bottom. It then either shows a developer login or starts a
 * loading stopwatch. StartUpMediator listens for OnLoginHandler after dev login and for
 * ProgressCompleteHandler when the bar completes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using SELSAVIO.MVC;
using System;
using SELSAVIO.I18N;
using System.Diagnostics;
using SELSAVIO.AssetBundles;
using SELSAVIO.APP_VERSION;
using SELSAVIO;
using Debug = UnityEngine.Debug;

[RegisterAttribute(typeof(StartUpMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class StartUp : MonoBehaviour {
    public event EventHandler ProgressCompleteHandler;
    public event EventHandler OnLoginHandler;

    public LoadingBG loadingBG;
    public UILabel loadingTip;
    public ProgressBar progress;
    public Alert alert;
    public DevLogin devLogin;
    private SoundManager.Sound sound;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null once the screen is destroyed.
    /// </summary>
    public static StartUp instance;

    void Awake() {
        StartUp.instance = this;

        alert.gameObject.SetActive(false);
        Utils.root = GetComponent<UIRoot>();

        if (AppVersion.IS_ARABIC_VERSION) {
            progress.transform.localScale = new Vector3(-1, 1, 1);
            devLogin.transform.localScale = new Vector3(-1, 1, 1);
            devLogin.transform.localPosition = new Vector3(-72, devLogin.transform.localPosition.y, 0);
        }
    }

    void Start() {
        // Offsets from the bottom edge, e.g. a 640-high screen puts the slider at -267 and the tip
        // at -250.
        progress.slider.transform.localPosition = new Vector3(0, -Utils.screenHeight / 2 + 53, 0);
        loadingTip.transform.localPosition = new Vector3(0, -Utils.screenHeight / 2 + 70, 0);

        IntervalShowTips();

        if (GKVersion.IsDev) {
            // In dev builds the bar is activated only in the login callback, which also raises
            // OnLoginHandler.
            devLogin.Show(() => {
                progress.gameObject.SetActive(true);
                OnLoginHandler(this, EventArgs.Empty);
            });
        } else {
            devLogin.Hide();
            //添加loading计时
            progress.gameObject.SetActive(true);
            // Times the load; OnApplicationPause stops and restarts the stopwatch, so time in the
            // background is not counted.
            Settings.Instance.timeWatch = new Stopwatch();
            Settings.Instance.timeWatch.Start();
        }
        sound = SoundManager.Instance.PlaySound("mx_loading", "bgm", 0, true);
        // -1 is Unity's NeverSleep, keeping the screen on during loading.
        Screen.sleepTimeout = -1;
    }

    public void LoadMainScene() {
        StartCoroutine(LoadScene());
    }

    private IEnumerator LoadScene() {
        // Loads Main additively, so this scene stays loaded.
        AsyncOperation async = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);
        yield return async;
    }

    void IntervalShowTips() {
        // Integer Random.Range excludes its upper bound, so the key ends in 1 to 9.
        loadingTip.text = HardCodeSystem.instance.GetTranslation("loading.tips." + UnityEngine.Random.Range(1, 10));
    }

    public SoundManager.Sound LoadingSound { get { return sound; } }

    public void OnApplicationPause(bool paused) {
        if (Settings.Instance.timeWatch != null) {
            if (paused == true) {
                if (Settings.Instance.timeWatch.IsRunning) {
                    Settings.Instance.timeWatch.Stop();
                }
            } else {
                Settings.Instance.timeWatch.Start();
            }
        }
    }


    /// <summary>
    /// 进度加载完毕回调
    /// </summary>
    void progressComplete() {
        // The name matches the message ProgressBar.oncomplete sends upward.
        if (ProgressCompleteHandler != null) {
            ProgressCompleteHandler(this, EventArgs.Empty);
        }
    }

    void OnGUI() {
        const int leftPadding = 2;
        GUI.backgroundColor = Color.black;
        // Draws the game and build version in the top-left corner on every GUI pass.
        GUI.Button(new Rect(leftPadding, 2f, 70f, 20f), string.Format("{0}({1})", GKVersion.GAME_VERSION, GKVersion.BUILD_VERSION));
    }

    void OnDestroy() {
        StartUp.instance = null;
    }
}
