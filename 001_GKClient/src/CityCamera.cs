/*
 * City camera component whose gizmo drawing hook draws nothing.
 */
using UnityEngine;

public class CityCamera : MonoBehaviour
{
	void OnDrawGizmos()
	{
	}
}
