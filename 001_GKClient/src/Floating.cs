/*
 * Reports the smaller UIPanel depth of two overlay views, counting only the active ones.
 */
using UnityEngine;

public class Floating : MonoBehaviour {

    public ResQuickGetListView resQuickGet;
    public WatchTowerGlow watchTower;
    public PlayerLevelupView playerLevelup;
    public MiniMapView miniMapView;

    /// <summary>
    /// Returns 0 when neither view is active. For example, active depths 5 and 3 give 3, and with
    /// only playerLevelup active at depth 7 the result is 7.
    /// </summary>
    public int panelDepth{
        get{
			int i = 0;
			int j = 0;
			if(resQuickGet.gameObject.activeSelf){
				i = resQuickGet.GetComponent<UIPanel>().depth;
			}
			if(playerLevelup.gameObject.activeSelf){
				j = playerLevelup.GetComponent<UIPanel>().depth;
				if(j < i || !resQuickGet.gameObject.activeSelf){
					i = j;
				}
			}
            return i;
        }
    }
}
