// Stand-in for BestHTTP (a paid Unity plug-in, not served): what the game's files call of it.
// The connection is the runtime's ClientWebSocket; its events are raised on the main thread, from
// HTTPManager.OnUpdate, never from the socket's threads.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP.WebSocket
{
    public sealed class WebSocket
    {
        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketBinaryDelegate OnBinary;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;
        public OnWebSocketErrorDescriptionDelegate OnErrorDesc;

        private readonly ClientWebSocket client = new ClientWebSocket();
        private readonly object sendLock = new object();
        private Task sendChain = Task.FromResult(true);
        private bool started;
        private volatile bool aborted;

        public WebSocket(Uri uri)
        {
            InternalRequest = new HTTPRequest(uri);
            // An abort drops the connection at once, and no event of this socket is raised after it.
            InternalRequest.OnAbort = () =>
            {
                aborted = true;
                IsOpen = false;
                client.Abort();
            };
        }

        /// <summary>
        /// The request that carries the connection: its timeouts, state, response and Abort.
        /// </summary>
        public HTTPRequest InternalRequest { get; private set; }

        public bool IsOpen { get; private set; }

        public void Open()
        {
            if (started)
                return;
            started = true;
            InternalRequest.State = HTTPRequestStates.Processing;
            // Events come from the frame pump, which must be running by then.
            HTTPUpdateDelegator.CheckInstance();
            Task.Run(() => Run());
        }

        public void Send(string message)
        {
            if (!IsOpen)
                return;
            byte[] data = Encoding.UTF8.GetBytes(message);
            Enqueue(() => client.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None));
        }

        /// <summary>
        /// Starts the closing handshake; OnClosed follows once the server answers it. A socket that
        /// is not open yet is dropped at once.
        /// </summary>
        public void Close()
        {
            if (!IsOpen)
            {
                if (!aborted)
                {
                    aborted = true;
                    client.Abort();
                }
                return;
            }
            IsOpen = false;
            Enqueue(() => client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None));
        }

        private void Enqueue(Func<Task> send)
        {
            lock (sendLock)
            {
                // Sends go out one after another, as the socket allows only one at a time; a failed
                // send is left to the receive loop, which sees the broken connection.
                sendChain = sendChain.ContinueWith(_ => send()).Unwrap()
                    .ContinueWith(t => { var ignored = t.Exception; });
            }
        }

        private async Task Run()
        {
            using (var connectTimeout = new CancellationTokenSource(InternalRequest.ConnectTimeout))
            using (var linked = CancellationTokenSource.CreateLinkedTokenSource(connectTimeout.Token, InternalRequest.AbortToken))
            {
                try
                {
                    await client.ConnectAsync(InternalRequest.Uri, linked.Token).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Fail(connectTimeout.IsCancellationRequested && !aborted
                        ? HTTPRequestStates.ConnectionTimedOut : HTTPRequestStates.Error, e);
                    return;
                }
            }

            Post(() =>
            {
                IsOpen = true;
                if (OnOpen != null)
                    OnOpen(this);
            });

            var buffer = new byte[8192];
            var message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await client.ReceiveAsync(new ArraySegment<byte>(buffer), InternalRequest.AbortToken).ConfigureAwait(false);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await OnCloseFrame().ConfigureAwait(false);
                        return;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                        continue;

                    byte[] data = message.ToArray();
                    message.SetLength(0);
                    if (result.MessageType == WebSocketMessageType.Text)
                    {
                        string text = Encoding.UTF8.GetString(data);
                        Post(() => { if (OnMessage != null) OnMessage(this, text); });
                    }
                    else
                    {
                        Post(() => { if (OnBinary != null) OnBinary(this, data); });
                    }
                }
            }
            catch (Exception e)
            {
                Fail(HTTPRequestStates.Error, e);
            }
        }

        private async Task OnCloseFrame()
        {
            // The server's close frame is answered when it started the handshake.
            if (client.State == WebSocketState.CloseReceived)
            {
                try
                {
                    await client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).ConfigureAwait(false);
                }
                catch (Exception)
                {
                }
            }
            ushort code = (ushort)(client.CloseStatus ?? WebSocketCloseStatus.Empty);
            string reason = client.CloseStatusDescription ?? string.Empty;
            Post(() =>
            {
                IsOpen = false;
                InternalRequest.State = HTTPRequestStates.Finished;
                if (OnClosed != null)
                    OnClosed(this, code, reason);
            });
        }

        private void Fail(HTTPRequestStates state, Exception e)
        {
            Post(() =>
            {
                IsOpen = false;
                InternalRequest.State = state;
                InternalRequest.Exception = e;
                if (OnError != null)
                    OnError(this, e);
                if (OnErrorDesc != null)
                    OnErrorDesc(this, e.Message);
            });
        }

        private void Post(Action action)
        {
            HTTPManager.RunOnMainThread(() =>
            {
                if (!aborted)
                    action();
            });
        }
    }
}
