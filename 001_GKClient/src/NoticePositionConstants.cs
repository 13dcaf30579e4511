/// <summary>
/// Where a push notice shows (the push type): it refreshes a list, a badge of the alliance tips,
/// a toaster, an alert or a broadcast.
/// </summary>
public enum NoticePositionConstants
{
    REFRESH = 1,
    ALLIANCE_TIP = 2,
    TOASTER = 3,
    ALERT = 4,
    BORADCAST = 5,
}
