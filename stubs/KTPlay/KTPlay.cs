// Stand-in for the KTPlay community SDK, not the SDK: the community is not enabled here, and its
// account calls answer with an error.
using System;

public static class KTPlay
{
    public static bool IsEnabled()
    {
        return false;
    }

    public static void SetLanguage(string preferredLanguage, string alternateLanguage)
    {
    }

    public static void SetSoundStartDelegate(Action soundStart)
    {
    }

    public static void SetSoundStopDelegate(Action soundStop)
    {
    }
}

public static class KTAccountManager
{
    public delegate void KTLoginWithGameUserDelegate(KTUser user, KTError error);

    public delegate void KTUpdateProfileDelegate(bool isSuccess, KTUser user, KTError error);

    public static void LoginWithGameUser(string gameUserId, KTLoginWithGameUserDelegate callback)
    {
        if (callback != null) callback(null, new KTError());
    }

    public static void UpdateProfile(string nickname, string avatarPath, int gender, KTUpdateProfileDelegate callback)
    {
        if (callback != null) callback(false, null, new KTError());
    }
}

public class KTUser
{
    public string headerUrl;
}

public class KTError
{
    public string description = "KTPlay is not available here";
}
