// Stand-in for the AppsFlyer attribution SDK, not the SDK: there is no attribution service here,
// so tracking calls go nowhere.
public static class AppsFlyer
{
    public static void init(string devKey)
    {
    }

    public static void setAppID(string appID)
    {
    }

    public static void setIsDebug(bool isDebug)
    {
    }

    public static void setCustomerUserID(string id)
    {
    }

    public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
    {
    }

    public static void trackLevelAchievedEvent(string level, string score)
    {
    }

    public static void trackPurchaseEvent(string contentID, string contentType, string revenue, string currency)
    {
    }

    public static void trackTutorialCompletionEvent(string success, string contentID)
    {
    }
}
