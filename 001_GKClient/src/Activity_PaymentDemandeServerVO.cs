/// <summary>
/// A row of Activity_PaymentDataServerVO.demande, with counts and point values.
/// </summary>
public class Activity_PaymentDemandeServerVO : GKServerVO
{
    public int id;
    public int type;
    public int count;
    public int point;
    public int current_point;
    public int max_point;
}
