/*
 * Fills a healing report row from ReportHealingContent, setting the text fields at once and the
 * player icon when its load calls back.
 */
using SELSAVIO;
using GKClient;
using System;
using UnityEngine;

public class ReportHealingListItem : ViewListItem
{
    public static string TypeName = "ReportHealingListItem";

    public override string Type { get { return TypeName; } }

    public UILabel lblTitle;
    public UILabel lblTime;
    public UITexture ico_player;
    public UILabel lblDesc;

    public void SetData(ReportHealingContent content)
    {
        lblTitle.text = content.title;
        lblTime.text = content.formatTime();
        // ico_player receives the texture only when the asynchronous load for PlayerIco completes.
        PlayerProxy.Instance.loadIconTexture(content.PlayerIco, (iconTexture) =>
        {
            ico_player.mainTexture = iconTexture;
        });
        lblDesc.text = content.desc;
    }
}
