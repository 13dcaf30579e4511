/*
 * Hides the tip icon on wake and controls the quest entry's visibility, keeping it hidden until
 * the first-time experience is complete.
 */
using UnityEngine;
public class Left : MonoBehaviour
{
	public GameObject quest;
	public GameObject store;
	public GameObject alliance;
	public GameObject mail;
	public UISprite tipIco;

	public void Awake() {
		tipIco.gameObject.SetActive(false);

		if (!PlayerProxy.Instance.FTEComplete) {
			SetQuestVisible(false);
		}
	}

	/// <summary>
	/// Showing takes effect only in the CITY scene state, while hiding always applies.
	/// </summary>
	public void SetQuestVisible(bool b) {
		if (b) {
			if (MainGame.state == SceneState.CITY)
			{
				quest.gameObject.SetActive(true);
			}
		} else {
			quest.gameObject.SetActive(false);
		}
	}
}
