/*
 * Shows one advert banner in the login activity's list. SetData shows a loading indicator, gets
 * the banner's asset name asynchronously, then loads its texture from a bundle.
 * setBundleAssetsResult then fills in the picture, description and multiplier. A click sends the
 * banner type up the hierarchy, and OnDestroy releases the loaded texture.
 */
using SELSAVIO.AssetBundles;
using SELSAVIO.I18N;
using GKClient;
using System;
using UnityEngine;

public class ActivityLoginAdvertItem : ViewListItem
{
    public UITexture texture;
    public UILabel lblDesc;
    public UILabel lblMult;
    public UILabel lblButton;
    public GameObject indicator;

    private ActivityLoginAdvertVO vo;
    private string assetName;

    public static string TypeName = "ActivityLoginAdvertItem";
    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public override void initUI()
    {
        this.transform.Reset();
    }

    public void SetData(ActivityLoginAdvertVO vo, int depth)
    {
        this.vo = vo;
        // Description and multiplier stay hidden until the texture load completes;
        // setBundleAssetsResult shows them again.
        lblDesc.gameObject.SetActive(false);
        lblMult.transform.parent.gameObject.SetActive(false);
        lblButton.text = I18n.T("common.subscribe");

        NetIndicatorManager.Instance.ShowIndicator(vo.MutexKey, new NetIndicatorVO
        {
            trigger = indicator,
            POS = INDICATOR_POS.CUSTOM,
            Depth = depth
        });

        // The asset name is stored so OnDestroy unloads the same asset; OnDestroy unloads only
        // once this callback has set a name.
        vo.getAssetName(delegate(string assetName)
        {
            this.assetName = assetName;
            ResourceManager.Instance.getBundleAssets(this, assetName, typeof(Texture2D), delegate(UnityEngine.Object result)
            {
                setBundleAssetsResult(result);
            }, string.Empty, false);
        });
    }

    private void setBundleAssetsResult(UnityEngine.Object result)
    {
        if (result != null)
        {
            texture.mainTexture = result as Texture2D;
        }
        NetIndicatorManager.Instance.HideIndicator(vo.MutexKey);
        lblDesc.gameObject.SetActive(true);

        // The multiplier badge appears only for positive values, e.g. Mult 3 shows "3x".
        if (vo.Mult > 0)
        {
            lblMult.transform.parent.gameObject.SetActive(true);
            lblMult.text = vo.Mult + "x";
        }

        vo.getDesc(delegate(string desc)
        {
            lblDesc.text = desc;
        });
    }

    public void OnClickItem()
    {
        // Handled by ActivityLoginView.OnOpenBanner, which casts the object back to ADVERT_TYPE.
        this.SendMessageUpwards("OnOpenBanner", vo.type);
    }

    private void OnDestroy()
    {
        if (assetName != null)
        {
            Singleton<Bundles>.Instance.UnloadAsset(assetName, typeof(Texture2D), this, true);
        }
    }
}
