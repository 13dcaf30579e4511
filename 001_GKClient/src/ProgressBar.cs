/*
 * Loading bar that fills a fake 62% over 1.5 seconds, then maps reported load progress onto the
 * remaining 38%.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
	public UISlider slider;
    private const float DUMMY_PERCENT = 0.62f;
    private const float REALLY_PERCENT = 1f - DUMMY_PERCENT;
    private bool dummyComplete = false;
    /// <summary>
    /// NaN means no progress report arrived before the fake fill finished.
    /// </summary>
    private float waitPercent = float.NaN;
    private bool isStart = false;
    private float nowPercent = 1f;
    private int percent = 0;

    public GameObject zhip;

    void Start() {
        zhip.SetActive(AccountProxy.supportZH());
    }

    public void StartDummyPercent() {
        slider.value = 0;
        Go.to(slider, 1.5f, new GoTweenConfig().floatProp("value", DUMMY_PERCENT).setIterations(1).setEaseType(GoEaseType.CircOut)).setOnCompleteHandler((AbstractGoTween tween) => {
            dummyComplete = true;
            if (!float.IsNaN(waitPercent)) {
                GoProgress(waitPercent);
            }
        });
    }

    public void SetProgress(int percent) {
        this.percent = percent;
        // Scales the percent into the real range and rounds to two decimals, e.g. 33 gives 0.7454,
        // stored as 0.75.
        nowPercent = DUMMY_PERCENT + this.percent * 0.01f * REALLY_PERCENT;
        nowPercent = Mathf.RoundToInt(nowPercent * 100.0f) / 100.0f;

        if (dummyComplete == false) {
            waitPercent = nowPercent;
        } else if (isStart == false) {
            GoProgress(nowPercent);
            isStart = true;
        }
    }

    void GoProgress(float value) {
        Go.to(slider, 1f, new GoTweenConfig().setIterations(-1).setEaseType(GoEaseType.CircIn)).setOnUpdateHandler((AbstractGoTween tween) => {
            slider.value = nowPercent;
        });
    }

    public void oncomplete() {
        // Acts only after a report of 100 or more: it snaps the slider, stops its tweens and sends
        // progressComplete upward.
        if (percent >= 100) {
            slider.value = nowPercent;
            Go.killAllTweensWithTarget(slider);
            SendMessageUpwards("progressComplete");
        }
    }
}
