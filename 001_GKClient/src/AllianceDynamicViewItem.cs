/*
 * One row of the alliance message list, showing a ChatVO's text and its time formatted by
 * Utils.FormatTime. Setting Data calls SetData with the value cast to ChatVO.
 */
using System;
using UnityEngine;
using GKView;

public class AllianceDynamicViewItem : ViewListItem
{
    public static string TypeName = "AllianceDynamicViewItem";

    public UILabel lblTime;
    public UILabel lblMsg;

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
            SetData(data as ChatVO);
        }
    }

    public void SetData(ChatVO vo) {
        lblMsg.text = vo.chatMSG;
        lblTime.text = Utils.FormatTime(vo.time);
    }
}
