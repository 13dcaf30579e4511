using GKServer;

/// <summary>
/// Server reply to 13105, 13106, as the client reads it.
/// </summary>
public class WishTreeResultVO : GKServerVO
{
    public ApiResourceVO player_resource;
    public WishTreeVO player_wish;
    public int reward_rate;
}
