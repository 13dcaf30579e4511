namespace SELSAVIO.Net
{
    /// <summary>
    /// What NetErrorNotication reports. GKWebSocket raises plain ints that GKNet casts to this
    /// enum: 2 when AutoConnect reconnects by itself, 3 for an unexpected close, 4 for a ping
    /// timeout, 5 for a socket error, 6 when the socket gives up. A server's error reply
    /// (ERROR_RESPONSE, SERVER_ERROR) carries its Error, which NetRTSCommand reads under Receive.
    /// </summary>
    public enum GKWebSocketErrors
    {
        Receive = 1,
        Socket_Error = 2,
        Socket_Close = 3,
        Receive_Timeout = 4,
        Connect_Timeout = 5,
        Error = 6,
        Seq_Error = 7,
        ERROR_RESPONSE = Receive,
        SERVER_ERROR = Receive,
        SOCKET_OPENED = 8,
        SOCKET_DISCONNECTED = 9,
        LOGIN_FAILURE = 10,
        NetworkException = 11,
        net_no_signal = 12
    }
}
