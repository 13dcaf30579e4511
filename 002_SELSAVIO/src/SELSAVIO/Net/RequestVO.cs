/*
 * Wraps an outgoing packet with timing and retry state. Clone keeps only the packet, so time,
 * repeatTime and both retry flags return to their defaults.
 */
namespace SELSAVIO.Net {
using UnityEngine;

public class RequestVO {
    public int time;
    public int repeatTime;
    public bool retry = true;
    public bool autoRetry = true;
    public GKPacket packet;

    public RequestVO(GKPacket packet) {
        this.packet = packet;
    }

    internal RequestVO Clone() {
        return new RequestVO(packet);
    }

    public void Reset() {
        time = 0;
    }
}
}
