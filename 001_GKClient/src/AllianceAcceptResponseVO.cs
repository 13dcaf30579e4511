using GKServer;

/// <summary>
/// Server reply to NetAPI.SendAPI.ALLIANCE_INVITE_REPLY, as the client reads it.
/// </summary>
public class AllianceAcceptResponseVO : GKServerVO
{
    public ApiPlayerConfig player_config;
    public AllianceInvite alliance_invite;

    public class AllianceInvite
    {
        public int status;
    }
}
