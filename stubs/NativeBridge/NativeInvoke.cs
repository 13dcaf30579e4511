// Stand-in for the game's native platform bridge (the Android/iOS plug-in behind NativeInvoke,
// UDIDManager and TextField), not the plug-in: toasts go to the log, the clipboard is kept in
// memory, WeChat sign-in is not available, the device id is made once per data folder, and there
// is no native text field.
using System;
using System.IO;
using UnityEngine;

public static class NativeInvoke
{
    public static string clipboard = string.Empty;

    public static void NativeShowToast(string text)
    {
        Debug.Log("toast: " + text);
    }

    public static void CopyTextToClipboard(string text)
    {
        clipboard = text;
    }

    public static void NativeWXLogin()
    {
        Debug.Log("WeChat sign-in is not available here");
    }
}

public static class UDIDManager
{
    public static string UDID()
    {
        string path = Path.Combine(Application.persistentDataPath, "udid");
        if (!File.Exists(path))
            File.WriteAllText(path, Guid.NewGuid().ToString("N"));
        return File.ReadAllText(path);
    }
}

public static class TextField
{
    public static bool enable;

    public static void setText(string text)
    {
    }
}
