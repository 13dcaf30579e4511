/// <summary>
/// A row of Activity_PaymentDataServerVO.world_rank_info: a flag, names, tag and points.
/// </summary>
public class Activity_kvk_info : GKServerVO
{
    public int id;
    public int flag;
    public string king_name;
    public string alliance_tag;
    public int point;
}
