/*
 * A leaderboard row of Activity_PaymentLogServerVO; items maps string keys to int values.
 */
using System.Collections.Generic;

public class Activity_PaymentPlayerServerVO : GKServerVO
{
    public long p_id;
    public string name;
    public string tag;
    public int world;
    public int order;
    public Dictionary<string, int> items;
}
