namespace SELSAVIO.Net
{
    /// <summary>
    /// Called with the socket and the packet that matched a registered ack id and command.
    /// </summary>
    public delegate void GKWebSocketCallback(GKWebSocket webSocket, GKPacket packet);
}
