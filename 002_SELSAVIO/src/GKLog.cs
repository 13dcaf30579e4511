/*
 * Thin wrappers over Unity's Debug log. PrintfNet prefixes a send or receive marker, the error and
 * warning variants append the current local time, and Printf logs the message as is.
 */
using System;
using UnityEngine;

public class GKLog
{
    // 一般日志打印
    public static void Printf(string msg)
    {
        Debug.Log(msg);
    }

    // 网络字符串日志打印,isSend true:发送  ,false:接受
    public static void PrintfNet(string msg, bool isSend = false)
    {
        Debug.Log(isSend ? "--- Send ---" + msg : "--- Receive ---" + msg);
    }

    //错误日志打印
    public static void PrintfError(string msg)
    {
        Debug.LogError(msg + " , time=" + DateTime.UtcNow.ToLocalTime().ToString());
    }

    //警告日志打印
    public static void PrintfWarning(string msg)
    {
        Debug.LogWarning(msg + " , time=" + DateTime.UtcNow.ToLocalTime().ToString());
    }
}
