namespace SELSAVIO.Net
{
    /// <summary>
    /// State carried by NetErrorNotication. GKWebSocket reports its transport errors as plain
    /// ints that GKNet casts to this enum: 2 while it reconnects by itself, 3 on an unexpected
    /// close, 5 on an error without reconnecting, 6 once it gives up. NetRTSCommand reacts to
    /// the first seven; an error reply of the server is reported as ERROR_RESPONSE, which is the
    /// Receive case there.
    /// </summary>
    public enum GKWebSocketErrors
    {
        Receive = 0,
        Seq_Error = 1,
        Connect_Timeout = 2,
        Socket_Close = 3,
        Receive_Timeout = 4,
        Socket_Error = 5,
        Error = 6,

        ERROR_RESPONSE = Receive,
        SERVER_ERROR = 7,
        SOCKET_OPENED = 8,
        SOCKET_DISCONNECTED = 9,
        net_no_signal = 10,
        NetworkException = 11,
        LOGIN_FAILURE = 12
    }
}
