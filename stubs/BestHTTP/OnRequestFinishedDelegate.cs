// Stand-in for BestHTTP (a paid Unity plug-in, not served): what the game's files call of it.
namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
