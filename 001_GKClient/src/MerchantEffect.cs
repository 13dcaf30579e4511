/*
 * Animates a merchant object on a repeating one-second cycle: with isFlash it pulses the alpha of
 * every child MeshRenderer, and with isScale it grows the object's x and z scale.
 */
using UnityEngine;

public class MerchantEffect : MonoBehaviour
{
    public bool isFlash = false;
    public bool isScale = false;

    MeshRenderer[] meshRenderers ;

    float lerpTime = 0.0f;

    public void Awake()
    {
        if (isFlash)
        {
            // Renderers are gathered only if isFlash is already set in Awake, and Update reads
            // meshRenderers[0], so at least one child MeshRenderer must exist.
            meshRenderers = GetComponentsInChildren<MeshRenderer>();
        }
    }
	
	// Update is called once per frame
    public void Update()
    {
        if (isFlash)
        {
            Color color = meshRenderers[0].material.color;

            // Example: lerpTime 0.7 gives PingPong(0.7, 0.5) = 0.3 and alpha 0.8. Alpha rises from
            // 0.5 to 1 over the first half second and falls back over the second half.
            color.a = 0.5f + Mathf.PingPong(lerpTime, 0.5f);
            
            foreach (MeshRenderer mr in meshRenderers)
            {
                mr.material.color = color;
            }
        }

        if (isScale)
        {
            Vector3 scale = transform.localScale;
            // x and z go from 0.1 to 1 across the cycle, and y is left unchanged.
            float s = Mathf.Lerp(0.1f, 1, lerpTime);

            if (lerpTime == 0) s = 0.1f;

            scale.x = s;
            scale.z = s;

            transform.localScale = scale;
        }


        if (isFlash || isScale)
        {
            // Clamping makes lerpTime land exactly on 1, so the equality test fires and restarts
            // the cycle at 0.
            lerpTime = Mathf.Clamp01(lerpTime + Time.deltaTime);
            if (lerpTime == 1)
            {
                lerpTime = 0;
            }
        }
	}
}
