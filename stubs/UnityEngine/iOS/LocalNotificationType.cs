// Stand-in for the Unity engine's iOS LocalNotificationType (not the engine).
using System;

namespace UnityEngine.iOS
{
    [Flags]
    public enum LocalNotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }
}
