/*
 * Display options for one indicator request. Defaults are BUTTON position, mask on, collider on,
 * depth 99, a half-second delay and no mutex objects.
 */
using UnityEngine;

public class NetIndicatorVO {


	public GameObject trigger;
	public INDICATOR_POS POS;
	public GameObject[] mutexArray;
	public bool isNet;
	public bool Mask = true;

	public int Depth = 99;
	public float delay = 0.5f;

	public bool isCollider = true;

	public NetIndicatorVO()
	{
		mutexArray = new GameObject[]{};
		Mask = true;
		POS = INDICATOR_POS.BUTTON;
	}
}
