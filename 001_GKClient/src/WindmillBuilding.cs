/*
 * Windmill building that loads its own texture on Awake and opens the city resource navigation
 * dialog when tapped.
 */
using UnityEngine;
using SELSAVIO.MVC;
using GKClient;

public class WindmillBuilding : BaseBuilding  {
	
	protected override void Awake(){
		base.Awake();
		material.mainTexture = Resources.Load<Texture2D>("Textures/Building/windmill/windmill");
	}

	public void onClick(){
		GKFrameManager.Instance.Show("cityrssnavigationdialog", "cityrss_navigation", null, "popwindow");
	}
}
