using UnityEngine;

/// <summary>
/// A progress bar with a second bar behind it: slider shows the current value, fixSlider what it
/// comes to next (a building's next level, or the time left after the chosen speed-ups). The
/// labels show the name with the current value and the gain.
/// </summary>
public class ExtProgressbar : MonoBehaviour
{
    public UISlider slider;
    public UISlider fixSlider;
    public UILabel lblText;
    public UILabel lblSuffix;

    /// <summary>
    /// With isDiffZero the next bar is not drawn past the current one (a value that goes down, as
    /// the trade tax).
    /// </summary>
    public void SetValue(string text, float current, float next, string highlight, string suffix, bool isDiffZero)
    {
        if (slider != null)
        {
            slider.value = Mathf.Clamp01(current);
        }
        if (fixSlider != null)
        {
            fixSlider.value = Mathf.Clamp01(isDiffZero ? current : next);
        }
        if (lblText != null)
        {
            lblText.text = text + highlight;
        }
        if (lblSuffix != null)
        {
            lblSuffix.text = suffix;
        }
    }
}
