// Stand-in for the Unity engine's LogType (not the engine): the kind of a logged message.
namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
