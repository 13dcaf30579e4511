/*
 * Renders one leaderboard row from a RankVO. Assigning Data calls SetData, which fills the name
 * and tag labels in one way for alliance rankings and another for player rankings. SetData then
 * sets the rank display according to Style, shows one of the new, up, down or unchanged markers,
 * and places lblTag just after lblTagName. Click sends the row's alliance or player id up the
 * hierarchy by method name to RankView.
 */
using UnityEngine;
using System;
using SELSAVIO.I18N;
using GKClient;

public class RankViewItem : ViewListItem
{

    private RankVO rankVo;

    /// <summary>
    /// RankView appends 0, 1 or 2 to this name to build its pool keys.
    /// </summary>
    public static string TypeName = "RankViewItem";

    /// <summary>
    /// Tier set in the prefab: 0 for row 0, 1 for rows 1–2, 2 for the rest. Only tiers 1 and 2
    /// change the rank display here.
    /// </summary>
    public int Style;

    public UILabel lblTagName;
    public UILabel lblTag;
    public UILabel lblName;
    public UILabel lblUp;
    public UILabel lblDown;
    public UILabel lblBalance;
    public UILabel lblScore;

    public AllianceBadge badge;
    public UITexture icon;

    public GameObject avatar;

    public override string Type
    {
        get { return TypeName; }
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
            SetData(data as RankVO);
        }
    }

    public UISprite rank_bg;

    public UILabel lblRank;

    /// <summary>
    /// Player rows load their avatar asynchronously. Alliance rows show the badge and the leader's
    /// name instead.
    /// </summary>
    public void SetData(RankVO vo)
    {
        rankVo = vo;
        if (rankVo.is_alliance_rank)
        {
            badge.gameObject.SetActive(true);

            avatar.gameObject.SetActive(false);

            badge.SetBadge(new AllianceBadgeVO(rankVo.badge));
            lblName.text = rankVo.title_alliance_name;
            lblTagName.text = I18n.T("alliance.leader") + ":";
            lblTag.text = rankVo.leader_name;
            badge.SetBadge(new AllianceBadgeVO(rankVo.badge));
        }
        else
        {
            badge.gameObject.SetActive(false);
            avatar.gameObject.SetActive(true);

            if (rankVo.in_alliance)
            {
                lblName.text = rankVo.player_name;
                lblTagName.text = I18n.T("common.alliance") + ":";
                lblTag.text = rankVo.title_alliance_name;
            }
            else
            {
                lblName.text = rankVo.player_name;
                lblTagName.text = I18n.T("common.alliance") + ":";
                lblTag.text = I18n.T("common.none");
            }
            PlayerProxy.Instance.loadIconTexture(rankVo.avatar, obj =>
            {
                icon.mainTexture = obj;
            });
        }
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            if (Style == 0 || Style == 1)
            {
                //切换成相反的图片
                rank_bg.transform.localScale = new Vector3(-1, 1, 1);
            }
        }

        if (Style == 1)
        {
            // Middle rows sit at indices 1 and 2, so rank 2 gets "rank_2" and any other rank gets
            // "rank_3".
            if (vo.rank == 2)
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
            lblRank.text = ExtraMethods.FormatWithComma(vo.rank);
        }

        // The new flag wins over rank_delta. After that, a negative delta shows its absolute value
        // in lblDown (for example, -3 shows "3"), a positive delta shows in lblUp, and zero shows
        // lblBalance.
        if (Convert.ToBoolean(vo.is_new))
        {
            lblUp.gameObject.SetActive(true);
            lblDown.gameObject.SetActive(false);
            lblBalance.gameObject.SetActive(false);
            lblUp.text = I18n.T("common.new");
        }
        else if (vo.rank_delta < 0)
        {
            lblUp.gameObject.SetActive(false);
            lblBalance.gameObject.SetActive(false);
            lblDown.gameObject.SetActive(true);
            lblDown.text = ExtraMethods.FormatWithComma(Math.Abs(vo.rank_delta));
        }
        else if (vo.rank_delta > 0)
        {
            lblBalance.gameObject.SetActive(false);
            lblUp.gameObject.SetActive(true);
            lblDown.gameObject.SetActive(false);
            lblUp.text = ExtraMethods.FormatWithComma(vo.rank_delta);
        }
        else
        {
            lblBalance.gameObject.SetActive(true);
            lblUp.gameObject.SetActive(false);
            lblDown.gameObject.SetActive(false);
        }

        lblScore.text = ExtraMethods.FormatWithComma(rankVo.score);

        // Left-to-right layouts shift the tag by the tag-name width plus 4. The Arabic build
        // shifts by half of each width plus 4: widths 60 and 40 give 30 + 4 + 20 = 54.
        Vector3 lblTagPos = lblTagName.transform.localPosition;
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            lblTagPos.x +=((lblTagName.width/2) +4 +(lblTag.width/2));
        }
        else
        {
            lblTagPos.x += lblTagName.width + 4;
        }
        lblTag.transform.localPosition = lblTagPos;
    }

    /// <summary>
    /// The message names must match RankView's getAllianceInfo and getUserInfo.
    /// </summary>
    public void Click()
    {
        if (rankVo.is_alliance_rank)
        {
            SendMessageUpwards("getAllianceInfo", rankVo.alliance_id);
        }
        else
        {
            SendMessageUpwards("getUserInfo", rankVo.player_id);
        }
    }
}
