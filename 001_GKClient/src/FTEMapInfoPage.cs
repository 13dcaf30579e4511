/*
 * One page of the intro cover table. It converts its data to an index, swaps in the texture
 * "fte_<index>" after unloading the old one, sets the indexed title and description, and fades its
 * image by its distance from the centre.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using UnityEngine;

public class FTEMapInfoPage : CoverItem
{
    public UITexture img;
    public UILabel lblTitle;
    public UILabel lblDesc;

    public override void UpdateData(object data)
    {
        SetData(Convert.ToInt32(data));
    }

    public void SetData(int index)
    {
        var path = "Textures/fte/fte_" + index;

        // 清除进入时缓存
        if (img.mainTexture != null)
        {
            Resources.UnloadAsset(img.mainTexture);
            img.mainTexture = null;
        }

        img.mainTexture = Resources.Load<Texture2D>(path);

        lblTitle.text = I18n.T("mapfteinfo.title." + index);
        lblDesc.text = I18n.T("mapfteinfo.desc." + index);
    }

    public override float UpdatePosition(UnityEngine.Transform mParent, float cellWidth, float downScale, float offset)
    {
        float distance = base.UpdatePosition(mParent, cellWidth, downScale, offset);
        // Alpha falls with distance. Example: cellWidth 400, downScale 0.8, distance 400 gives
        // (400-80)/400 = 0.8; distance 0 gives 1.
        img.alpha = (cellWidth - distance * (1 - downScale)) / cellWidth;
        return distance;
    }
}
