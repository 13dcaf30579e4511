/*
 * Tracks which scene the game is in by reading MainGame.state, and asks for a scene switch by
 * sending a SwitchSceneNotication. It is reached through Instance, which looks the proxy up in the
 * facade by NAME.
 */
using SELSAVIO.MVC;

/// <summary>
/// 场景Proxy
/// </summary>
public class SceneProxy : Proxy
{
    #region 变量

    /// <summary>
    /// Proxy注册名
    /// </summary>        
    public const string NAME = "SceneProxy";

    #endregion

    #region 构造

    public SceneProxy() : base(NAME, null) { }

    public override void OnRegister() { }

    public override void OnRemove() { }

    #endregion

    #region 属性


    /// <summary>
    /// 实例获取入口
    /// </summary>        
    public static SceneProxy Instance { get { return Facade.Instance.RetrieveProxy(NAME) as SceneProxy; } }

    #endregion

    #region 方法

    /// <summary>
    /// 切换场景
    /// </summary>
    /// <param name="state">目标场景</param>
    /// <param name="fromUI">是否从UI切入</param>
    public void ChangeScene(SceneState state, bool fromUI = false)
    {
        // Asking for the scene that is already active is ignored, so no notification is sent.
        if (MainGame.state == state) return;
        // fromUI travels with the notification so whoever handles the switch can tell a switch
        // started from the UI apart from one started elsewhere.
        SendNotification(new SwitchSceneNotication(state, fromUI));
    }

    /// <summary>
    /// 是否在城内
    /// </summary>        
    public bool inCity() { return MainGame.state == SceneState.CITY; }

    /// <summary>
    /// 是否在地图
    /// </summary>        
    public bool inMap() { return MainGame.state == SceneState.MAP; }

    #endregion
}
