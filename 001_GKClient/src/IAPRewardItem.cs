/*
 * Fills one row of a reward list from a packed int array and reacts to taps on that row. setItem
 * parses the array through Utils.getRewardParseData and picks a texture or a sprite icon. It then
 * writes the name and amount labels and stores the reward type with the parsed equipment or item
 * object. OnClickRewardItem later reads those stored fields to open a detail dialog or a tooltip.
 * UpdateOptionEffect scrolls the highlight texture that marks optional rewards.
 */
using UnityEngine;
using GKClient;
using Spine.Unity;
using SELSAVIO.MVC;
using SELSAVIO;
using System.Security.Cryptography;


public class IAPRewardItem : ViewListItem
{
    public UISprite sprite;
    public UITexture texture;
    public UILabel name;
    public UILabel count;
    public UISprite bg;
    public UITexture quality;
    public UITexture optionEffect;
    public UILabel gemLevel;

    public static string TypeName = "IAPRewardItem";
    private GKClient.EquipVO equipVO;

    private GKClient.ItemVO itemVO;
    private int rewardType;
    private float effectTime;

    //rewardType 0:none 1.item 2.resource 3.hero 4.heroskin 5.heroSoul 6equip

    public IAPRewardItem()
    {
    }

    /// <summary>
    /// rewardDatas holds the reward type at [0], the resource or item id at [1] and the amount at
    /// [2]. index only picks the alternating background, and isOption switches the optionEffect
    /// highlight.
    /// </summary>
    public void setItem(int[] rewardDatas, int index, bool isOption = false)
    {
        object[] data = Utils.getRewardParseData(rewardDatas);
        // Slot 2 of the parsed data picks the icon kind. True loads a texture asynchronously from
        // slots 5 and 0; false uses slot 0 as an atlas sprite name.
        if ((bool)data[2])
        {
            sprite.gameObject.SetActive(false);
            texture.gameObject.SetActive(true);

            Utils.LoadRewardTexture(data[5], data[0], (Texture2D tex) =>
            {
                texture.mainTexture = tex;
            });
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
            {
                texture.transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else
        {
            texture.gameObject.SetActive(false);
            sprite.gameObject.SetActive(true);

            sprite.spriteName = (string)data[0];
        }

        rewardType = rewardDatas[0];

        // Gold rewards swap the label roles: the amount goes into name and a localized extra-gold
        // caption into count. The bracketed hex prefixes are NGUI color markup.
        if (rewardType == (int)RewardTypeConstants.RESOURCE && rewardDatas[1] == (int)ResourceConstants.GOLD)
        {
            name.text = rewardDatas[2].FormatWithComma();
            count.text = "[9D1E0C]" + SELSAVIO.I18N.I18n.T("common.extragold");
        }
        else
        {
            name.text = (string)data[1];
            count.text = "[242217]" + rewardDatas[2].FormatWithComma();
        }

        if (this.bg != null)
        {
            bg.spriteName = index % 2 == 0 ? "dannvliao" : "shennvtiao";
        }

        // Only equipment, and items that are materials or gems, get a quality frame tinted by
        // their quality. Any other reward type clears both cached objects, so a reused row does
        // not open a stale detail on tap.
        bool isQualityIcon = false;
        if (rewardType == (int)RewardTypeConstants.EQUIP)
        {
            isQualityIcon = true;
            equipVO = (GKClient.EquipVO)data[4];
        }
        else if (rewardType == (int)RewardTypeConstants.ITEM)
        {
            this.itemVO = (GKClient.ItemVO)data[6];
            if (itemVO != null)
            {
                if (itemVO.IsMaterial || itemVO.IsGem)
                {
                    isQualityIcon = true;
                }
            }
        }
        else
        {
            this.itemVO = null;
            this.equipVO = null;
        }

        if (isQualityIcon)
        {
            quality.gameObject.SetActive(true);
            if (rewardType == (int)RewardTypeConstants.EQUIP)
            {
                quality.mainTexture = EquipProxy.Instance.loadIcoBGTexture();
                quality.color = Utils.getQualityColor(equipVO.equipmentBuffGDS.EQUIP_QUALITY);
            }
            else if (rewardType == (int)RewardTypeConstants.ITEM)
            {
                quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemVO);
                quality.color = Utils.getQualityColor(itemVO.quality);
            }
        }
        else
        {
            quality.gameObject.SetActive(false);
        }
        if (gemLevel != null)
        {
            gemLevel.gameObject.SetActive(false);
        }
        // The gem level label is shown only for item rewards whose id is a gem. If getGemLevel
        // returns 3, it reads "+3".
        if (rewardType == (int)RewardTypeConstants.ITEM && EquipProxy.Instance.isGem(rewardDatas[1]) && gemLevel != null)
        {
            gemLevel.gameObject.SetActive(true);
            gemLevel.text = "+" + EquipProxy.Instance.getGemLevel(rewardDatas[1]);
        }
        if (optionEffect != null)
        {
            optionEffect.gameObject.SetActive(isOption);
        }
    }

    public void OnClickRewardItem()
    {
        // Equipment opens the detail dialog in mode 2 and gem items open it in mode 3. Other items
        // show a text tooltip, and any other reward type does nothing.
        if (rewardType == (int)RewardTypeConstants.EQUIP && equipVO != null)
        {
            EquipmentDetailData data = new EquipmentDetailData();
            data.equipVO = equipVO;
            data.type = 2;
            GKFrameManager.Instance.Show("equip_detail_dialog", "equip_detail_content", data, "transformwindow");
        }
        else if (rewardType == (int)RewardTypeConstants.ITEM && itemVO != null)
        {
            if (EquipProxy.Instance.isGem(itemVO.id))
            {
                EquipmentDetailData data = new EquipmentDetailData();
                data.itemVO = itemVO;
                data.type = 3;
                GKFrameManager.Instance.Show("equip_detail_dialog", "equip_detail_content", data, "transformwindow");
            }
            else
            {
                // The tooltip anchor moves half the background width right and 10 units down, both
                // scaled by the UI root scale. It is then converted to screen space through the
                // camera of the UICamera that got the click.
                float scale = Utils.getChromeUIRootScale();
                Vector3 pos = transform.position;
                pos.x += bg.width * 0.5f * scale;
                pos.y -= 10 * scale;
                UIItemTip.Show(itemVO.name, itemVO.desc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(pos));
            }
        }
    }

    public void OnDestroy()
    {
        if (IsInvoking("UpdateOptionEffect"))
        {
            CancelInvoke("UpdateEffects");
        }
    }

    /// <summary>
    /// Shifts the optionEffect UV x from 0 toward -1 by 0.01 of the range per call. It stops its
    /// own repeat once the effect object is inactive.
    /// </summary>
    protected void UpdateOptionEffect()
    {
        if (!optionEffect.gameObject.activeSelf)
        {
            CancelInvoke("UpdateOptionEffect");
            return;
        }
        Rect uv = optionEffect.uvRect;

        uv.x = Mathf.Lerp(0, -1, effectTime);
        optionEffect.uvRect = uv;

        // Clamp01 makes the summed steps land exactly on 1 despite float rounding, so the equality
        // test fires and the scroll restarts from 0 after about 100 calls.
        effectTime = Mathf.Clamp01(effectTime + 0.01f);
        if (effectTime == 1)
        {
            effectTime = 0;
        }
    }
}
