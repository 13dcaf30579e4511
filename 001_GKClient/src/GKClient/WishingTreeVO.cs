/*
 * Models the wishing tree: its level, experience and free wish counts, plus one entry per resource
 * type. Each WishingTreeResourceVO combines its own counters with the WishingTreeGDS row for its
 * level and the ratio table in WishingTreeProxy. From these it works out the gold and the resource
 * amount for one wish. The tree's constructor creates entries for types 1 to 5.
 */
using System.Collections.Generic;
namespace GKClient
{
    public class WishingTreeResourceVO
    {

        public WishingTreeResourceVO()
        {

        }

        public int type;
        public int free;
        public int item;
        public int gold;
        public int level;
        public int left_free_times;

        /// <summary>
        /// 本次祈福消耗的许愿数量
        /// </summary>
        public int self_wish_count { get { return free + gold; } }

        /// <summary>
        /// 本次祈福消耗的元宝数
        /// </summary>
        public int self_glod_count
        {
            get
            {
                // While free wishes remain, a wish costs no gold. After that the cost grows with
                // gold: gold 0 costs 2, and gold 2 costs 6.
                if (left_free_times > 0) return 0;
                return (gold + 1) * 2;
            }
        }

        /// <summary>
        /// Returns a pair. Index 0 is the table amount for this resource at this level, and index 1
        /// is its ratio from wish_tree_ratio. Both stay 0 when no row matches the level or the type
        /// is not one of the five handled cases.
        /// </summary>
        public int[] gds_value
        {
            get
            {
                ResourceConstants resType = (ResourceConstants)type;
                WishingTreeGDS gds = GDSManager.Instance.wishingGDS.Find(f => f.LEVEL == level);
                int[] value = new int[2];
                if (gds != null)
                {
                    switch (resType)
                    {
                        case ResourceConstants.WOOD:
                            value[0] = gds.WISH_WOOD;
                            value[1] = WishingTreeProxy.wish_tree_ratio[0];
                            break;
                        case ResourceConstants.FOOD:
                            value[0] = gds.WISH_FOOD;
                            value[1] = WishingTreeProxy.wish_tree_ratio[1];
                            break;
                        case ResourceConstants.STONE:
                            value[0] = gds.WISH_STONE;
                            value[1] = WishingTreeProxy.wish_tree_ratio[2];
                            break;
                        case ResourceConstants.ORE:
                            value[0] = gds.WISH_ORE;
                            value[1] = WishingTreeProxy.wish_tree_ratio[3];
                            break;
                        case ResourceConstants.SLIVER:
                            value[0] = gds.WISH_SILVER;
                            value[1] = WishingTreeProxy.wish_tree_ratio[4];
                            break;
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// 本次祈福消耗的资源
        /// </summary>
        public int self_resource_count
        {
            get
            {
                int[] self_value = gds_value;
                // For type 5, the base amount is first passed through the SILVER_WISH_INCOME
                // property, and the ratio part is added unchanged. For other types, a base of
                // 1000, ratio 200 and gold 3 give 1000 + 600 = 1600.
                if (type == 5)
                {
                    return (int)PropertyProxy.Instance.GetProperty(PropertyConstants.SILVER_WISH_INCOME, self_value[0]) + self_value[1] * gold;
                }
                else
                {
                    return self_value[0] + self_value[1] * gold;
                }
            }
        }
    }

    public class WishingTreeVO
    {
        public int item_count;
        public int free_count;
        public int last_wish_time;
        public int wish_exp;
        public int wish_level;
        public List<WishingTreeResourceVO> resource_list;
        public int reward_rate;

        public WishingTreeVO()
        {
            resource_list = new List<WishingTreeResourceVO>();
            // Each entry starts with only type set. Its other counters stay 0 until callers assign
            // them.
            resource_list.Add(new WishingTreeResourceVO() { type = 1 });
            resource_list.Add(new WishingTreeResourceVO() { type = 2 });
            resource_list.Add(new WishingTreeResourceVO() { type = 3 });
            resource_list.Add(new WishingTreeResourceVO() { type = 4 });
            resource_list.Add(new WishingTreeResourceVO() { type = 5 });
        }

        public int total_exp
        {
            get
            {
                WishingTreeGDS gds = GDSManager.Instance.wishingGDS.Find(f => f.LEVEL == wish_level);
                if (gds != null) return gds.XP_REQUIRED;
                // Falls back to 1 when no row matches wish_level.
                return 1;
            }
        }

        public int total_free_count
        {
            // Counts free wishes from both free_count and item_count.
            get { return free_count + item_count; }
        }

        public bool isConsumedGold()
        {
            foreach (WishingTreeResourceVO vo in resource_list)
            {
                // Returns true as soon as any resource entry has gold above 0.
                if (vo.gold > 0) return true;
            }
            return false;
        }
    }
}
