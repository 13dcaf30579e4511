// Stand-in for BestHTTP (a paid Unity plug-in, not served): what the game's files call of it.
// The work is done by the runtime's HttpClient; the callback runs on the main thread, from
// HTTPManager.OnUpdate.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    public sealed class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        private readonly CancellationTokenSource abortSource = new CancellationTokenSource();

        /// <summary>
        /// Set by a WebSocket that owns this request, to drop its connection on Abort.
        /// </summary>
        internal Action OnAbort;

        public HTTPRequest(Uri uri) : this(uri, null)
        {
        }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            Callback = callback;
            State = HTTPRequestStates.Initial;
            ConnectTimeout = TimeSpan.FromSeconds(20);
            Timeout = TimeSpan.FromSeconds(60);
        }

        public Uri Uri { get; private set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public HTTPRequestStates State { get; internal set; }
        public HTTPResponse Response { get; internal set; }
        public Exception Exception { get; internal set; }
        public TimeSpan ConnectTimeout { get; set; }
        public TimeSpan Timeout { get; set; }

        /// <summary>
        /// No response is ever cached here, so every request goes to the network either way.
        /// </summary>
        public bool DisableCache { get; set; }

        internal CancellationToken AbortToken { get { return abortSource.Token; } }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            // The callback comes from the frame pump, which must be running by then.
            HTTPUpdateDelegator.CheckInstance();
            Task.Run(() => Run());
            return this;
        }

        private async Task Run()
        {
            using (var timeout = new CancellationTokenSource(Timeout))
            using (var linked = CancellationTokenSource.CreateLinkedTokenSource(timeout.Token, abortSource.Token))
            {
                try
                {
                    using (HttpResponseMessage message = await client.GetAsync(Uri, linked.Token).ConfigureAwait(false))
                    {
                        byte[] data = await message.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        Finish(HTTPRequestStates.Finished, new HTTPResponse((int)message.StatusCode, message.ReasonPhrase, data), null);
                    }
                }
                catch (Exception e)
                {
                    if (abortSource.IsCancellationRequested)
                        Finish(HTTPRequestStates.Aborted, null, null);
                    else if (timeout.IsCancellationRequested)
                        Finish(HTTPRequestStates.TimedOut, null, null);
                    else
                        Finish(HTTPRequestStates.Error, null, e);
                }
            }
        }

        private void Finish(HTTPRequestStates state, HTTPResponse response, Exception exception)
        {
            HTTPManager.RunOnMainThread(() =>
            {
                // An abort that came first decides the outcome.
                State = State == HTTPRequestStates.Aborted ? State : state;
                Response = response;
                Exception = exception;
                if (Callback != null)
                    Callback(this, Response);
            });
        }

        public void Abort()
        {
            if (State == HTTPRequestStates.Aborted)
                return;
            State = HTTPRequestStates.Aborted;
            abortSource.Cancel();
            if (OnAbort != null)
                OnAbort();
        }
    }
}
