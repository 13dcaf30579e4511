/*
 * Loads the three badge layers (border, decoration and icon) from Resources, using the paths held
 * in the given badge VO.
 */
using UnityEngine;

public class AllianceBadge : MonoBehaviour {

	public UITexture border;
	public UITexture deco;
	public UITexture ico;


	public void SetBadge(GKClient.AllianceBadgeVO badge)
	{
		border.mainTexture = Resources.Load<Texture2D>(badge.Border);
		deco.mainTexture = Resources.Load<Texture2D>(badge.Deco);
		ico.mainTexture = Resources.Load<Texture2D>(badge.Ico);
	}
}
