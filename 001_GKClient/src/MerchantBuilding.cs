/*
 * Map marker for a merchant that shows an open or closed sprite, a name panel and a countdown.
 * Awake sets the texture region and label styling once. Show stores the merchant data and starts a
 * once-per-second updatetime loop, and Hide stops it.
 */
using UnityEngine;
using SELSAVIO;
using GKView;
public class MerchantBuilding : BaseBuilding  {
	public UILabel  monsterName;
	public UILabel  monsterCountDown;
	public UISprite flag;
	public UISprite monsterNameBg;
	public UISprite merchantStatus;
	private UISprite monsterClock;
	private MapMerchantVO vo;




	protected override void Awake(){
		base.Awake();
		material.mainTexture = Resources.Load<Texture2D>("Textures/Map/map_reses");

		Vector2 mainTextureOffset = new Vector2(0.69f, 0.447f);
		Vector2 mainTextureScale =  new Vector2(0.299f, 0.268f);
		
		material.mainTextureOffset = mainTextureOffset;
		material.mainTextureScale = mainTextureScale;
		
		Vector3 countDownPostion = monsterCountDown.transform.localPosition;
		// Moves the countdown label 3 units further along negative z from its placed position.
		countDownPostion.z -= 3f;
		monsterCountDown.transform.localPosition = countDownPostion;

        monsterCountDown.color = ColorConstants.COST_WHITE_COLOR_TINT;
        monsterCountDown.effectColor = ColorConstants.COST_WHITE_COLOR_OUTLINE;
        
		monsterClock = monsterCountDown.GetComponentInChildren<UISprite>();
		flag.gameObject.SetActive(false);
		monsterName.gameObject.SetActive(true);
		monsterCountDown.gameObject.SetActive(true);
		
		
	}

	public void Show(MapMerchantVO vo){
		this.vo = vo;

		// PREPARE and CLOSE share the closed sprite, and other statuses leave the sprite
		// unchanged.
		switch (vo.status) {
			case MapMerchantStatus.PREPARE:
			case MapMerchantStatus.CLOSE:
				merchantStatus.spriteName = "mapclose";
				break;
			case MapMerchantStatus.OPEN:
				merchantStatus.spriteName = "mapopen";
				break;
		}

		// The name panel is hidden only for CLOSE, so a PREPARE merchant still shows its name.
		monsterName.transform.parent.gameObject.SetActive(vo.status == MapMerchantStatus.CLOSE ? false : true);

		// Set immediately as well as by the repeat, so the label is never stale for the first
		// tick.
		monsterCountDown.text = Formatter.FormatTime(vo.LeftTime, false);
				// The IsInvoking guard stops repeated Show calls from stacking several one-second
				// timers.
				if (!IsInvoking("updatetime")) {
			InvokeRepeating("updatetime", 0, 1);
		}
	}

	public void Hide(){
		monsterName.transform.parent.gameObject.SetActive(false);
		CancelInvoke("updatetime");
	}
	void updatetime(){
		// LeftTime is read again on every tick. At zero or below the label is blanked, and the
		// timer keeps running until Hide.
		if (vo.LeftTime > 0) {
			monsterCountDown.text = Formatter.FormatTime(vo.LeftTime, false);
		} else {
			monsterCountDown.text = string.Empty;
		}
	}
	public void onClick(){
		GKFrameManager.Instance.Show("city_market_dialog", "city_market_content", null, "popbigtabwindow");
	}
}
