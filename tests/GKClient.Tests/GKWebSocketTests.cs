/*
 * Runs GKWebSocket against a minimal WebSocket server on a loopback port and checks opening, reply
 * matching, server errors, a server close and a refused connection. The Server accepts one client
 * and answers the handshake by hand. It then reads the no, cmd and body of each text frame with
 * regexes and sends back whatever frames its reply function returns. The client's callbacks only
 * fire when engine frames run, so every wait goes through PumpUntil.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using SELSAVIO.Net;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The framework's GKWebSocket against a WebSocket endpoint served here on 127.0.0.1, its
    /// callbacks raised by the heartbeat pump as the game's frames raise them.
    /// </summary>
    public class GKWebSocketTests
    {
        /// <summary>
        /// Answers each packet through reply(ackId, cmd, body) with the frames it returns.
        /// </summary>
        private sealed class Server : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port. Uri reads it back from LocalEndpoint after
            /// Start.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Maps ack id, command and raw body to the frames to send back. A null reply makes the
            /// server close right after the handshake.
            /// </summary>
            private readonly Func<int, int, string, IEnumerable<object>> reply;
            /// <summary>
            /// Serve adds to this list on a pool thread, so every use locks it.
            /// </summary>
            public readonly List<string> Received = new List<string>();

            public Server(Func<int, int, string, IEnumerable<object>> reply)
            {
                this.reply = reply;
                listener.Start();
                // Serve runs on a pool task and handles only the first client it accepts.
                Task.Run(Serve);
            }

            public Uri Uri { get { return new Uri("ws://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/"); } }

            private async Task Serve()
            {
                using (TcpClient tcp = await listener.AcceptTcpClientAsync())
                {
                    NetworkStream stream = tcp.GetStream();
                    string request = ReadHeaders(stream);
                    string key = Regex.Match(request, @"Sec-WebSocket-Key:\s*(\S+)", RegexOptions.IgnoreCase).Groups[1].Value;
                    // The accept value is the base64 of the SHA-1 of the client's key joined with
                    // the WebSocket handshake's fixed GUID. The client checks it before it treats
                    // the connection as open.
                    string accept = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
                    stream.Write(head, 0, head.Length);

                    // Wraps the raw stream as the server side of a WebSocket once the 101 response
                    // has been written.
                    WebSocket ws = WebSocket.CreateFromStream(stream, true, null, TimeSpan.FromSeconds(30));
                    if (reply == null)
                    {
                        await ws.CloseOutputAsync(WebSocketCloseStatus.PolicyViolation, "go away", CancellationToken.None);
                        return;
                    }
                    var buffer = new byte[65536];
                    while (true)
                    {
                        WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        if (r.MessageType == WebSocketMessageType.Close)
                            return;
                        // Each message is assumed to fit in one receive of the 64 KiB buffer.
                        string text = Encoding.UTF8.GetString(buffer, 0, r.Count);
                        lock (Received) Received.Add(text);
                        int no = int.Parse(Regex.Match(text, "\"no\":(\\d+)").Groups[1].Value);
                        int cmd = int.Parse(Regex.Match(text, "\"cmd\":(\\d+)").Groups[1].Value);
                        // The body is everything after "body": up to the message's last closing
                        // brace, passed to reply as raw JSON text.
                        string body = Regex.Match(text, "\"body\":(.*)}$").Groups[1].Value;
                        foreach (object frame in reply(no, cmd, body))
                        {
                            // Byte arrays go out as binary frames and strings as text frames, so
                            // each reply can choose its form.
                            if (frame is byte[] bytes)
                                await ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, CancellationToken.None);
                            else
                                await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes((string)frame)), WebSocketMessageType.Text, true, CancellationToken.None);
                        }
                    }
                }
            }

            private static string ReadHeaders(Stream stream)
            {
                var headers = new StringBuilder();
                // Reads one byte at a time so that nothing past the blank line ending the headers
                // is consumed before the WebSocket takes over the stream.
                while (!headers.ToString().EndsWith("\r\n\r\n"))
                    headers.Append((char)stream.ReadByte());
                return headers.ToString();
            }

            public void Dispose()
            {
                listener.Stop();
            }
        }

        private static string Message(int no, int cmd, string body)
        {
            // Builds a reply envelope with succ 1 around the given ack id, command and raw body.
            return "{\"header\":{\"no\":" + no + ",\"cmd\":" + cmd + ",\"succ\":1},\"body\":" + body + "}";
        }

        private static byte[] Zlib(string text)
        {
            var output = new MemoryStream();
            // Disposing the ZLibStream flushes its trailer, so ToArray is read only after the
            // using block ends.
            using (var z = new ZLibStream(output, CompressionLevel.Optimal))
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                z.Write(data, 0, data.Length);
            }
            return output.ToArray();
        }

        /// <summary>
        /// Runs engine frames, which pump the heartbeat as in the game, until done() or 10 seconds.
        /// </summary>
        private static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                // Fails with "timed out" after 10 s. The short sleep gives the socket's own
                // threads time to run between frames.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                UnityEngine.EngineLoop.RunFrame();
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void ReplyReachesTheCallbackOfItsAckIdInTextAndZlibForm()
        {
            // Each packet is first answered under another ack id, which no callback waits for;
            // odd ack ids get the text form, even ones the zlib-compressed binary form.
            using (var server = new Server((no, cmd, body) => new object[] {
                Message(no + 100, cmd, "{\"wrong\":true}"),
                no % 2 == 1 ? (object)Message(no, cmd, body) : Zlib(Message(no, cmd, body)) }))
            {
                var socket = new GKWebSocket(server.Uri, false);
                bool opened = false;
                socket.OnOpenHandler = _ => opened = true;
                socket.Open();
                PumpUntil(() => opened);
                Assert.True(socket.Running());

                var replies = new List<GKPacket>();
                // The first request gets ack id 1, as the recorded packet below shows. The decoy
                // reply under id 101 arrives first and reaches no callback.
                socket.Send(200, new Dictionary<string, object> { { "x", 1 } }, (ws, packet) => replies.Add(packet), "1.0");
                PumpUntil(() => replies.Count == 1);
                socket.Send(201, new Dictionary<string, object> { { "name", "b" } }, (ws, packet) => replies.Add(packet), "1.0");
                PumpUntil(() => replies.Count == 2);

                lock (server.Received)
                    Assert.Contains("{\"header\":{\"no\":1,\"cmd\":200,\"ver\":\"1.0\"},\"body\":{\"x\":1}}", server.Received);
                // Reply 1 came back as text and reply 2 as zlib binary. Both were matched to their
                // callbacks by ack id.
                Assert.Equal(new[] { 1, 2 }, new[] { replies[0].id, replies[1].id });
                Assert.Equal(new[] { 200, 201 }, new[] { replies[0].cmd, replies[1].cmd });
                Assert.Equal("{\"x\":1}", replies[0].payload);
                Assert.Equal("{\"name\":\"b\"}", replies[1].payload);
                Assert.False(replies[1].errorResponse);
                socket.Close();
            }
        }

        [Fact]
        public void ErrorReplyCarriesTheServersError()
        {
            using (var server = new Server((no, cmd, body) => new object[] {
                "{\"header\":{\"no\":" + no + ",\"cmd\":" + cmd + ",\"succ\":0},\"body\":{\"error_no\":404,\"error_msg\":\"gone\",\"error_type\":2}}" }))
            {
                var socket = new GKWebSocket(server.Uri, false);
                socket.Open();
                PumpUntil(() => socket.Running());

                GKPacket reply = null;
                socket.Send(300, null, (ws, packet) => reply = packet, "1.0");
                PumpUntil(() => reply != null);

                Assert.True(reply.errorResponse);
                // error_msg joins error_no, error_type and error_msg on separate lines. errStr is
                // a notice key built from error_no.
                Assert.Equal("error_no:404\nerror_type:2\nerror_msg:gone", reply.error.error_msg);
                Assert.Equal("alert.notice.server.404", reply.error.errStr);
                socket.Close();
            }
        }
    
        [Fact]
        public void ServerClosingAnOpenSocketReportsAnUnexpectedCloseAndDropsIt()
        {
            // With a null reply the server closes after the handshake. The socket reports
            // Socket_Close once, then passes itself to OnDestoryHandler.
            using (var server = new Server(null))
            {
                var socket = new GKWebSocket(server.Uri, false);
                var errors = new List<int>();
                GKWebSocket destroyed = null;
                socket.OnNetErrorHandler = errors.Add;
                socket.OnDestoryHandler = s => destroyed = s;
                socket.Open();
                PumpUntil(() => destroyed != null);

                Assert.Same(socket, destroyed);
                Assert.Equal(new[] { (int)GKWebSocketErrors.Socket_Close }, errors);
                Assert.False(socket.Running());
            }
        }

        [Fact]
        public void RefusedConnectionIsReportedAsAConnectErrorAndTheSocketWaits()
        {
            // Binds a free port and releases it at once, so the connection below most likely finds
            // no listener and is refused.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var socket = new GKWebSocket(new Uri("ws://127.0.0.1:" + port + "/"), false);
            var errors = new List<int>();
            socket.OnNetErrorHandler = errors.Add;
            socket.Open();
            PumpUntil(() => errors.Count > 0);

            // A refused connection is reported as Connect_Timeout, and the socket stays not
            // running.
            Assert.Equal(new[] { (int)GKWebSocketErrors.Connect_Timeout }, errors);
            Assert.False(socket.Running());
            socket.Close(true);
        }
    }
}
