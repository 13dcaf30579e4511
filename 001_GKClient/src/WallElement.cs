/*
 * City wall building that shows its level as a label and an upgrade icon, and renders through the
 * "Walls" child instead of the default slot.
 */
using UnityEngine;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.APP_VERSION;

public class WallElement : BaseBuilding {
	public GameObject slot;
	public UILabel lblLevel;
	public UISprite upgradeIco;
	
	private GameObject _walls;

	// Use this for initialization
	protected override void Awake() {
		base.Awake();

		if( AppVersion.IS_ARABIC_VERSION ) {
			// Tighter letter spacing for the level label in Arabic builds only.
			lblLevel.spacingX = -6;
		}
		upgradeIco.gameObject.SetActive(false);
	}
	
	public override void UpdateStatus (int level, BuildingState state)
	{
		base.UpdateStatus(level, state);
		lblLevel.text = level.ToString();
		// The generic slot object is hidden each time the status updates, since the walls child is
		// the renderer.
		slot.gameObject.SetActive(false);
		
		RelaceLevelPic(lblLevel.transform.parent);
	}
	
	public override void ShowUpgrade(bool show)
	{
		base.ShowUpgrade(show);
		upgradeIco.gameObject.SetActive(show);
	}
	
	override public GameObject renderSlot
	{
		get
		{
			// Looked up on first use and then cached. A "Walls" child is required.
			if(_walls == null)
				_walls = transform.Find("Walls").gameObject;
			return _walls;
		}
	}
}
