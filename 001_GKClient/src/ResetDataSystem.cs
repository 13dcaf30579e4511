/*
 * Lazily made singleton. CheckDataReload calls four proxy refresh methods only when
 * Utils.getToNextDaySeconds() returns 1 or less; at any other time the call does nothing.
 */
using UnityEngine;

public class ResetDataSystem
{
    private static ResetDataSystem _instance = null;
    private ResetDataSystem()
    { }
    public static ResetDataSystem instance
    {
        get
        {
            if(_instance == null)
                _instance = new ResetDataSystem();
            return _instance;
        }
    }
    //检测是否应该刷新
    public void CheckDataReload()
    {
       if(Utils.getToNextDaySeconds()<=1)
       {
           ActivityLoginProxy.Instance.CheckResetTime();//签到
           NetProxy.Instance.OnGetWishInfo();//许愿池
           MainGame.Instance.MainSceneLoadedCommand_13();//悬赏任务
           DragonProxy.Instance.GetDragonInfo();//龙祭祀点数刷新
       }
    }
}
