using SELSAVIO.MVC;
using GKServer;

/// <summary>
/// The fog explored around x, y within radius r, and the rewards found there.
/// </summary>
public class ExploreMapFogNotification : Notification
{
    public const string EXPLORE_MAP_FOG = "explore_map_fog";

    public int x;
    public int y;
    public int r;
    public ApiReceiveRewardsVO rewards;

    public ExploreMapFogNotification(int x, int y, int r, ApiReceiveRewardsVO rewards) : base(EXPLORE_MAP_FOG)
    {
        this.x = x;
        this.y = y;
        this.r = r;
        this.rewards = rewards;
    }
}
