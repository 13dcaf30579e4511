/*
 * A troop list item that adds a stats page, a description and an avatar texture loaded
 * asynchronously from bundles. It also has an info panel that slides with a tween. OnInfo disables
 * the info button and plays the tween forward or back, and OnTweenComplete re-enables the button
 * once the motion ends.
 */
using UnityEngine;
using SELSAVIO.AssetBundles;

public class TroopAdvanceListItem : TroopListItem
{
	public TroopInfoPage 	page;
	public UILabel			lblDesc;
	public TweenPosition	tween;
	public UIButton			btnInfo;
	private bool			isOpen;
	public GameObject		indicator;	

	public override void OnSetItemData(int index, object obj)
	{
		base.OnSetItemData(index, obj);
		// The texture is cleared before the load, so the previous texture is not shown while the
		// new one loads. The indicator, keyed by the asset name, stays until the load callback
		// runs.
		imgIco.mainTexture = null;
		page.SetData(TroopVO);
		lblDesc.text = TroopVO.desc;

		string troopName = "troop_avatar_" + TroopVO.type_id;
		NetIndicatorManager.Instance.ShowIndicator(troopName, new NetIndicatorVO(){trigger = indicator, POS = INDICATOR_POS.CUSTOM, Mask = true, Depth = 45});
		Bundles.Instance.LoadAsset(this, troopName, typeof(Texture2D), delegate(Object tex){
			imgIco.mainTexture = tex as Texture2D;
			NetIndicatorManager.Instance.HideIndicator(troopName);
		});

		Transform spriteNode = imgIco.transform.Find("sprite");
		if(spriteNode != null)
		{
			UISprite back = spriteNode.GetComponent<UISprite>();

			// Trainable troops alternate between a tinted background on odd indexes and a white
			// one on even indexes. Untrainable troops get the gray background.
			if(data.CanTrain)
			{
				back.spriteName = "common_troopbg";
				back.color = index % 2 == 1 ? new Color(1, 0.6627451f, 0.854901981f) : Color.white;
			}
			else
			{
				back.spriteName = "common_troopbg_gray";
			}
		}
	}

	public override void OnInfo()
	{
		btnInfo.isEnabled = false;
		if(isOpen)
		{
			isOpen = false;
			tween.PlayReverse();
		}
		else
		{
			isOpen = true;
			tween.PlayForward();
		}
	}

	public void OnTweenComplete()
	{
		btnInfo.isEnabled = true;
	}
}
