/*
 * SurfaceViewSetZOrderNotTop has an empty body, so calling it has no effect.
 */
using UnityEngine;

public class GKOther{
	public static void SurfaceViewSetZOrderNotTop() {
	}
}
