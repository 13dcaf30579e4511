/*
 * Scrolls the renderer's texture upward at 0.15 per second, keeping the offset between 0 and 1.
 */
using UnityEngine;

public class MapKingSafetyEffect : MonoBehaviour 
{
    public MeshRenderer renderer;
	void Update () 
    {
        Vector2 offset = this.renderer.material.mainTextureOffset;
        offset.y += Time.deltaTime * 0.15f;
        // Example: 0.99 plus 0.02 gives 1.01, which wraps to 0.01.
        if (offset.y >= 1.0f)
        {
            offset.y = offset.y - 1.0f;
        }
        this.renderer.material.mainTextureOffset = offset;
	}
}
