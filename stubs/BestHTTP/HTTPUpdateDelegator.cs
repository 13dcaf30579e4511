// Stand-in for BestHTTP (a paid Unity plug-in, not served): what the game's files call of it.
// Until the engine stand-in is in, nothing pumps HTTPManager.OnUpdate by itself.
namespace BestHTTP
{
    internal static class HTTPUpdateDelegator
    {
        internal static void CheckInstance()
        {
        }
    }
}
