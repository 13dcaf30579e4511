// Stand-in for the Unity engine's SystemInfo (not the engine): the machine the program runs on.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.MachineName; } }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }
}
