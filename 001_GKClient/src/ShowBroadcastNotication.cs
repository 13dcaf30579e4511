/*
 * Always posts BROAD_CAST with one BroadCastVO. The field is readonly, so receivers can read the
 * reference but cannot reassign it.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class ShowBroadcastNotication: Notification
{
    public ShowBroadcastNotication(BroadCastVO vo) : base(BROAD_CAST)
    {
        broadCast = vo;
    }

    public const string BROAD_CAST = "ShowBroadcastNotication";

    public readonly BroadCastVO broadCast;
}
