namespace SELSAVIO.Net
{
    /// <summary>
    /// Connection state of a GKWebSocket: Init until the first Open, Connecting until the socket
    /// opens, Open, WaitReconnect after a network error, Reconnecting while a delayed reconnect is
    /// due, Closed after Close or Dispose.
    /// </summary>
    public enum GKWebSocketState
    {
        Init,
        Connecting,
        Open,
        WaitReconnect,
        Reconnecting,
        Closed
    }
}
