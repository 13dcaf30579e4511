namespace GKClient
{
    /// <summary>
    /// Officer titles of an alliance (a title's tid, as appointed): the lower-case name keys the
    /// texts "common.alliance.&lt;name&gt;". MAX is one past the last title.
    /// </summary>
    public enum ALLIANCE_TITLE
    {
        MARS = 1,
        DIPLOMAT = 2,
        TUTOR = 3,
        HROFFICER = 4,
        MAX = 5,
    }
}
