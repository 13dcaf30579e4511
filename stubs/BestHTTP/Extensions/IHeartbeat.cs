// Stand-in for BestHTTP (a paid Unity plug-in, not served): what the game's files call of it.
using System;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// Something that HTTPManager.Heartbeats calls on the main thread once a frame.
    /// </summary>
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan diff);
    }
}
