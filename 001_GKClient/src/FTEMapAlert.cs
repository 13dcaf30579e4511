/*
 * Fills a detail popup for one map cell. The cell's kind sets an image index, a title key and a
 * description, the matching texture is loaded, and the scroll bounds are sized to fit the
 * description.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using UnityEngine;
using UnityEngine.SocialPlatforms;

[ContentIDAttribute("fte_map_alert")]
[RegisterAttribute(typeof(FTEMapAlertMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class FTEMapAlert : GKContent
{

    public UITexture image;
    public UILabel titleLabel;
    public UILabel descLabel;
    public UIScrollView scrollView;
    public UIPanel panel;

    public void SetData(MapCellVO mapCell)
    {
        int imageIndex = 0;

        // 清除进入时缓存
        if (image.mainTexture != null)
        {
            Resources.UnloadAsset(image.mainTexture);
            image.mainTexture = null;
        }

        var descString = string.Empty;

        // Kinds are checked in this order and the first match wins; a cell that is both IsFogTower
        // and isMonster is shown as a tower. A cell matching none keeps index 0 (fog image and
        // title) with an empty description.
        if (mapCell.IsFog)
        {
            imageIndex = 0;

            descString = I18n.T("mapres.fog.detail");
        }
        else if (mapCell.isResource)
        {
            imageIndex = 1;
            descString = I18n.T("mapres.res.detail");
        }
        else if (mapCell.isCity)
        {
            imageIndex = 3;
            descString = I18n.T("mapres.city.detail");
        }
        else if (mapCell.IsFogTower)
        {
            imageIndex = 6;
            descString = I18n.T("mapres.tower.detail");
        }
        else if (mapCell.IsMapMerchant)
        {
            imageIndex = 7;
            descString = I18n.T("mapres.merchant.detail");
        }
        else if (mapCell.IsMapMerchantStation)
        {
            imageIndex = 8;
            descString = I18n.T("mapres.merchant.station.detail");
        }
        else if (mapCell.isMonster)
        {
            imageIndex = 2;
            descString = I18n.T("mapres.monster.detail");
        }
        else if (mapCell.isCampsite || mapCell.isAllianceCampsite)
        {
            imageIndex = 9;
            descString = I18n.T("mapres.barbariancamp.detail");
        }

        image.mainTexture = Resources.Load<Texture2D>("Textures/fte/fte_" + imageIndex);

        titleLabel.text = I18n.T("mapfteinfo.title." + imageIndex);
        descLabel.text = descString;

        float descWidth = descLabel.width;
        float descHeight = descLabel.height;
        // Bounds are at least as large as the panel's clip region, so short text fills the view
        // without scrolling. RestrictWithinBounds(true) snaps the content back inside at once.
        descWidth = Mathf.Max( descWidth, panel.baseClipRegion.z);
        descHeight = Mathf.Max(descHeight, panel.baseClipRegion.w);

        scrollView.bounds = new Bounds(
            new Vector3(descWidth / 2, -descHeight / 2, 0),
            new Vector3(descWidth, descHeight, 0)
            );
        scrollView.RestrictWithinBounds(true);

    }
}
