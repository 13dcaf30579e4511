// Stand-in for the Unity engine's Social (not the engine): the platform's game service (achievements,
// leaderboards, sign-in). There is none here: sign-in fails, nothing is reported, no UI shows.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        sealed class NoUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                if (callback != null) callback(false);
            }

            public string id { get { return ""; } }

            public string userName { get { return ""; } }

            public bool authenticated { get { return false; } }

            public bool underage { get { return false; } }
        }

        static readonly ILocalUser s_LocalUser = new NoUser();

        public static ILocalUser localUser { get { return s_LocalUser; } }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            if (callback != null) callback(new IAchievement[0]);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }

        public static void ShowAchievementsUI()
        {
        }

        public static void ShowLeaderboardUI()
        {
        }
    }
}
