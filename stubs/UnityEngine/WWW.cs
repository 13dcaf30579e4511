// Stand-in for the Unity engine's WWW (not the engine): a real HTTP GET (or POST of a WWWForm) that
// runs in the background; a coroutine that yields it waits until isDone.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly object m_Lock = new object();
        bool m_Done;
        string m_Error;
        byte[] m_Bytes = new byte[0];
        Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        bool m_Disposed;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            if (url.IndexOf("://", StringComparison.Ordinal) < 0) url = "http://" + url;
            HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null) request.Content = form.ToContent();
            Task.Run(() => Fetch(request));
        }

        async Task Fetch(HttpRequestMessage request)
        {
            string error = null;
            byte[] bytes = new byte[0];
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
            }
            lock (m_Lock)
            {
                if (m_Disposed) return;
                m_Bytes = bytes;
                m_Headers = headers;
                m_Error = error;
                m_Done = true;
            }
        }

        internal override bool KeepWaiting { get { return !isDone; } }

        public bool isDone { get { lock (m_Lock) return m_Done; } }

        // Null while loading and after a success.
        public string error { get { lock (m_Lock) return m_Error; } }

        public byte[] bytes { get { lock (m_Lock) return m_Bytes; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Dictionary<string, string> responseHeaders { get { lock (m_Lock) return m_Headers; } }

        public Texture2D texture
        {
            get
            {
                // Data that is not PNG or JPEG leaves a blank 4x4 texture here, and a JPEG keeps
                // blank pixels, while Unity decodes JPEGs and shows a question mark for unreadable
                // data.
                Texture2D tex = new Texture2D(4, 4);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public AssetBundle assetBundle { get { return AssetBundle.LoadFromMemory(bytes); } }

        public void Dispose()
        {
            // The request is not cancelled here: it runs on and its result is dropped, whereas
            // Unity's Dispose aborts a download in progress.
            lock (m_Lock) m_Disposed = true;
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
