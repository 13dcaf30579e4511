/*
 * logout and setLogout have empty bodies, so calling them does nothing.
 */
using UnityEngine;
public class GKMI {
	//发送退出游戏消息
	public static void logout() {
	}
	//通知底下游戏已退出
	public static void setLogout() {
	}
}
