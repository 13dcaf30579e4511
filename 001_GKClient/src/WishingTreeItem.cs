/*
 * Shows one wishable resource slot with its amount and an optional gold cost. A click is sent up
 * the hierarchy as a ClickWish message.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
public class WishingTreeItem : MonoBehaviour
{
    public UILabel lblNum;
    public UILabel lblGold;
    public GameObject goldObj;
    public UILabel lblTips;

    public ResourceConstants wishTag;

    private WishingTreeResourceVO vo;

    void Start()
    {
        lblTips.text = I18n.T("common.clicktoget");
    }

    public void updateUI(WishingTreeResourceVO _vo, bool isShowGold)
    {
        vo = _vo;
        goldObj.SetActive(isShowGold);
        lblGold.text = vo.self_glod_count.ToString();
        lblNum.text = vo.self_resource_count.FormatWithComma();
    }

    public void ClickItem()
    {
        if (vo == null)
        {
            return;
        }
        // Clicks are ignored before updateUI has run. The array holds the tag, the gold count, the
        // resource count and the tag again.
        int[] param = new int[] { (int)wishTag, vo.self_glod_count, vo.self_resource_count, (int)wishTag };
        this.SendMessageUpwards("ClickWish", param);
    }
}
