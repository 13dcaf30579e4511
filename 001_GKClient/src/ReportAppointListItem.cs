/*
 * Fills an alliance-appointment report row: title, time and description at once, and the player
 * icon once it has loaded.
 */
using SELSAVIO;
using GKClient;
using System;
using UnityEngine;

public class ReportAppointListItem : ViewListItem
{
    public static string TypeName = "ReportAppointListItem";

    public override string Type { get { return TypeName; } }

    public UILabel lblTitle;
    public UILabel lblTime;
    public UITexture ico_player;
    public UILabel lblDesc;

    public void SetData(ReportAlliancePointContent content)
    {
        lblTitle.text = content.title;
        lblTime.text = content.formatTime();
        // The texture is applied inside the load callback rather than on return, so the icon may
        // show up a little after the text.
        PlayerProxy.Instance.loadIconTexture(content.PlayerIco, (iconTexture) =>
        {
            ico_player.mainTexture = iconTexture;
        });
        lblDesc.text = content.desc;
    }
}
