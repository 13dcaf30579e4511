namespace GKServer
{
    /// <summary>
    /// Server reply to 16022, as the client reads it.
    /// </summary>
    public class AllianceApplyReplyResponseVO : GKServerVO
    {
    }
}
