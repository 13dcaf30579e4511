/*
 * Fills a rally-dismissal report row with title, formatted time and description, and sets the
 * player icon when its asynchronous load completes.
 */
using SELSAVIO;
using GKClient;
using System;
using UnityEngine;

public class RallyCancelListItem : ViewListItem
{
    public static string TypeName = "RallyCancelListItem";

    public override string Type { get { return TypeName; } }

    public UILabel lblTitle;
    public UILabel lblTime;
    public UITexture ico_player;
    public UILabel lblDesc;

    public void SetData(RallyDismissContent content)
    {
        lblTitle.text = content.title;
        lblTime.text = content.formatTime();
        // The icon is requested by the content's PlayerIco path and is assigned only inside the
        // callback, so the texture can appear after SetData returns.
        PlayerProxy.Instance.loadIconTexture(content.PlayerIco, (iconTexture) =>
        {
            ico_player.mainTexture = iconTexture;
        });
        lblDesc.text = content.desc;
    }
}
