/*
 * Groups the callbacks registered for one socket event key that share the same once-only flag.
 * Call invokes them in registration order, each inside its own try, so a throwing callback is
 * reported and the others still run.
 */
using SELSAVIO.MVC;
using System;
using System.Collections.Generic;

namespace SELSAVIO.Net {
sealed class GKEventDescriptor {
    public readonly bool onlyOnce;

    public GKEventDescriptor(bool onlyOnce, GKWebSocketCallback callback) {
        this.onlyOnce = onlyOnce;
        Callbacks = new List<GKWebSocketCallback>(1);

        if(callback != null) {
            Callbacks.Add(callback);
        }
    }

    public List<GKWebSocketCallback> Callbacks { get; private set; }

    /// <summary>
    /// Reusable snapshot that only grows. Copying into it first keeps callbacks added or removed
    /// during a call from affecting the current pass.
    /// </summary>
    GKWebSocketCallback[] CallbackArray;
    public void Call(GKWebSocket webSocket, GKPacket packet) {
        int count = Callbacks.Count;
        if(CallbackArray == null || CallbackArray.Length < count) {
            Array.Resize(ref CallbackArray, count);
        }

        Callbacks.CopyTo(CallbackArray);

        for(int i = 0; i < count; i++) {
            try
            {
                CallbackArray[i](webSocket, packet);
            }
            catch(System.Exception e)
            {
                Facade.Instance.SendNotification(new GKSystemNotification(e.StackTrace));
            }

            // Once-only callbacks are removed whether they succeeded or threw. Each slot is then
            // nulled so the snapshot keeps no stale references.
            if(onlyOnce) {
                Callbacks.Remove(CallbackArray[i]);
            }

            CallbackArray[i] = null;
        }
    }
}
}
