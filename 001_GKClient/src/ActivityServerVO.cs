/*
 * One activity entry of the list that ActivityListServerVO carries: its ids, grouping and order,
 * asset name, the times it shows and runs, and an Ext block of extra values.
 */
using System.Collections.Generic;

public class ActivityServerVO : GKServerVO
{
    public int event_id;
    public int event_type;
    public int event_floor;
    public int event_group;
    public int event_order;
    public string asset_name;
    public int event_date;
    public int show_time;
    public int show_end_time;
    public int start_time;
    public int end_time;
    public int access_leadboard;
    public int label;
    public Ext ext;

    /// <summary>
    /// The block read from the reply's ext field: single numbers plus one list, req_point.
    /// </summary>
    public class Ext
    {
        public long key_id;
        public int self_point;
        public int point;
        public List<int> req_point;
        public int origin_level;
        public int difficulty;
        public int doubles;
        public int order_id;
        public int event_count;
    }
}
