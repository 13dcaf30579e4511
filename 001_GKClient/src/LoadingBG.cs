/*
 * LoadingBG lays out the loading screen once, on Start, from the screen aspect ratio. A ratio of
 * 1.6 or more picks the logo object and the lower background anchors; a narrower screen picks
 * logo1 and the 0 to 1000 anchors. In the Arabic build logo1 is instead a mesh that gets a texture
 * from Resources and is scaled to the screen height and mirrored. OnDestroy lets go of the
 * textures and unloads unused assets.
 */
using UnityEngine;
using SELSAVIO.APP_VERSION;

public class LoadingBG : MonoBehaviour
{
    public UITexture bg;
    public GameObject logo;
    public GameObject logo1;
    
    // Use this for initialization
    public void Start()
    {
        AdjustPosition();
    }
    
    void AdjustPosition()
    {
        // For example, 1920x1080 gives 1.78 and takes the wide branch, while 1024x768 gives 1.33
        // and takes the narrow one.
        var aspectRatio = Screen.width * 1.0f / Screen.height;

        if (aspectRatio >= 1.6f)
        {
            if (!AppVersion.IS_ARABIC_VERSION)
            {
                logo.SetActive(true);
                logo1.SetActive(false);
                setLogos();
            }

            bg.bottomAnchor.Set(0, -30);
            bg.topAnchor.Set(0, 970);
        }
        else
        {
            if (!AppVersion.IS_ARABIC_VERSION)
            {
                logo.SetActive(false);
                logo1.SetActive(true);
                setLogos();
            }

            bg.bottomAnchor.Set(0, 0);
            bg.topAnchor.Set(0, 1000);
        }

        if (AppVersion.IS_ARABIC_VERSION)
        {
            // Depth (z) follows the screen height: (height - 693) / 10, clamped to 16.6..27.3. A
            // height of 900 gives 20.7, and 1334 gives 64.1, which is clamped to 27.3. x is then
            // recomputed to keep the original z:x ratio and negated, which mirrors the logo.
            setLogoTexture(logo1.GetComponent<MeshRenderer>());

            Vector3 scale = logo1.transform.localScale;
            float ratio = scale.z / scale.x;
            scale.z = (Utils.screenHeight - 633 - 60) / 10f;
            if (scale.z > 27.3f)
            {
                scale.z = 27.3f;
            }
			if (scale.z < 16.6f)
			{
				scale.z = 16.6f;
			}
            scale.x = -(scale.z / ratio);
            logo1.transform.localScale = scale;

            Vector3 pos = logo1.transform.localPosition;
            // This puts the logo's top about 8 units above the upper screen edge; for height 900
            // and z 20.7, y = 450 - 103.5 + 8 = 354.5.
            pos.y = (Utils.screenHeight / 2f - scale.z * 10 / 2) + 8f;
            logo1.transform.localPosition = pos;
        }

        bg.UpdateAnchors();
    }

    private void setLogos()
    {
        UITexture logoImg;
        if (logo.activeSelf)
        {
            logoImg = logo.GetComponent<UITexture>();
        }
        else
        {
            logoImg = logo1.GetComponent<UITexture>();
        }

        Rect rect = logoImg.uvRect;
        Vector2 size = rect.size;
        // Only the vertical UV offset changes, keeping the current rect size; the offset depends
        // on AccountProxy.supportZH.
        Vector2 offset = AccountProxy.supportZH() ? new Vector2(0, 0.2861f) : new Vector2(0, 0.6777f);
        logoImg.uvRect = new Rect(offset, size);
    }

    public void OnDestroy()
    {
        bg.mainTexture = null;

        if (AppVersion.IS_ARABIC_VERSION)
        {
            MeshRenderer logoRender = logo1.GetComponent<MeshRenderer>();
            // The Arabic logo texture came from Resources.Load in setLogoTexture, so it is
            // unloaded explicitly; the UITexture logos are just detached.
            if (logoRender.material.mainTexture != null)
            {
                Resources.UnloadAsset(logoRender.material.mainTexture);
                logoRender.material.mainTexture = null;
            }
        }
        else
        {
            logo.GetComponent<UITexture>().mainTexture = null;
            logo1.GetComponent<UITexture>().mainTexture = null;
        }
        
        Resources.UnloadUnusedAssets();
    }

    private void setLogoTexture(MeshRenderer logo)
    {
        logo.material.mainTexture = Resources.Load<Texture2D>("Textures/_loading/loading_view");

        // The offset 0.6777 plus the scale 0.3223 adds up to 1, so the mesh shows the top band of
        // the loaded texture.
        logo.material.mainTextureOffset = new Vector2(0, 0.6777f);
        logo.material.mainTextureScale = new Vector2(1f, 0.3223f);

        FlagFloat flag = logo.GetComponent<FlagFloat>();
        if(flag != null)
        {
            flag.isStop = false;
        }
    }
}
