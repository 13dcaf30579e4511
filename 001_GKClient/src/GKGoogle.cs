/*
 * Connects to Google Play Games through Unity's Social API for sign-in and achievements that
 * depend on the player's power. A successful sign-in invokes MainGame's CheckGoogleAchievements
 * half a second later. SeedGoogleAchievements loads the player's achievements into
 * googleAchievements. CheckGoogleAchievements does nothing until that cache is filled, then
 * reports each power threshold the player has reached and has not yet completed. The leaderboard
 * methods return at once, since isEnableLeaderboard is a false constant.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GKGoogle
{
    //是否开启谷歌排行榜功能
    public const bool isEnableLeaderboard = false;

    /// <summary>
    /// Null until the first load. The lookups then treat every id as not completed and return an
    /// empty name.
    /// </summary>
    static private IAchievement[] googleAchievements = null;
    #region SIGN : SIGN IN / OUT

    static public void SignIn()
    {
        Social.localUser.Authenticate((bool success) =>{
			if (success) {
				MainGame.Instance.Invoke("CheckGoogleAchievements",0.5f);
			} else {
                Debug.Log("Google+ => Failed");
			}
		});
    }

    static public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    static public void Activate()
    {
        PlayGamesPlatform.Activate();
    }

    #endregion

    #region ACHIEVEMENT : SEED & CHECK & SHOW

    static public void SeedGoogleAchievements(Action callback)
    {
        // Every entry point checks Google authentication first and otherwise returns without
        // calling the callback.
        if (!AccountProxy.IsGoogleAuthenticated()) return;

        Social.LoadAchievements((IAchievement[] receive) => {
            googleAchievements = receive;
            if (callback != null) callback();
		});
    }

    static public void CheckGoogleAchievements()
    {
        if (!AccountProxy.IsGoogleAuthenticated()) return;
        if (googleAchievements == null) return;

        // Each threshold is checked on its own. A player with 1,200,000 power reports the 1000000,
        // 500000 and 100000 ids unless they are already completed.
        checkGoogleAchievement(10000000, "YOUR_ACHIEVEMENT_ID_POWER_10000000");
        checkGoogleAchievement(5000000, "YOUR_ACHIEVEMENT_ID_POWER_5000000");
        checkGoogleAchievement(1000000, "YOUR_ACHIEVEMENT_ID_POWER_1000000");
        checkGoogleAchievement(500000, "YOUR_ACHIEVEMENT_ID_POWER_500000");
        checkGoogleAchievement(100000, "YOUR_ACHIEVEMENT_ID_POWER_100000");
    }

    static public void ShowGoogleAchievements()
    {
        if (!AccountProxy.IsGoogleAuthenticated()) return;
        Social.ShowAchievementsUI();
    }

    static private void checkGoogleAchievement(int power, string id)
    {
        if (PlayerProxy.Instance.Power >= power && !isCompletedAchievement(id))
        {
            // 100.0f marks the achievement fully complete. The callback reloads the cache whatever
            // success is, so later checks see the new state.
            Social.ReportProgress(id, 100.0f, (bool success) =>
            {
                SeedGoogleAchievements(null);
                Debug.Log("-----Achievement: " + getAchievementName(id) + " be completed!");
            });
        }
    }

    static private bool isCompletedAchievement(string id)
    {
        if (googleAchievements == null) return false;
        foreach(IAchievement achievement in googleAchievements) {
            if (achievement.id == id && achievement.completed) {
                return true;
            }
        }
        return false;
    }

    static private string getAchievementName (string id) {
        if (googleAchievements == null) return string.Empty;
        foreach(IAchievement achievement in googleAchievements) {
            if (achievement.id == id) {
                // The logged name is the achievement object's ToString.
                return achievement.ToString();
            }
        }
        return string.Empty;
    }

    #endregion

    #region LEADERBOARD : POST & SHOW

    // 更新玩家数据到谷歌排行榜
    static public void PostingScoretoLeaderboard()
    {
        if (!isEnableLeaderboard) return;
    }

    // 取得谷歌排行榜冠军
    static public void ShowGoogleLeaderboard(Action<long> callback)
    {
        // Returns before doing anything, so the callback is never called.
        if (!isEnableLeaderboard) return;
    }

    #endregion
}
