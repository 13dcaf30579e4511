/*
 * Always posts SHOW_UI_NOTICE with a single show flag.
 */
using UnityEngine;

public class ShowUINoticeNotication : SELSAVIO.MVC.Notification
{
    public static string SHOW_UI_NOTICE = "ShowUINoticeNotication";

    public bool show;
    public ShowUINoticeNotication(bool show) : base(SHOW_UI_NOTICE)
    {
        this.show = show;
    }
}
