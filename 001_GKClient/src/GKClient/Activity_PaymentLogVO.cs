/*
 * Models the ranking rows shown for a payment event: each sub entry is a player or alliance row, a
 * kingdom row, or a header that only carries titleName. insertAllRankData puts header and kingdom
 * rows at the front of the server's list, so the view can draw one flat list.
 * Activity_PaymentLogListVO just groups several such event logs.
 */
using GKServer;
using SELSAVIO.I18N;
using System.Collections.Generic;
using System;
using GKClient;
using SELSAVIO;

namespace GKClient
{
    public class Activity_PaymentLogSubVO : GKClientVO
    {
        public int order;
        public long p_id; //玩家id
        public string name;
        public string alliance_tag;
        public Dictionary<string, int> items;
        public int world;
        public string titleName;
        public bool isKingdom;

        public Activity_PaymentLogSubVO()
        {

        }

        public string title_name
        {
            get
            {
                // Example: tag "ABC", name "Lord", world 12 gives "(ABC)Lord #12"; without a tag
                // it gives "Lord #12".
                return string.IsNullOrEmpty(alliance_tag) ? name + world_name : "(" + alliance_tag + ")" + name + world_name;
            }
        }

        public string world_name
        {
            get
            {
                // World 0 adds no suffix at all.
                if(world != 0)
                {
                    return " #" + world.ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public List<GKView.Activity_PaymentRewardViewVO> rewards
        {
            get
            {
                GKView.Activity_PaymentRewardViewVO viewVO = new GKView.Activity_PaymentRewardViewVO();
                // Every dictionary key must parse as an integer, or Convert.ToInt32 throws. Each
                // pair becomes an [id, count] row in the dictionary's enumeration order.
                viewVO.rewards = new int[items.Count][];
                viewVO.notice = order.ToString();

                int i = 0;
                foreach (KeyValuePair<string, int> kv in items)
                {
                    viewVO.rewards[i] = new int[] { Convert.ToInt32(kv.Key), kv.Value };

                    i++;
                }

                // Always one view entry holding every reward, with the row's order as its notice.
                return new List<GKView.Activity_PaymentRewardViewVO> { viewVO };
            }
        }
    }


    public class Activity_PaymentLogVO : GKClientVO
    {
        public List<Activity_PaymentLogSubVO> list;
        public long id;
        public int event_date;
        public int start_time;
        public int end_time;
        public int cur_stage;
        public int total_stage;
        public List<int> world_rank; // 王国名次
        /// <summary>
        /// Types 1 and 3 get the lord header and every other value gets the alliance header.
        /// </summary>
        public int type; // 类型 1，个人充值-王国，2-联盟充值-联盟，3-个人充值-跨服，4-联盟充值-跨服

        public Activity_PaymentLogVO()
        {
            list = new List<Activity_PaymentLogSubVO>();
            world_rank = new List<int>();
        }

        public string StartTime
        {
            get
            {
                return Utils.formatterTimestampUTC(start_time);
            }
        }

        public string EndTime
        {
            get
            {
                return Utils.formatterTimestampUTC(end_time);
            }
        }

        public void insertAllRankData()
        {
            // Runs only when the first row has no titleName, so once a header is at the front a
            // second call adds nothing. The final order is kingdom header, kingdom 1, kingdom 2,
            // player or alliance header, then the server rows.
            if(list.Count > 0 && string.IsNullOrEmpty(list[0].titleName))
            {
                list.Insert(0, new Activity_PaymentLogSubVO { titleName = type == 1 || type == 3 ? I18n.T("common.top.lord") : I18n.T("common.top.alliance") });

                insertKingdomRankData();
            }
            else if(list.Count == 0)
            {
                // An empty list gets only the kingdom block, with no player or alliance header.
                insertKingdomRankData();
            }
        }

        private void insertKingdomRankData()
        {
            // The check allows one entry but two are read, so world_rank needs at least two
            // entries. Each insert goes to index 0, so they are written last to first.
            if(world_rank != null && world_rank.Count > 0)
            {
                list.Insert(0, new Activity_PaymentLogSubVO { isKingdom = true, order = 2, name = getKingdomName(world_rank[1]) });
                list.Insert(0, new Activity_PaymentLogSubVO { isKingdom = true, order = 1, name = getKingdomName(world_rank[0]) });
                list.Insert(0, new Activity_PaymentLogSubVO { titleName = I18n.T("common.top.kingdom") });
            }
        }

        private string getKingdomName(int kingdom)
        {
            // Example: kingdom 5 gives the localised kingdom word followed by " 5 #5".
            return I18n.T("common.kingdom") + " " + kingdom.ToString() + " #" + kingdom.ToString();
        }
    }

    public class Activity_PaymentLogListVO : GKClientVO
    {
        public List<Activity_PaymentLogVO> list;

        public Activity_PaymentLogListVO()
        {
            list = new List<Activity_PaymentLogVO>();
        }
    }
}
