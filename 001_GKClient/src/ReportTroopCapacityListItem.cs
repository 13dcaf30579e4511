/*
 * Fills a troop-capacity report row: title, formatted time and description, plus the player icon
 * once it has loaded.
 */
using SELSAVIO;
using GKClient;
using System;
using UnityEngine;

public class ReportTroopCapacityListItem : ViewListItem
{
    public static string TypeName = "ReportTroopCapacityListItem";

    public override string Type { get { return TypeName; } }

    public UILabel lblTitle;
    public UILabel lblTime;
    public UITexture ico_player;
    public UILabel lblDesc;
    public void SetData(ReportTroopCapacityContent content)
    {
        lblTitle.text = content.title;
        lblTime.text = content.formatTime();
        // The icon is applied in the load callback, so it may show up after the other fields.
        PlayerProxy.Instance.loadIconTexture(content.PlayerIco, (iconTexture) =>
        {
            ico_player.mainTexture = iconTexture;
        });
        lblDesc.text = content.desc;
    }
}
