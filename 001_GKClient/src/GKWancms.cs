/*
 * Static hooks for stopping a service, flagging scene entry and showing or closing a floating
 * view. Every body is empty, so calls and setEnterSence's argument have no effect.
 */
using UnityEngine;
public class GKWancms {


    public GKWancms() { }
    //appFrame停止服务 
    public static void recycle()
    {

    }
    //标记游戏已进入场景可以打开悬浮球
    public static void setEnterSence(bool isEnter)
    {

    }
    //显示悬浮球
    public static void showFloatView()
    { }
    //关闭悬浮窗
    public static void closeFloatView()
    { }
    //通知底下游戏已退出
    public static void setLogout()
    { }
}
