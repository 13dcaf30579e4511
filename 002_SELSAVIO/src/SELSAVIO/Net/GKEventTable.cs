/*
 * Maps a command and acknowledgement id pair to lists of GKEventDescriptor, and dispatches
 * incoming GKPackets to them along with the owning socket. Each key holds at most one descriptor
 * per once-only flag; callbacks with the same flag are appended to that shared descriptor.
 */
namespace SELSAVIO.Net {
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;

public sealed class GKEventTable {
    private readonly GKWebSocket WebSocket;
    private Dictionary<string, List<GKEventDescriptor>> Table = new Dictionary<string, List<GKEventDescriptor>>();

    public GKEventTable(GKWebSocket webSocket) {
        WebSocket = webSocket;
    }

    /// <summary>
    /// Example: ackid 7 and cmd 1001 give "1001_7". The key puts cmd first, though the parameters
    /// take ackid first.
    /// </summary>
    private string cmdKey(int ackid, int cmd) {
        return String.Format("{0}_{1}", cmd, ackid);
    }

    public void Register(int ackid, int cmd, GKWebSocketCallback callback, bool onlyOnce) {
        List<GKEventDescriptor> descriptors;
        string key = cmdKey(ackid, cmd);

        if(!Table.TryGetValue(key, out descriptors)) {
            Table.Add(key, descriptors = new List<GKEventDescriptor>(1));
        }

        // Only two flag values exist, so a key has at most two descriptors.
        GKEventDescriptor descriptor = descriptors.Find(d => d.onlyOnce == onlyOnce);

        if(descriptor == null) {
            descriptors.Add(new GKEventDescriptor(onlyOnce, callback));
        }
        else {
            descriptor.Callbacks.Add(callback);
        }
    }

    /// <summary>
    /// Drops every callback for the key, both persistent and once-only.
    /// </summary>
    public void Unregister(int ackid, int cmd) {
        string key = cmdKey(ackid, cmd);
        Table.Remove(key);
    }

    public void Unregister(int ackid, int cmd, GKWebSocketCallback callback) {
        List<GKEventDescriptor> descriptors;
        string key = cmdKey(ackid, cmd);

        if(Table.TryGetValue(key, out descriptors)) {
            for(int i = 0; i < descriptors.Count; i++) {
                GKEventDescriptor descriptor = descriptors[i];
                // Removes the callback from every descriptor under the key, but leaves empty
                // descriptors and the key itself in place.
                descriptor.Callbacks.Remove(callback);
            }
        }
    }

    public void Clear() {
        Table.Clear();
    }

    public void Call(int ackid, int cmd, GKPacket packet) {
        List<GKEventDescriptor> descriptors;
        string key = cmdKey(ackid, cmd);

        if(Table.TryGetValue(key, out descriptors)) {
            for(int i = 0; i < descriptors.Count; i++) {
                GKEventDescriptor descriptor = descriptors[i];
                descriptor.Call(WebSocket, packet);
            }
        }
    }

    /// <summary>
    /// Uses the packet's own id and cmd; packets with no registered key are ignored.
    /// </summary>
    public void Call(GKPacket packet) {
        int ackid = packet.id;
        int cmd = packet.cmd;
        string key = cmdKey(ackid, cmd);

        if(Table.ContainsKey(key)) {
            Call(ackid, cmd, packet);
        }
    }
}
}
