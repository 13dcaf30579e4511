// Stand-in for the Unity engine's Application (not the engine): the running program. Its data path is
// the folder the host sets (EngineLoop.DataPath); logs raise logMessageReceived(Threaded); OpenURL and
// Quit only record what was asked, as there is no device here.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback threaded = logMessageReceivedThreaded;
            if (threaded != null) threaded(condition, stackTrace, type);
            LogCallback main = logMessageReceived;
            if (main != null) main(condition, stackTrace, type);
        }

        public static string persistentDataPath { get { return EngineLoop.DataPath; } }

        public static bool isPlaying { get { return true; } }

        public static int targetFrameRate { get; set; } = -1;

        // The last address that OpenURL was asked to open.
        internal static string s_LastOpenedUrl;

        public static void OpenURL(string url)
        {
            s_LastOpenedUrl = url;
            Debug.Log("OpenURL: " + url);
        }

        // True once Quit was called; the host ends the program.
        internal static bool s_QuitRequested;

        public static void Quit()
        {
            s_QuitRequested = true;
        }

        public static SystemLanguage systemLanguage
        {
            get { return LanguageOf(CultureInfo.CurrentUICulture); }
        }

        static SystemLanguage LanguageOf(CultureInfo culture)
        {
            switch (culture.TwoLetterISOLanguageName)
            {
                case "zh":
                    return culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") || culture.Name.Contains("Hant")
                        ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                case "fr": return SystemLanguage.French;
                case "de": return SystemLanguage.German;
                case "it": return SystemLanguage.Italian;
                case "ja": return SystemLanguage.Japanese;
                case "ko": return SystemLanguage.Korean;
                case "pt": return SystemLanguage.Portuguese;
                case "ru": return SystemLanguage.Russian;
                case "es": return SystemLanguage.Spanish;
                case "en": return SystemLanguage.English;
                default: return SystemLanguage.Unknown;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
    }
}
