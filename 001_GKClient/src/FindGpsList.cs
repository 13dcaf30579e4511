/*
 * Shows map points after hiding any child scroll indicator, and toggles a custom loading indicator
 * under one fixed key, with this view as the trigger.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using System.Collections.Generic;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(FindGpsListMediator))]
[ContentID("find_gps_list_content")]
public class FindGpsList : MapTowerList
{
	public GameObject indicator;

	public void SetData(List<MapViewPoint> points)
	{		
		Indicator scrollIndicator = this.gameObject.GetComponentInChildren<Indicator>();
		if (null != scrollIndicator) {
			scrollIndicator.gameObject.SetActive(false);
		}
		base.SetData (points);
	}

	//show、hide indicator
	public void ShowDialogIndicator(){
		GameObject trigger = null;
		GameObject indi = null;
		// Unity's overloaded equality makes a destroyed view compare equal to null, so both
		// objects then stay null.
		if (this != null) {
			trigger = this.gameObject;
			indi = indicator;
		}

		NetIndicatorManager.Instance.ShowCustomIndicator("FIND_GPSLIST_INDICATOR",trigger,indi);
	}

	public void HIdeDialogIndicator(){
		GameObject trigger = null;
		if (this != null) {
			trigger = this.gameObject;
		}
		NetIndicatorManager.Instance.HIdeCustomIndicator("FIND_GPSLIST_INDICATOR",trigger);
	}
}
