/// <summary>
/// A row of Activity_PaymentDataServerVO.alliance_list: a player with points and order.
/// </summary>
public class Activity_PaymentAlliancePointServerVO : GKServerVO
{
    public int player_id;
    public string player_name;
    public int avatar;
    public int point;
    public int order;
}
