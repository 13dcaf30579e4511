namespace GKClient
{
    /// <summary>
    /// Alert levels of GKAlert: a WARNING or ERROR alert gets its own style, and every level but
    /// ERROR closes as a notice does.
    /// </summary>
    public enum ALERT_LEVEL
    {
        NOTICE = 0,
        WARNING = 1,
        ERROR = 2,
        FORCE_UPGRADE = 3,
    }
}
