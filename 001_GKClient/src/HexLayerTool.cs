/*
 * Initializes the display of the sibling HexLayer on Awake, in edit mode too.
 */
using UnityEngine;
using GK.Hex;

[ExecuteInEditMode]
public class HexLayerTool : MonoBehaviour {

	private void Awake () {
		HexLayer hexLayer = GetComponent<HexLayer>();
		hexLayer.InitDisplay();
	}
}
