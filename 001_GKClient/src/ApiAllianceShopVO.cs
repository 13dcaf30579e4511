/// <summary>
/// One member's alliance store totals: funds earned and loyalty spent.
/// </summary>
public class ApiAllianceShopVO : GKServerVO
{
    public string player_name;
    public int alliance_point;
    public int clan_point;
}
