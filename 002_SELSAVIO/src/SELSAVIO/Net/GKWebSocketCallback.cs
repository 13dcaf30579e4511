namespace SELSAVIO.Net
{
    /// <summary>
    /// Handler for one packet that a GKWebSocket received for a registered packet id or command.
    /// </summary>
    public delegate void GKWebSocketCallback(GKWebSocket socket, GKPacket packet);
}
