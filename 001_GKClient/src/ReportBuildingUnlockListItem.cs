/*
 * Fills a report row for an alliance building being unlocked: title, formatted time, description,
 * and the player icon after its load.
 */
using SELSAVIO;
using GKClient;
using System;
using UnityEngine;

public class ReportBuildingUnlockListItem : ViewListItem
{
    public static string TypeName = "ReportBuildingUnlockListItem";

    public override string Type { get { return TypeName; } }

    public UILabel lblTitle;
    public UILabel lblTime;
    public UITexture ico_player;
    public UILabel lblDesc;
    public void SetData(ReportAllianceBuildingUnlockContent content)
    {
        lblTitle.text = content.title;
        lblTime.text = content.formatTime();
        // The icon is set inside the callback, not when SetData returns, so the texture can arrive
        // after the text fields are filled.
        PlayerProxy.Instance.loadIconTexture(content.PlayerIco, (iconTexture) =>
        {
            ico_player.mainTexture = iconTexture;
        });
        lblDesc.text = content.desc;
    }
}
