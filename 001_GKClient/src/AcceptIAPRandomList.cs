using System.Collections.Generic;

/// <summary>
/// Server reply to NetAPI.SendAPI.IAP_RANDOM_LIST, as the client reads it.
/// </summary>
public class AcceptIAPRandomList : GKServerVO
{
    public List<IapGDS> iap_cfg;
    public List<int> product_ids;
    public List<int> extra_gold;
    public int next_time;
}
