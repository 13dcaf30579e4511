/*
 * Fills a report row for an alliance building being destroyed, with text set directly and the
 * player icon set asynchronously.
 */
using SELSAVIO;
using GKClient;
using System;
using UnityEngine;

public class ReportBuildingDestroyListItem : ViewListItem
{
    public static string TypeName = "ReportBuildingDestroyListItem";

    public override string Type { get { return TypeName; } }

    public UILabel lblTitle;
    public UILabel lblTime;
    public UITexture ico_player;
    public UILabel lblDesc;

    public void SetData(ReportAllianceBuildingDestroyContent content)
    {
        lblTitle.text = content.title;
        lblTime.text = content.formatTime();
        // PlayerIco names the icon to load; the callback writes the loaded texture into ico_player
        // whenever the load finishes.
        PlayerProxy.Instance.loadIconTexture(content.PlayerIco, (iconTexture) =>
        {
            ico_player.mainTexture = iconTexture;
        });
        lblDesc.text = content.desc;
    }
}
