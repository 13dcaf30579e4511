/*
 * Shows one point source as its key and "+value", with a cur/max progress label when max_point is
 * positive. Reaching exactly max_point shows the gou sprite, switches the progress color and hides
 * the value. With max_point of 0 or less, both the progress label and gou are hidden.
 */
using UnityEngine;

public class ActivityPointItem : MonoBehaviour
{
	public UILabel lblKey;

	public UILabel lblValue;

	public UISprite gou;

	public UILabel lblProgress;

	public void SetData(string key, string value, int cur_point, int max_point)
	{
		ExtraMethods.Reset(transform);
		lblKey.text = key;
		lblValue.text = "+" + value;
		this.lblValue.gameObject.SetActive(true);
		if (max_point > 0)
		{
			if (cur_point == max_point)
			{
				gou.gameObject.SetActive(true);
				lblProgress.color = NGUIText.ParseColor("66FF71", 0);
				this.lblValue.gameObject.SetActive(false);
			}
			else
			{
				gou.gameObject.SetActive(false);
				lblProgress.color = NGUIText.ParseColor("9D1E00FF", 0);
			}

			lblProgress.gameObject.SetActive(true);
			lblProgress.text = string.Format("{0}/{1}", cur_point, max_point);
		}
		else
		{
			lblProgress.gameObject.SetActive(false);
			gou.gameObject.SetActive(false);
		}
	}
}
