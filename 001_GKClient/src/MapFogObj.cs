/*
 * Shows the fixed fog tile texture and returns the object to MapCache when hidden.
 */
using UnityEngine;
using GKClient;

public class MapFogObj : MapRenderObj
{
    protected override void DisplayPath()
    {
        tilePath = "Textures/Map/tile/fog/fog_-1";
    }
	
	public override void Hide() {
		
        base.Hide();
		
		MapCache.Instance.DeSpawn( transform );
	}
}
