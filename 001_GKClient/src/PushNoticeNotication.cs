/*
 * Always posts PUSH_NOTICE with a notice id, an int type and an optional argument dictionary that
 * defaults to null.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;

public class PushNoticeNotication:Notification
{
    public static string PUSH_NOTICE = "PushNoticeNotication";

    public string id;
    public int type;
    public Dictionary<string, object> args;

    public PushNoticeNotication(string id, int type, Dictionary<string, object> args = null) : base(PUSH_NOTICE)
    {
        this.id = id;
        this.type = type;
        this.args = args;
    }
}
