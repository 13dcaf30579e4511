// Stand-in for BestHTTP (a paid Unity plug-in, not served): what the game's files call of it.
using System;
using System.Collections.Generic;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// The subscribers that HTTPManager pumps each frame. A subscriber may subscribe or unsubscribe
    /// (itself or others) from inside its own update.
    /// </summary>
    public sealed class HeartbeatManager
    {
        private readonly List<IHeartbeat> heartbeats = new List<IHeartbeat>();
        private IHeartbeat[] updateArray = new IHeartbeat[0];

        public void Subscribe(IHeartbeat heartbeat)
        {
            lock (heartbeats)
            {
                if (!heartbeats.Contains(heartbeat))
                    heartbeats.Add(heartbeat);
            }
        }

        public void Unsubscribe(IHeartbeat heartbeat)
        {
            lock (heartbeats)
            {
                heartbeats.Remove(heartbeat);
            }
        }

        internal void Update(TimeSpan diff)
        {
            int count;
            lock (heartbeats)
            {
                count = heartbeats.Count;
                if (updateArray.Length < count)
                    Array.Resize(ref updateArray, count);
                heartbeats.CopyTo(updateArray);
            }

            for (int i = 0; i < count; i++)
            {
                IHeartbeat heartbeat = updateArray[i];
                updateArray[i] = null;
                bool subscribed;
                lock (heartbeats)
                {
                    subscribed = heartbeats.Contains(heartbeat);
                }
                // One that was unsubscribed earlier in this round is not called any more.
                if (subscribed)
                    heartbeat.OnHeartbeatUpdate(diff);
            }
        }
    }
}
