/*
 * Shows one troop's avatar, which fades through a TweenAlpha, along with its description. On the
 * first SetData the texture loads and the tween plays in reverse. Later calls play it forward, and
 * EndSetTroopTexture then clears the texture, reloads it for the current vo and plays it in
 * reverse again. Textures come from bundles by a name built from type_id, with an indicator shown
 * while loading.
 */
using System;
using SELSAVIO;
using SELSAVIO.AssetBundles;
using UnityEngine;

public class TroopGroup : MonoBehaviour
{
	public GameObject indictor;
	public UITexture img;
	public GameObject platform;
	public UILabel lblDesc;
	TweenAlpha tween;
	GKClient.TroopVO vo;
	string loadName;

	public void Awake()
	{
		img.mainTexture = null;
		tween = img.GetComponent<TweenAlpha>();
	}

	public void SetData(GKClient.TroopVO vo)
	{
		this.vo = vo;
		SetTroopTexture();
		lblDesc.text = vo.desc;
	}

	public void UpdateMask(bool enable)
	{
		img.parent.GetComponent<UIPanel> ().enabled = enable;
	}

	public void SetTroopTexture()
	{
		if(img.mainTexture == null)
		{
			ShowImage(delegate() {
				tween.PlayReverse();
			});
		}
		else
		{
			tween.PlayForward();
		}
	}

	public void EndSetTroopTexture()
	{
		// Does nothing when the tween that just ended was the reverse one, so only the end of a
		// forward play triggers the reload.
		if(tween.direction == AnimationOrTween.Direction.Reverse)
		{
			return;
		}

		img.mainTexture = null;
		ShowImage(delegate() {
			tween.PlayReverse();
		});
	}

	private void ShowImage(System.Action callBack)
	{
		string troopName = "troop_avatar_" + vo.type_id;
		NetIndicatorManager.Instance.ShowIndicator("troop_img", new NetIndicatorVO(){trigger = indictor, POS = INDICATOR_POS.CUSTOM, Mask = false});
		loadName = troopName;
		Bundles.Instance.LoadAsset(this, troopName, typeof(Texture2D), delegate(UnityEngine.Object obj) {
			// troopName was captured when the load started. If SetData has since switched vo to
			// another type, this stale result is dropped and the indicator stays up for the newer
			// load.
			if(troopName != "troop_avatar_" + vo.type_id)
			{
				return;
			}
			NetIndicatorManager.Instance.HideIndicator("troop_img");
			loadName = null;
			img.mainTexture = obj as Texture2D;
			// Both branches show the platform. Chariots sit lower, at y -470 instead of -426.
			if(vo.TroopType == TroopTypeConstants.CHARIOT)
			{
				platform.SetActive(true);
				img.parent.transform.localPosition = new Vector3(170f, -470f, 0f);
			}
			else
			{
				platform.SetActive(true);
				img.parent.transform.localPosition = new Vector3(170f, -426f , 0f);
			}
			callBack();
		});
	}

	private void OnDestroy()
	{
		// Unloads the texture for the current vo, with this component as the owner passed to
		// LoadAsset.
		string troopName = "troop_avatar_" + vo.type_id;
		Bundles.Instance.UnloadAsset (troopName, typeof(Texture2D), this);
	}
}
