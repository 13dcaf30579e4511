/*
 * Carries ranking updates under a caller-chosen name. Depending on the constructor, the payload is
 * an int list type, a time string, or nothing; the payload fields it does not set stay at 0 or
 * null.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class RankNotification : Notification
{
    public const string UPDATE_RANK_LIST = "update_rank_list";

    public int m_Type;

    public RankNotification(string noti, int type) : base(noti)
    {
        m_Type = type;
    }

    public const string UPDATE_RANK_TIME = "update_rank_time";

    public string time;
    
    public RankNotification(string noti, string time) : base(noti)
    {
        this.time = time;
    }

    public const string REFRESH_ENTIRE_TIME = "refresh_entire_time";

    public RankNotification(string noti) : base(noti)
    {
    }
}
