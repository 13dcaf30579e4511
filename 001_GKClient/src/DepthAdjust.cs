/*
 * Forces the renderer's sorting layer and sorting order, and the render queue of each cached
 * material instance, once at Start and again every frame while isupdate is set. Layer and order
 * are written only when their flags are on; the queue is always written.
 */
using UnityEngine;

/// <summary>
/// DepthAdjust.cs
/// </summary>
public class DepthAdjust : MonoBehaviour
{
    public bool isupdate = true;
    public bool setorder;
    public bool setLayer;
	public int sortingOrder;
	public string sortingLayerName = "Default";
	public int renderQueue = 4000;

	private Renderer render;
	private Material[] materials;

	void Start ()
	{
		render = GetComponent<Renderer>();
		// Cached once, so materials swapped in later are not adjusted.
		materials = render.materials;
		SetDepth();
	}

	void Update ()
	{
		if (isupdate)
		{
			SetDepth();
		}
	}

	public void SetDepth()
	{
		foreach (var material in materials)
		{
			if (setLayer)
				render.sortingLayerName = sortingLayerName;
            if (setorder)
                render.sortingOrder = sortingOrder;
			material.renderQueue = renderQueue;
		}
	}

}
