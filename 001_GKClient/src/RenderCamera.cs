/*
 * Copies what shotCam renders into a Texture2D and shows it in a UITexture. Start uses the
 * camera's target texture, or creates a square one and records that this component owns it.
 * OnPostRender copies every frame, or only once when isAnimation is false, and OnDestroy frees
 * only the textures this component made.
 */
using UnityEngine;

public class RenderCamera : MonoBehaviour
{
    public Camera shotCam;
    public UITexture texture;
    public bool isAnimation = true;//动画待机部队台子是否需要转动动作

    private Texture2D tex;
    private RenderTexture rt;
    private Rect rect;

    public int targetTextureSize = 512;//此值必须是2的幂数，如512,1024等
    private bool isCreateTargetTexture;

    void Start()
    {
        if (shotCam.targetTexture == null)
        {
            shotCam.targetTexture = new RenderTexture(targetTextureSize, targetTextureSize, 0);
            isCreateTargetTexture = true;
        }
        rt = shotCam.targetTexture;
        tex = new Texture2D(rt.width, rt.height);

        rect = new Rect(0, 0, rt.width, rt.height);
    }

    void OnPostRender()
    {
        // ReadPixels reads from the active render texture, so rt must be made active before the
        // whole rect is copied.
        RenderTexture.active = rt;
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();
        texture.mainTexture = tex;
        if(!isAnimation)
            this.enabled = false;
    }

    void OnDestroy()
    {
        if (tex != null)
            Destroy(tex);

        if (isCreateTargetTexture)
            Destroy(shotCam.targetTexture);
    }
}
