// Stand-in for the Unity engine's Debug (not the engine): writes to the console and raises
// Application.logMessageReceived and logMessageReceivedThreaded, unless Debug.logger is switched off.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        sealed class ConsoleLogger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        static readonly ConsoleLogger s_Logger = new ConsoleLogger();

        public static ILogger logger { get { return s_Logger; } }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        /// <summary>
        /// Internal here, whereas Unity's Debug.LogException is public.
        /// </summary>
        internal static void LogException(Exception exception)
        {
            if (!s_Logger.logEnabled) return;
            string text = exception.GetType().Name + ": " + exception.Message;
            Console.Error.WriteLine(text);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(LogType type, object message)
        {
            if (!s_Logger.logEnabled) return;
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text);
            Application.RaiseLog(text, Environment.StackTrace, type);
        }
    }
}
