/*
 * Controls one city block: its effect object starts hidden in Awake, Hide turns off the whole
 * block, and ShowEffect turns the effect on while disabling every box collider. OnClick shows a
 * two-second centred unlock notice.
 */
using SELSAVIO;
using UnityEngine;
using System.Collections.Generic;

public class CityBlockArea : MonoBehaviour
{
	public int blockIndex;
	public GameObject effect;
	public BoxCollider[] boxColliders;

	public void Awake()
	{
		effect.gameObject.SetActive(false);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowEffect()
	{
		effect.gameObject.SetActive(true);

		foreach (BoxCollider collider in boxColliders)
		{
			collider.enabled = false;
		}
	}

	public void OnClick()
	{
		Dictionary<string,object> args = new Dictionary<string, object>();
		// Block indexes 4, 5 and 6 set the level argument to 2, 5 and 10. Any other index sends
		// the notice with an empty argument dictionary.
		if (blockIndex == 4)
		{
			args["level"] = 2;
		}

		if (blockIndex == 5)
		{
			args["level"] = 5;
		}

		if (blockIndex == 6)
		{
			args["level"] = 10;
		}
		GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.unlock", args), string.Empty,
			GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);

	}
}
