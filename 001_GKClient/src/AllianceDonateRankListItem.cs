/*
 * One row of the donation ranking. Its Type joins TypeName with Style, so the list reuses rows
 * only within the same style. Setting Data fills the name, "R"-prefixed pos, avatar and points
 * from an AllianceDonateRankServerVO, plus the rank marker for its style.
 */
using GKServer;
using UnityEngine;

public class AllianceDonateRankListItem : ViewListItem
{
    public static string TypeName = "AllianceDonateRankListItem";

    public int Style = 0;  //0 big, 1 middle, 2 small
    public UILabel lblPos;
    public UILabel lblName;
    public UILabel lblPoint;
    public UITexture icon;
    public GameObject avatar;
    public UISprite rank_bg;
    public UILabel lblRank;

    private AllianceDonateRankServerVO rankVo;

    public override string Type
    {
        get { return TypeName + Style; }
    }

    public override object Data
    {
        get
        {
            return data;
        }
        set
        {
            data = null;
            data = value;
            SetData(data as AllianceDonateRankServerVO);
        }
    }

    public void SetData(AllianceDonateRankServerVO vo)
    {
        rankVo = vo;
        lblName.text = rankVo.name;
        lblPos.text = "R" + rankVo.pos;
        PlayerProxy.Instance.loadIconTexture(rankVo.avatar, (obj) => icon.mainTexture = obj);
        // In the Arabic build, the rank background is mirrored horizontally for styles 0 and 1
        // only.
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            if (Style == 0 || Style == 1)
            {
                rank_bg.transform.localScale = new Vector3(-1, 1, 1);
            }
        }

        // Style 1 shows "rank_2" for order 2 and "rank_3" for any other order. Style 2 writes the
        // numeric order instead, and style 0 sets neither.
        if (Style == 1)
        {
            if (vo.order_id == 2)
            {
                rank_bg.spriteName = "rank_2";
            }
            else
            {
                rank_bg.spriteName = "rank_3";
            }
        }
        else if (Style == 2)
        {
            lblRank.text = vo.order_id.FormatWithComma();
        }
        lblPoint.text = rankVo.val.FormatWithComma();
    }
}
