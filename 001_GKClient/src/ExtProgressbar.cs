using UnityEngine;

/// <summary>
/// A bar with two layers: slider shows the current value and fixSlider, beneath it, the value to
/// come (after an upgrade or a speed-up), with a caption such as "Food: 1,200 +300".
/// </summary>
public class ExtProgressbar : MonoBehaviour
{
	public UISlider slider;
	public UISlider fixSlider;
	public UILabel lblText;
	public UILabel lblValue;
	public UILabel lblSuffix;

	/// <summary>
	/// text names the value, current and next are 0..1, highlight is the current value written out
	/// and suffix the gain. isDiffZero marks a value whose next bar is not drawn past the current
	/// one (a rate that goes down).
	/// </summary>
	public void SetValue(string text, float current, float next, string highlight, string suffix, bool isDiffZero)
	{
		lblText.text = text;
		if (lblValue != null)
			lblValue.text = highlight;
		if (lblSuffix != null)
			lblSuffix.text = suffix;
		slider.value = current;
		fixSlider.value = isDiffZero ? current : next;
	}
}
