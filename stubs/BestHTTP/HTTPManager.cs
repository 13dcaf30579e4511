// Stand-in for BestHTTP (a paid Unity plug-in, not served): what the game's files call of it.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using BestHTTP.Extensions;

namespace BestHTTP
{
    /// <summary>
    /// Runs, on the main thread, what the network threads finished (request callbacks, websocket
    /// events) and then the heartbeats. OnUpdate is called once a frame by HTTPUpdateDelegator.
    /// </summary>
    public static class HTTPManager
    {
        private static readonly HeartbeatManager heartbeats = new HeartbeatManager();
        private static readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static TimeSpan lastUpdate = TimeSpan.Zero;

        public static HeartbeatManager Heartbeats
        {
            get
            {
                HTTPUpdateDelegator.CheckInstance();
                return heartbeats;
            }
        }

        /// <summary>
        /// Queues an action from a network thread for the next OnUpdate.
        /// </summary>
        internal static void RunOnMainThread(Action action)
        {
            mainThreadQueue.Enqueue(action);
        }

        public static void OnUpdate()
        {
            // Only what was queued before this call runs now; later arrivals wait a frame.
            int count = mainThreadQueue.Count;
            Action action;
            while (count-- > 0 && mainThreadQueue.TryDequeue(out action))
            {
                action();
            }

            TimeSpan now = clock.Elapsed;
            TimeSpan diff = now - lastUpdate;
            lastUpdate = now;
            heartbeats.Update(diff);
        }
    }
}
