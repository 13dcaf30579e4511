// Stand-in for the Facebook SDK (Facebook.Unity), not the SDK: it initializes, and reports that
// Facebook is not available here, so nobody signs in and graph calls answer with an error.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public static class FB
    {
        public const string NotAvailable = "Facebook is not available here";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// Unlike the SDK, which initializes asynchronously, this stub sets IsInitialized and calls
        /// onInitComplete at once, and it ignores onHideUnity.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
        }

        /// <summary>
        /// Sends no Graph request, unlike the SDK: the callback is called at once with an error
        /// result. The query, method and formData are ignored.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            if (callback != null) callback(new Result(NotAvailable));
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null) callback(new Result(NotAvailable));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
        IList<object> ResultList { get; }
        UnityEngine.Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    class Result : IGraphResult, ILoginResult
    {
        public Result(string error) { Error = error; RawResult = string.Empty; }
        public string Error { get; private set; }
        public bool Cancelled { get { return false; } }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get { return null; } }
        public IList<object> ResultList { get { return null; } }
        public UnityEngine.Texture2D Texture { get { return null; } }
    }
}
