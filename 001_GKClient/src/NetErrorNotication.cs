/*
 * Reports network errors through four constructors, each filling its own fields while the rest
 * keep null or 0. The socket form always posts NET_ERROR with the socket, its GKWebSocketErrors
 * state and an optional error packet. The AlertInfo form always posts START_UP_NET_ERROR with a
 * level that defaults to 0.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class NetErrorNotication : Notification
{
	public const string NET_ERROR = "netErrorNotification";
    public const string SERVER_MAINTANCE = "server_maintance";
    public const string FORBID_LOGIN = "forbid_login";
    public const string START_UP_NET_ERROR = "start_up_net_error";
    public const string HIDE_START_UP_NET_ERROR = "hide_start_up_net_error";

	public NetErrorNotication(GKWebSocket socket, GKWebSocketErrors state, SELSAVIO.Net.ServerPacket.Error packet = null) : base(NET_ERROR)
	{
		this.socket = socket;
		this.state = state;
        this.error = packet;
	}

    public NetErrorNotication(AlertInfo _info, int level = 0) : base(START_UP_NET_ERROR)
    {
        info = _info;
        this.level = level;
    }

    public NetErrorNotication(string noti):base(noti)
    {
    }
    /// <summary>
    /// Takes any name and sets only time.
    /// </summary>
    public NetErrorNotication(string noti, int time)
        : base(noti)
    {
        this.time = time;
    }

    public GKWebSocket socket;
	public GKWebSocketErrors state;
    public SELSAVIO.Net.ServerPacket.Error error;
    public AlertInfo info;
    public int level;
    public int time;
}
