/*
 * Static hooks for game-data uploads, a floating view, a service screen and forum channels. Every
 * body is empty, and restartGame and isSupportYsdk both return false, so callers get no action and
 * no support.
 */
using UnityEngine;
public class GKHuawei {
	//升级以后发送升级的消息 等级整数
	public static void upLoadUserGameDataLevelUp(){
	}
	//等级以后发送升级VIP的消息 等级整数
	public static void upLoadUserGameDataVIPLevelUp(){
	}
	//发送创建角色的消息
	public static void upLoadUserGameDataCreateRole(){

	}
	//进入游戏后发送消息
	public static void upLoadUserGameDataStartGame(){

	}
	//发送重启游戏消息
	public static bool restartGame() {

		return false;

	}
	//显示悬浮窗
	public static void showFloatView() {
	}
	//关闭悬浮窗
	public static void closeFloatView() { 
	}
	//恢复悬浮窗到默认位置
	public static void ResetHandler() {
	}
	//显示客服界面
	public static void openService() {
	}
	//打开论坛VIP频道
	public static void startYsdkVip() {
		
	}
	//打开论坛精品频道
	public static void startYsdkBbs() {
		
	}

	public static bool isSupportYsdk() {
		return false;
	}
	
	//设置悬浮窗截图保存路径
	public static void setScreenCapturerPath(string screenCapturerPath) {

	}
}
