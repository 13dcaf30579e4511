/*
 * Wheel game building that stays hidden for 3.2 seconds after Awake and then either stays hidden
 * or shows itself with two texture regions taken from the city clip sheet. A tap opens the game
 * dialog when the castle level meets the unlock level, and otherwise shows a level warning.
 */
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKClient;

public class WheelGameBuilding : BaseBuilding  {
	public MeshRenderer wheelMaterial;

	protected override void Awake(){
		base.Awake();
		gameObject.SetActive(false);
		Invoke("initWheelGameBuilding", 3.2f);
	}
	
	private void initWheelGameBuilding(){
		gameObject.SetActive(true);

		// An unlock level of 0 keeps the building hidden.
		if(GameConfigGDS.wheelgame_unlock_level == 0){
			gameObject.SetActive(false);
		}
		else{
			material.mainTexture = Resources.Load<Texture2D>("Textures/City/city_clips");

			Vector2 mainTextureOffset = new Vector2(0.667f,0.196f);
			Vector2 mainTextureScale =  new Vector2(0.252f, 0.2f);
			material.mainTextureOffset = mainTextureOffset;
			material.mainTextureScale = mainTextureScale;

			// The wheel reuses the building's loaded texture but shows a different region of it.
			wheelMaterial.material.mainTexture = material.mainTexture;
			mainTextureOffset = new Vector2(0.667f,0.413f);
			mainTextureScale =  new Vector2(0.087f, 0.087f);
			wheelMaterial.material.mainTextureOffset = mainTextureOffset;
			wheelMaterial.material.mainTextureScale = mainTextureScale;
		}
	}

	public void onClick(){
		int castleLevel = CityProxy.Instance.City.getCastleBuilding().level;
		// For example, with an unlock level of 5, a castle at level 5 opens the dialog and one at
		// level 4 gets the alert.
		if(castleLevel >= GameConfigGDS.wheelgame_unlock_level )
			GKFrameManager.Instance.Show("wheel_game_dialog","wheel_game_content", null, "popbigwindow");
		else
			GKAlert.Show(I18n.T("alert.warning.wheelgame.limitlevel"),string.Empty, ALERT_LEVEL.NOTICE, 2, string.Empty,null, null, string.Empty, NGUIText.Alignment.Center);
	}
}
