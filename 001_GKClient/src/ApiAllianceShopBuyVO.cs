/// <summary>
/// One purchase in the alliance store's buy history.
/// </summary>
public class ApiAllianceShopBuyVO : GKServerVO
{
    public string player_name;
    public int item_count;
    public int time;
}
