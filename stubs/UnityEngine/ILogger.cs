// Stand-in for the Unity engine's ILogger (not the engine): Debug.logger, which switches logging.
namespace UnityEngine
{
    public interface ILogger
    {
        bool logEnabled { get; set; }
    }
}
