using System.Collections.Generic;

/// <summary>
/// Server reply to NetAPI.SendAPI.DAILY_IAP_LIST, as the client reads it.
/// </summary>
public class AcceptDailyIAPList : GKServerVO
{
    public List<IapGDS> iap_cfg;
    public List<int> iap_today_counts;
}
