/*
 * Wraps a BestHTTP WebSocket in a state machine that moves through Init, Connecting, Open,
 * WaitReconnect, Reconnecting and Closed. Send gives each request a fresh ack id and registers its
 * callback in GKEventTable, which Receive later matches against incoming packets. While subscribed
 * to HTTPManager.Heartbeats, OnHeartbeatUpdate sends pings, watches the pong timeout and reopens
 * the connection once a scheduled reconnect is due. Library errors either schedule a reconnect
 * through HandleNetException, or call Destory once attempts are used up. Owners learn of failures
 * through numeric codes passed to OnNetErrorHandler, and of teardown through OnDestoryHandler.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using BestHTTP.Extensions;
using System.Linq;
using System.Threading;
using BestHTTP;

namespace SELSAVIO.Net
{
    public sealed class GKWebSocket :  IHeartbeat
    {
        public System.Action<string> OnOpenHandler;
        /// <summary>
        /// Receives numeric codes: 2 just before an automatic reconnect, 4 on pong timeout, 5 from
        /// OnError, 6 from Destory, and GKWebSocketErrors.Socket_Close when Dispose runs on a
        /// socket not yet closed.
        /// </summary>
        public System.Action<int> OnNetErrorHandler;
        /// <summary>
        /// when socket destory will call this.
        /// </summary>
        public Action<GKWebSocket> OnDestoryHandler;
        /// <summary>
        /// Fires for heartbeat replies only once this socket has sent at least one ping, since
        /// LastHeartbeat is MinValue until then.
        /// </summary>
        public Action<GKPacket> OnPingHandler;
        private readonly Uri Uri;

        public BestHTTP.WebSocket.WebSocket Implementation { get; private set; }
        public readonly GKSocketOptions Options;
        private int nextAckId;

        private GKEventTable EventCallbacks;
        /// <summary>
        /// Next Ack ID assigned to a outgoing Event.
        /// </summary>
        private int NextAckId
        {
            get
            {
                // Interlocked.Increment returns the incremented value atomically, so the first id
                // is 1 and concurrent senders never get the same id. This keeps request ids apart
                // from 0, which Subscribe uses when no ack id is given.
                return Interlocked.Increment(ref nextAckId);
            }
        }

        public GKWebSocket(System.Uri uri , bool isGuest) : this(uri , isGuest , new GKSocketOptions())
        {
        }

        /// <summary>
        /// MinValue means no reconnect is scheduled, and the heartbeat then never reopens the
        /// socket.
        /// </summary>
        private DateTime ReconnectAt = DateTime.MinValue;

        /// <summary>
        /// Reset to 0 by OnOpen and raised by TryToReconnect. OnError compares it with
        /// Options.ReconnectionAttempts to decide when to give up.
        /// </summary>
        public int ReconnectAttempts { get; private set; }

        public bool isReConnect { private set; get; } 

        /// <summary>
        /// The current connection state.
        /// </summary>
        private GKWebSocketState state;

        private DateTime ConnectionStarted = DateTime.MinValue;
        /// <summary>
        /// Starts at MinValue and is reset there by Close, so the first heartbeat tick after a
        /// connection opens sends a ping at once.
        /// </summary>
        private DateTime LastHeartbeat = DateTime.MinValue;
        private DateTime LastPongReceived = DateTime.MinValue;

        /// <summary>
        /// Set when SwitchStage(false) runs; SwitchStage(true) measures from it.
        /// </summary>
        private DateTime switchStageTime = DateTime.MinValue;

        public bool isGuest = false;

        public string Nickname 
        {
            get 
            {
                // Produces the same key format the manager builds, url or url plus "_Guest";
                // OriginalString is the exact string the Uri was built from.
                return isGuest ? Uri.OriginalString + "_Guest": Uri.OriginalString;
            }
        }

        public GKWebSocket(System.Uri uri, bool isGuest, GKSocketOptions options)
        {
            this.Uri = uri;
            this.Options = options;
            this.state = GKWebSocketState.Init;
            this.EventCallbacks = new GKEventTable(this);
            this.isGuest = isGuest;
        }

        #region  Websocket Method

        /// <summary>
        /// Detaches and aborts any previous socket before building a new one, so the old socket's
        /// late callbacks cannot reach this instance. Handlers are attached before Open so that no
        /// event is missed. The two timeouts are fixed here and are not read from Options.
        /// </summary>
        private void InitSocket()
        {
            if (Implementation != null)
            {
                UnSubscribe();
                Implementation.InternalRequest.Abort();
            }
            Implementation = new BestHTTP.WebSocket.WebSocket(Uri);
            Subscribe();
            Implementation.InternalRequest.ConnectTimeout = TimeSpan.FromSeconds(20);
            Implementation.InternalRequest.Timeout = TimeSpan.FromSeconds(30);
            Implementation.Open();
        }

        private void Subscribe()
        {
            Implementation.OnOpen = new BestHTTP.WebSocket.OnWebSocketOpenDelegate(OnOpen);
            Implementation.OnMessage = new BestHTTP.WebSocket.OnWebSocketMessageDelegate(OnMessage);
            Implementation.OnBinary = new BestHTTP.WebSocket.OnWebSocketBinaryDelegate(OnBinary);
            Implementation.OnError = new BestHTTP.WebSocket.OnWebSocketErrorDelegate(OnError);
            Implementation.OnClosed = new BestHTTP.WebSocket.OnWebSocketClosedDelegate(OnClosed);
            Implementation.OnErrorDesc =
                new BestHTTP.WebSocket.OnWebSocketErrorDescriptionDelegate(OnErrorDesc);
        }

        public void UnSubscribe()
        {
            if (Implementation != null)
            {
                Implementation.OnOpen = null;
                Implementation.OnMessage = null;
                Implementation.OnBinary = null;
                Implementation.OnError = null;
                Implementation.OnClosed = null;
                Implementation.OnErrorDesc = null;
            }
        }

        /// <summary>
        /// Start connect to the end point
        /// </summary>
        public void Open()
        {
            
            // Open runs only from Init, Closed, Reconnecting or WaitReconnect. In Connecting or
            // Open it just logs, so a second call cannot start a duplicate connection.
            if (state != GKWebSocketState.Init && state != GKWebSocketState.Closed 
                && state != GKWebSocketState.Reconnecting && state != GKWebSocketState.WaitReconnect)
            {
                 Printf("Websocket Open State = " + state);
                return;
            }
            
            ConnectionStarted = DateTime.UtcNow;
            // Clearing the schedule stops the heartbeat from calling Open again while this attempt
            // is in progress.
            ReconnectAt = DateTime.MinValue;
            state = GKWebSocketState.Connecting;

            BestHTTP.HTTPManager.Heartbeats.Subscribe(this);

            InitSocket();
        }

        /// <summary>
        /// Close the underlying socket and abort the reconnection if it is in progress.
        /// </summary>
        public void Close(bool force = false)
        {
            // Close is idempotent, and a second call does nothing.
            if (state == GKWebSocketState.Closed)
            {
                return;
            }
            // Leaving the heartbeat loop before the state changes means no ping and no scheduled
            // reopen follows a close.
            BestHTTP.HTTPManager.Heartbeats.Unsubscribe(this);
            state = GKWebSocketState.Closed;


            LastHeartbeat = DateTime.MinValue;
            if (Implementation != null)
            {
                // A forced close aborts the HTTP request at once; otherwise the WebSocket close
                // handshake is used.
                if (force)
                {
                    Implementation.InternalRequest.Abort();
                }
                else
                {
                    Implementation.Close();
                }
                
                // With Implementation null, later Send calls drop their packets without
                // registering a callback.
                Implementation = null;
                GKLog.PrintfWarning("Close 146 Lines");
            }
        }

        /// <summary>
        /// Send the event to the server in place of packet
        /// </summary>
        /// <param name="cmd"> command</param>
        /// <param name="args">arguments</param>
        public void Send(int cmd, IDictionary<string, object>args ,GKWebSocketCallback callBack , string ver)
        {
            if (Implementation != null)
            {
                // The once-only callback is stored under the new ack id before the packet goes
                // out, so even a fast reply finds it.
                int ackId = NextAckId;
                GKPacket packet = new GKPacket(ackId,cmd, args, ver);
                Subscribe(cmd, callBack, true, ackId);
                SendPacket(packet);
            }
        }

        #endregion

        #region Event handling

        public void Subscribe(int cmd, GKWebSocketCallback callBack, bool onlyOnce = false , int ackid = -1000)
        {
            // -1000 marks "no ack id given". Such subscriptions go in under 0, while Send passes
            // its own id of 1 or more.
            if (ackid == -1000)
            {
                ackid = 0;
            }
            EventCallbacks.Register(ackid , cmd, (webSocket, packet)=> { 
                callBack(webSocket, packet);    
            }
            , onlyOnce);
        }
        #endregion 

        /// <summary>
        /// receive message
        /// </summary>
        /// <param name="packet"></param>
        private void Receive(GKPacket packet)
        {
            // Heartbeat replies only refresh LastPongReceived, which the pong timeout checks. They
            // never reach EventCallbacks.
            if (packet.cmd == GKPacket.CMD_HEART_BEAT)
            {
                LastPongReceived = DateTime.UtcNow;
                if (OnPingHandler != null && LastHeartbeat != DateTime.MinValue)
                {
                    OnPingHandler(packet);
                }
                return;
            }
            EventCallbacks.Call(packet);
        }

        private void SendPacket(GKPacket packet, bool isRetry = true)
        {
            string strValues = packet.Encode();
            // Heartbeat packets are kept out of the network log; every other packet is logged as
            // sent.
            if (packet.cmd != GKPacket.CMD_HEART_BEAT)
            {
                GKLog.PrintfNet(strValues, true);
            }

            // Needs a live Implementation. The heartbeat path checks this first, and Send checks
            // it too.
            Implementation.Send(strValues);
        }
        #region connect status or close status
        
        public bool Running()
        {
            return state == GKWebSocketState.Open ? true : false;
        }


        public void TryToReconnect()
        {
            // Does nothing while a reconnect is already pending or after the socket is closed.
            // Every other state, WaitReconnect included, gets through.
            if (state == GKWebSocketState.Reconnecting || state == GKWebSocketState.Closed)
            {
                Printf("TryToReconnect Current State = " + state);
                return;
            }
            
            if (!Options.Reconnection)
            {
                Destory();
                return;
            }
            // Each call counts as one attempt, and OnError compares this count with the limit.
            ReconnectAttempts ++;

            if (!isReConnect)
                isReConnect = true;

            // Example with the defaults (3000 ms, factor 0.5): random.Next(1500, 4500) gives 1500
            // to 4499 ms. This stays under the 5000 ms cap, so the socket reopens 1.5 to 4.5 s
            // from now. With a factor of 1 the range becomes 0 to 5999, then is capped at 5000.
            System.Random random = new System.Random();
            int ms = (int)Options.ReconnectionDelay.TotalMilliseconds;
            ReconnectAt = DateTime.UtcNow + TimeSpan.FromMilliseconds(Math.Min(
                random.Next((int)(ms - ms * Options.RandomizationFactor), (int)(ms + ms * Options.RandomizationFactor)),
                (int)Options.ReconnectionDelayMax.TotalMilliseconds));

            // The forced close unsubscribes heartbeats and sets Closed. The state is then
            // overwritten and heartbeats are subscribed again, so the Reconnecting branch of
            // OnHeartbeatUpdate can fire Open at ReconnectAt. This order must be kept.
            Close(true);

            state = GKWebSocketState.Reconnecting;

            BestHTTP.HTTPManager.Heartbeats.Subscribe(this);
        }

        /// <summary>
        /// Called with false, it records the current time. Called with true, it moves
        /// LastPongReceived forward by the time elapsed since then, so that span does not count
        /// toward PingTimeout. For example, a 30 s gap adds 30 s.
        /// </summary>
        public void SwitchStage(bool inStage)
        {
            if (inStage)
            {
                LastPongReceived = LastPongReceived.Add(DateTime.UtcNow - switchStageTime);
            }
            else
            {
                switchStageTime = DateTime.UtcNow;
            }
        }


        private void HandleNetException(int ErrorCode)
        {
            // Without AutoConnect the socket stays in WaitReconnect, where the heartbeat takes no
            // action. Only an outside call to Open or TryToReconnect moves it on from there.
            state = GKWebSocketState.WaitReconnect;
            if (Options.AutoConnect)
            {
                CallNetErrorHandler(2);
                TryToReconnect();
            }
            else
            {
                CallNetErrorHandler(ErrorCode);
            }

        }

        private void CallNetErrorHandler(int errID)
        {
            if (OnNetErrorHandler != null)
            {
                OnNetErrorHandler(errID);
            }
        }
        #endregion

        #region Debug

        private void Printf(string msg)
        {
            GKLog.PrintfWarning(msg);
        }
        #endregion


        #region  WebSocket Hooks

        private void OnOpen(BestHTTP.WebSocket.WebSocket ws)
        {
            state = GKWebSocketState.Open;
            // Restarting the pong clock here means the timeout counts from the moment of
            // connection, not from an earlier session.
            LastPongReceived = DateTime.UtcNow;

            ReconnectAttempts = 0;

            if (OnOpenHandler != null)
            {
                OnOpenHandler(string.Empty);
            }
        }
        private void OnMessage(BestHTTP.WebSocket.WebSocket ws, string message)
        {
            Receive(new GKPacket(message));
        }

        /// <summary>
        /// Called when we received a binary message from the server.
        /// </summary>
        private void OnBinary(BestHTTP.WebSocket.WebSocket ws, byte[] data)
        {
            Receive(new GKPacket(data));
        }

        /// <summary>
        ///  Called when an error occured on client side.
        /// </summary>
        private void OnError(BestHTTP.WebSocket.WebSocket ws, Exception ex)
        {
            // Errors from a socket that has since been replaced are only logged.
            if (Implementation != null && Implementation != ws)
            {
                Printf("Unkonw Error GkWebSocket 281 Line" + ex.Message);
                return;
            }

            if (Implementation == null)
            {
                Printf("Unkonw Error GkWebSocket 288 Line" + ex.Message);
            }
            // An error after the socket is closed tears it down entirely.
            if (state == GKWebSocketState.Closed)
            {
                Printf("Unkonw Error GkWebSocket 292 Line" + ex.Message);
                Destory();
                return;
            }
        
            // Every error that reaches HandleNetException below is reported as 5. The switch cases
            // only choose which log lines are written.
            int ErrorCode = 5;

            if (ws.InternalRequest.Response != null)
            {
                // Response descriptions
                var desc = string.Format("Status Code from Server: {0} and Message: {1}",
                    ws.InternalRequest.Response.StatusCode,
                    ws.InternalRequest.Response.Message);
                Printf(desc);
            }

            switch (ws.InternalRequest.State)
            {
                case BestHTTP.HTTPRequestStates.Error:
                    ErrorCode = 5;
                    if (ex is System.Net.Sockets.SocketException)
                    {
                        var sockException = ex as System.Net.Sockets.SocketException;
                        Printf("SocketException :  " + sockException.Message);
                    }
                    if(ex is System.IO.IOException)
                    {
                        var ioException = ex as System.IO.IOException;

                        if (ioException.InnerException != null && ioException.InnerException is System.Net.Sockets.SocketException)
                        {
                            var socketException = ioException.InnerException as System.Net.Sockets.SocketException;

                            Printf($"IOException SocketException : Msg = {socketException.Message} , ErrorCode = {socketException.ErrorCode}");
                        }
                        else
                        {
                            Printf("IOException :  " + ioException.Message);
                        }
                    }
                    Printf("An WebSocket error occured: " + (ex != null ? ex.Message : "Unknown"));
                    break;
                case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
                    Printf("Connection Timed Out!");
                    break;
                case BestHTTP.HTTPRequestStates.TimedOut:
                    Printf("Processing the request Timed Out!");
                    break;
                // An aborted request ends handling here, with no reconnect and no error code. This
                // is the case for the aborts that Close(true) and InitSocket issue.
                case BestHTTP.HTTPRequestStates.Aborted:
                    Printf("Request Aborted!");
                    return;
            }

            // Give up once all reconnection attempts are used
            if (ReconnectAttempts >= Options.ReconnectionAttempts)
            {
                Destory();
                return;
            }
            Printf("Try to reconnect Url = " + Uri);
            HandleNetException(ErrorCode);
        }

        private void OnClosed(BestHTTP.WebSocket.WebSocket ws, ushort code, string message)
        {
            Printf("websocket close , state code = " + code.ToString() + " , url=" + Uri + " , ErrorMsg = " + message);
            // A close event from a stale socket is ignored only while the current one is open.
            // Otherwise, as with a close of the current socket, the wrapper is disposed.
            if (Implementation != null && Implementation != ws)
            {
                if (Implementation.IsOpen || state == GKWebSocketState.Open)
                {
                    Printf("GkWebSocket OnClosed 359 Line");
                    return;
                }
            }
            Dispose();
        }

        private void OnErrorDesc(BestHTTP.WebSocket.WebSocket ws, string error)
        {
            Printf("ErrorDesc: " + error);
        }
        #endregion


        #region IDisposable Support
        /// <summary>
        /// Socket_Close is reported only when the state is not yet Closed, so a Destory, which
        /// closes first, reports 6 alone. OnDestoryHandler lets the manager remove this socket from
        /// its table.
        /// </summary>
        public void Dispose()
        {
            if (state != GKWebSocketState.Closed)
            {
                CallNetErrorHandler((int)GKWebSocketErrors.Socket_Close);
            }
            UnSubscribe();
            state = GKWebSocketState.Closed;
            if (OnDestoryHandler != null)
            {
                OnDestoryHandler(this);
            }
        }
        #endregion

        /// <summary>
        /// The order matters: detach handlers, force close (state Closed, heartbeats off), report
        /// 6, then Dispose, which fires OnDestoryHandler without reporting a second code.
        /// </summary>
        private void Destory()
        {
            UnSubscribe();
            this.Close(true);
            CallNetErrorHandler(6);
            Dispose();
        }

        void IHeartbeat.OnHeartbeatUpdate(TimeSpan diff)
        {
            switch (state)
            {
                // Connecting and WaitReconnect do nothing here. Connect failures arrive through
                // OnError from the request timeouts set in InitSocket.
                case GKWebSocketState.Connecting:
                    break;

                case GKWebSocketState.Reconnecting:
                    if (ReconnectAt != DateTime.MinValue && DateTime.UtcNow >= ReconnectAt)
                    {
                        Open();
                    }
                    break;

                case GKWebSocketState.Open:
                    {
                        if(Implementation == null || state != GKWebSocketState.Open)
                            return;
                            
                        // With the defaults, a ping goes out every 10 s. If no heartbeat reply
                        // arrives within 60 s, error code 4 is raised.
                        if (DateTime.UtcNow - LastHeartbeat > Options.PingInterval)
                        {
                            // The heartbeat packet carries CMD_HEART_BEAT both as its ack id and
                            // as its command, and has no arguments.
                            SendPacket(new GKPacket(GKPacket.CMD_HEART_BEAT ,GKPacket.CMD_HEART_BEAT , null, string.Empty), false);
                            LastHeartbeat = DateTime.UtcNow;
                        }
                        if (DateTime.UtcNow - LastPongReceived > Options.PingTimeout)
                        {
                            HandleNetException(4);
                        }
                    }
                    break;

                case GKWebSocketState.WaitReconnect:
                    break;
             }
        }
    }
}
