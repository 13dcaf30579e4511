/*
 * Holds the server's reply to the in-app purchase list request: the purchase configs, lists of
 * product ids, bought counts and extra gold, and end and draw times for weekly, monthly, quarterly
 * and yearly cards.
 */
using System.Collections.Generic;

/// <summary>
/// Server reply to NetAPI.SendAPI.IAP_LIST, as the client reads it.
/// </summary>
public class AcceptIAPList : GKServerVO
{
    public List<IapGDS> iap_cfg;
    public List<int> product_ids;
    public List<int> bought_count;
    public List<int> extra_gold;
    public int weekly_card_end_time;
    public int weekly_card_draw_time;
    public int monthly_card_end_time;
    public int monthly_card_draw_time;
    public int quarterly_card_end_time;
    public int quarterly_card_draw_time;
    public int yearly_card_end_time;
    public int yearly_card_draw_time;
}
