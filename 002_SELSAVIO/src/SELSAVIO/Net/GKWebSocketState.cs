namespace SELSAVIO.Net
{
    /// <summary>
    /// Life cycle of a GKWebSocket: Open only sends, WaitReconnect and Reconnecting may open again,
    /// Closed is final after an explicit Close.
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
