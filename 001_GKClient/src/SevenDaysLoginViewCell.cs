/*
 * One day slot in the seven-day login view. SetData loads the item icon and sets a quality
 * background for materials and gems. It mirrors the layout on Arabic builds, grays out and tags
 * claimed days, and labels the slot with its inspector-set tag. OnClick forwards the item to
 * OnClickCell.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;
using GKClient;

public class SevenDaysLoginViewCell : MonoBehaviour
{
    public UILabel lblDays;
    public UILabel lblClaim;
    public UILabel lblCount;
    public UITexture ico;
    public UITexture quality;
    public GameObject effect;
    public UISprite ClaimTag;
    public int tag;

    private bool isClaimed = false;

    public GKView.SevenDayItemVO vo;

    void Awake()
    {
        lblClaim.text = I18n.T("common.claimed");
    }

    public void SetData(GKView.SevenDayItemVO itemvo,int Day)
    {
        this.vo = itemvo;
        // Writes the cell's own tag into the item so SevenDaysLoginView.OnClickCell can map back
        // to cells[tag - 1].
        this.vo.tag = tag;
        ItemVO itemVO = ItemProxy.Instance.getGdsItemVO(itemvo.item_id);
        ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), receive =>
        {
            ico.mainTexture = receive;
        }, this.gameObject);
        
        // Only materials and gems get a quality background; for other items the quality texture is
        // left as it was.
        if (itemVO.IsMaterial || itemVO.IsGem)
        {
            quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemVO);
            quality.color = Utils.getQualityColor(itemVO.quality);
        }

        // Mirrors the icon horizontally and moves the count label to x = 40.
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            ico.transform.localScale = new Vector3(-1,1,1);
            lblCount.transform.localPosition = new Vector3(40,lblCount.transform.localPosition.y,lblCount.transform.localPosition.z);
        }

        // A slot counts as claimed when tag <= Day: with Day 3, tags 1 to 3 are gray and tagged,
        // and 4 to 7 stay normal.
        isClaimed = tag <= Day ? true : false;
        if (isClaimed)
        {
            ImageEffect.TurnGray(ico);
        }
        else
        {
            ImageEffect.TurnNormal(ico);
        }
        ClaimTag.gameObject.SetActive(isClaimed);

        // The glow is cleared on every SetData; Refresh turns it back on for today's cell
        // afterwards.
        if (effect.activeSelf)
        {
            effect.SetActive(false);
        }
        lblDays.text = I18n.T("dialog.sevendaylogin.day", new Dictionary<string, object>(){
            {"Day",tag}
        });

        lblCount.text = vo.item_count.ToString();
    }

    public void PlayerEffect()
    {
        effect.SetActive(true);
    }

    public void OnClick()
    {
        SendMessageUpwards("OnClickCell",this.vo);
    }
}
