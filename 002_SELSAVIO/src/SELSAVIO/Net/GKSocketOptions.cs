using System;
using UnityEngine;

namespace SELSAVIO.Net
{
    /// <summary>
    /// Connection, heartbeat and reconnect settings read by GKWebSocket; the constructor supplies
    /// every default.
    /// </summary>
    public sealed class GKSocketOptions
    {
        /// <summary>
        /// Should we try to reconnect when the connection is lost
        /// Default: true
        /// </summary>
        public bool Reconnection { set; get; }
        /// <summary>
        /// Reconnection Attempts
        /// Default: 3
        /// </summary>
        public int ReconnectionAttempts { set; get; }
        /// <summary>
        /// Initial amount of time to wait before a reconnection attempt.
        /// Default: 3000 ms
        /// </summary>
        public TimeSpan ReconnectionDelay { set; get; }
        /// <summary>
        /// Maximum amount of time to wait before a reconnection attempt.
        /// Default: 5000 ms
        /// </summary>
        public TimeSpan ReconnectionDelayMax { set; get; }
        /// <summary>
        /// Receive timeout
        /// </summary>
        public TimeSpan ReceiveTime { set; get; }
        /// <summary>
        /// Used in the jitter of the reconnection delay.
        /// Default: 0.5
        /// </summary>
        private float randomizationFactor;
        public float RandomizationFactor
        {
            get
            {
                return randomizationFactor;
            }
            set
            {
                // Clamped to 0..1 so the jittered delay never goes below zero or above double the
                // base delay.
                this.randomizationFactor = Math.Min(1f, Math.Max(0f, value));
            }
        }
        /// <summary>
        /// The amount of time to send the heart beat packaget
        /// </summary>
        public TimeSpan PingInterval { set; get; }
        /// <summary>
        /// The amount of time to receive pong from server
        /// </summary>
        public TimeSpan PingTimeout { set; get; }
        /// <summary>
        /// Connection timeout
        /// Default: 20000 ms
        /// </summary>
        public TimeSpan Timeout { set; get; }

        /// <summary>
        /// Should we automatically try to reconnect after a network error?
        /// Default: false
        /// </summary>
        public bool AutoConnect { set; get; }
        public GKSocketOptions()
        {
            Reconnection = true;
            ReconnectionAttempts = 3;
            ReconnectionDelay = TimeSpan.FromMilliseconds(3000);
            // With the defaults the jittered delay is 1500..4499 ms, so this 5000 ms cap only
            // matters if ReconnectionDelay or RandomizationFactor is raised.
            ReconnectionDelayMax = TimeSpan.FromMilliseconds(5000);
            ReceiveTime = TimeSpan.FromMilliseconds(1000);
            RandomizationFactor = 0.5f;
            PingInterval = TimeSpan.FromMilliseconds(10000);
            // Six times PingInterval, so about six heartbeats can go unanswered before the timeout
            // fires.
            PingTimeout = TimeSpan.FromSeconds(60);
            Timeout = TimeSpan.FromMilliseconds(20000);
            AutoConnect = false;
        }
    }
}
