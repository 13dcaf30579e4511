/*
 * Shows a pulsing glow around the watchtower button, coloured by city state, and forwards clicks
 * up the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

public class WatchTowerGlow : MonoBehaviour {

	public UITexture glow;
	public UIButton btnWatchTower;

	TweenAlpha tween;

	private Dictionary<CityStatesConstants, string>  glowDic = new Dictionary<CityStatesConstants, string>
	{
		{ CityStatesConstants.WARNING, "Textures/Glow_red" },
		{ CityStatesConstants.REINFORCE_TROOPS, "Textures/Glow_blue" },
		{ CityStatesConstants.REINFORCE_RES, "Textures/Glow_green" },
	};

	public void Awake()
	{
	}

	public void Play(CityStatesConstants state)
	{
		if(!this.gameObject.activeInHierarchy)
		{
			this.gameObject.SetActive(true);
		}
		// Only WARNING, REINFORCE_TROOPS and REINFORCE_RES have textures, and any other state
		// makes this lookup throw.
		glow.mainTexture = Resources.Load<Texture2D>(glowDic[state]);
		glow.alpha = 1.0f;
		// Fades alpha from 1 to 0 over 0.7 s and back again, repeatedly.
		tween = TweenAlpha.Begin(glow.gameObject, 0.7f, 0.0f);
		tween.style = UITweener.Style.PingPong;
		tween.Play(true);

		this.Layout();
	}
	
	public void Stop()
	{
		if(this.gameObject.activeInHierarchy)
		{
			this.gameObject.SetActive(false);
			if(tween != null)
			{
				tween.enabled = false;
			}
		}
	}

	public void Layout()
	{
		var isVip = MainGame.Instance.chrome.rightLayout.lblTopUp.gameObject.activeInHierarchy;

		var pos = this.transform.localPosition;
		// Moves further left (-290 instead of -140) while the top-up label is shown.
		if (isVip) {
			pos.x = -290;
		}else{
			pos.x = -140;
		}
		this.transform.localPosition = pos;
	}

	public void OnWatchTower()
	{
		this.SendMessageUpwards("OnWatchTowerClick");
	}
}
