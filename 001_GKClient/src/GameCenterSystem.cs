/*
 * Wraps Unity's Social API for the local Game Center player in one component that lives across
 * scenes. Callers reach it through Ins, which builds a GameObject holding the component on first
 * use. Authenticate has to succeed first. Until Social.localUser is authenticated, reporting
 * progress or scores and opening the achievement or leaderboard screens do nothing, and the ID and
 * nickname read as empty strings. Report results only reach the log, through the two Handle
 * methods.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class GameCenterSystem:MonoBehaviour
{
    /// <summary>
    /// Set only by Ins, so a GameCenterSystem added to a GameObject some other way is not stored
    /// here.
    /// </summary>
    private static GameCenterSystem _ins = null;

    public static GameCenterSystem Ins
    {
        get
        {
            if (null == _ins)
            {
                // A MonoBehaviour can't be made with new, so the instance is created by adding the
                // component to a fresh GameObject named GameCenter.
                _ins = new GameObject("GameCenter").AddComponent<GameCenterSystem>();
            }
            return _ins;
        }
    }

    private GameCenterSystem()
    {
    }

    void Awake()
    {
        // Keeps the GameCenter object alive across scene loads, so the cached _ins stays valid.
        DontDestroyOnLoad(this);
    }
    public void Authenticate(Action<bool> callback) 
    {
        Social.localUser.Authenticate(success => 
        {
			if (success) 
			{
				string userInfo = "UserName:" + Social.localUser.userName + "\nUser ID:" + Social.localUser.id + " \nIsUnderage: " + Social.localUser.underage; 
			} 
			else 
			{
				Debug.Log("GameCenter => Failed");
			}
            // The callback gets the same success flag on both outcomes and may be null.
            if (callback != null)
                callback(success);
		});
    }
    /// <summary>
    /// 是否已经登录到GameCenter
    /// </summary>
    /// <returns></returns>
    public static bool IsPlayerAuthenticated()
    {
        return Social.localUser.authenticated;
    }
    /// <summary>
    /// 上传成就
    /// </summary>
    /// <param name="achievementId"></param>
    /// <param name="progress"></param>
    public void ReportProgress(string achievementId, double progress) 
    {
        // When not authenticated the report is skipped and HandleProgressReported never runs, so
        // the caller gets no signal either way.
        if (Social.localUser.authenticated) 
        {
		    Social.ReportProgress(achievementId, progress, HandleProgressReported);
	    }
	}
    /// <summary>
    /// 成就是否有上传成功
    /// </summary>
    /// <param name="success"></param>
    private void HandleProgressReported(bool success) 
    {
        Debug.Log("HandleProgressReported: success = " + success);
	}
    /// <summary>
    /// 显示成就界面
    /// </summary>
    public void ShowAchievements()
    {
        if (Social.localUser.authenticated) 
        {
		    Social.ShowAchievementsUI();
	    }
    }

    /// <summary>
    /// 上传排行榜数据
    /// </summary>
    /// <param name="leaderboardId"></param>
    /// <param name="score"></param>
    public void ReportScore(string leaderboardId, long score) 
    {
        if (Social.localUser.authenticated) 
        {
            Social.ReportScore(score, leaderboardId, HandleScoreReported);
        }
	}
    /// <summary>
    /// 排行榜数据是否有上传成功
    /// </summary>
    /// <param name="success"></param>
    public void HandleScoreReported(bool success) 
    {
        Debug.Log("HandleScoreReported: success = " + success);
	}
    /// <summary>
    /// 显示排行榜
    /// </summary>
    public void ShowLeaderboard() 
    {
        if (Social.localUser.authenticated) 
        {
		    Social.ShowLeaderboardUI();
	    }
	}
    /// <summary>
    /// GameCenter ID
    /// </summary>
    public string GameCenterID
    {
        get
        {
            if (IsPlayerAuthenticated())
            {
                return Social.localUser.id;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public string GameCenterNickName
    {
        get
        {
            if (IsPlayerAuthenticated())
            {
                return Social.localUser.userName;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
