/*
 * Shows one +amount popup as a sprite named by s_name, or as a texture when the name is empty, and
 * restarts every tween on the label.
 */
using UnityEngine;

public class MapFlyText : MonoBehaviour {
	public UILabel lblNum = null;
	public UISprite sprite = null;
	public UITexture item = null;

	public UIPanel panel = null;

	public void Play (int num, string s_name, Texture texture) {
		lblNum.text = "+"+num.ToString();
		if (string.IsNullOrEmpty(s_name)) {
			sprite.gameObject.SetActive(false);
			item.gameObject.SetActive(true);
			item.mainTexture = texture;
		} else {
			sprite.gameObject.SetActive(true);
			item.gameObject.SetActive(false);
			sprite.spriteName = s_name;
		}

		UITweener[] tweeners = lblNum.GetComponents<UITweener>();
		foreach (UITweener tween in tweeners) {
			tween.ResetToBeginning();
			tween.PlayForward();
		}

		panel.depth = 100;
	}

	/// <summary>
	/// Destroys the whole popup object, so each instance plays only once.
	/// </summary>
	public void OnTweenFinish () {
		Destroy(gameObject);
	}
}
