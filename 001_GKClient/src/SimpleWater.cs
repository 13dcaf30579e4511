using UnityEngine;

/// <summary>
/// The water filling the dragon's love gauge: SetHeight raises the surface between emptyY and
/// fullY by the fill ratio. myMaterial is the surface's material, whose render queue the dialog
/// keeps just above its panel.
/// </summary>
public class SimpleWater : MonoBehaviour
{
	public Material myMaterial;
	/// <summary>
	/// Local y of the surface when the gauge is empty and when it is full.
	/// </summary>
	public float emptyY;
	public float fullY;

	void Awake()
	{
		if (myMaterial == null)
		{
			Renderer r = GetComponent<Renderer>();
			if (r != null)
				myMaterial = r.material;
		}
	}

	/// <summary>
	/// ratio 0 is empty, 1 full; values outside are clamped.
	/// </summary>
	public void SetHeight(float ratio)
	{
		Vector3 pos = transform.localPosition;
		pos.y = Mathf.Lerp(emptyY, fullY, Mathf.Clamp01(ratio));
		transform.localPosition = pos;
	}
}
