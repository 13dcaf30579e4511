/*
 * Fills one past-king row. It shows the numbered server label, the avatar and a bracketed alliance
 * tag with the name when playerId is positive, or no icon and a no-crown text otherwise, plus the
 * crown time as year.month.day.
 */
using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.I18N;

public class KingListItem : ViewListItem
{
    /// <summary>
    /// Reuse key that KingListContent passes to DequeueReusableItem.
    /// </summary>
    public static string TypeName = "KingListItem";
    public override string Type
    {
        get
        {
            return TypeName;
        }
    }

    public UITexture hero_ico;
    public UILabel lblServerName;
    public UILabel lblPlayerName;
    public UILabel lblDate;

    KingVO vo;

    public void SetData(KingVO vo,int index)
    {
        this.vo = vo;
        lblServerName.text = I18n.T("common.thronetitle.gw") + " #" + index;
        if (vo.playerId > 0)
        {
            // The avatar loads asynchronously and is assigned when the callback fires.
            PlayerProxy.Instance.loadIconTexture(vo.avatar, obj =>
            {
                hero_ico.mainTexture = obj;
            });
            lblPlayerName.text = Utils.AddBrackets(vo.allianceTag,vo.playerName);
        }
        else
        {
            hero_ico.mainTexture = null;
            lblPlayerName.text = I18n.T("common.nocrown");
        }
        lblDate.text = I18n.T("common.crowntdate") + ": " + Utils.formatterTimestamp(vo.crowntime,"yyyy.MM.dd");
    }
}
