/*
 * Builds view-side data for a payment activity. Activity_PaymentDataVO holds server fields,
 * including reward and rank-range strings, and turns them on first access into cached int arrays
 * through Utils.ParseCSVArray and JsonUtil.ToObject. order_view_rewards pairs each parsed reward
 * with its rank range as Activity_PaymentRewardViewVO rows, and isShowLordReward picks which pair
 * of lists it uses. Activity_PaymentDemandVO builds a localized task description by filling
 * placeholders into a translated template.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Empty abstract base with a protected constructor; only derived classes can be created.
/// </summary>
public abstract class GKViewVO
{
    protected GKViewVO() { }
}

namespace GKView
{
    public class Activity_PaymentDataVO
    {
        /// <summary>
        /// 活动信息
        /// </summary>
        public GKClient.ActivityVO info;

        /// <summary>
        /// 阶段任务信息
        /// </summary>
        public List<Activity_PaymentDemandVO> demande;

        /// <summary>
        /// 联盟积分榜列表
        /// </summary>
        public List<Activity_PaymentAlliancePointVO> alliance_points;

        /// <summary>
        /// 英雄冲刺领主积分
        /// </summary>
        public int event_group_point;

        /// <summary>
        /// 英雄冲刺领主积分可达到的阶段
        /// </summary>
        public int event_group_access_point;

        /// <summary>
        /// 活动实例ID
        /// </summary>
        public long id;

        /// <summary>
        /// 阶段的奖励内容
        /// </summary>
        public List<string> reward_content;

        /// <summary>
        /// 积分榜单的奖励内容
        /// </summary>
        public List<string> order_reward_content;

        /// <summary>
        /// 英雄冲刺排行领主榜的奖励内容
        /// </summary>
        public List<string> event_group_reward_content;

        /// <summary>
        /// 积分榜单的奖励名次范围
        /// </summary>
        public List<string> order_reward_range;

        /// <summary>
        /// 英雄冲刺排行领主榜的奖励名次范围
        /// </summary>
        public List<string> event_group_reward_range;

        /// <summary>
        /// 同步积分
        /// </summary>
        public List<Activity_kvkVO> kvklist;

        /// <summary>
        /// Selects the source for order_view_rewards: true uses lordRewardGDSList with group_range,
        /// false uses orderRewardGDSList with order_range.
        /// </summary>
        public bool isShowLordReward;
        /// <summary>
        /// 阶段的奖励内容
        /// </summary>
        List<int[][]> _rewardGDSList;

        /// <summary>
        /// 积分榜单的奖励内容
        /// </summary>
        List<int[][]> _order_rewardGDSList;

        /// <summary>
        /// 英雄冲刺排行领主榜的奖励内容
        /// </summary>
        List<int[][]> _lord_rewardGDSList;

        /// <summary>
        /// 积分榜单的奖励名次范围
        /// </summary>
        List<int[]> _order_reward_range;

        /// <summary>
        /// 英雄冲刺排行领主榜的奖励名次范围
        /// </summary>
        List<int[]> _event_group_reward_range;

        /// <summary>
        /// Only info and the three lists are created here; the string lists such as reward_content
        /// stay null, and the lazy getters read their Count, so they must be assigned before first
        /// access.
        /// </summary>
        public Activity_PaymentDataVO() {
            info = new GKClient.ActivityVO();
            demande = new List<Activity_PaymentDemandVO>();
            alliance_points = new List<Activity_PaymentAlliancePointVO>();
            kvklist = new List<Activity_kvkVO>();
        }

        /// <summary>
        /// 当前活动剩余时间
        /// </summary>
        public int left_time {
            // Reads through to info on every access, so it always reflects the current info
            // object.
            get { return info.end_left_time; }
        }

        /// <summary>
        /// 当前任务组进度数
        /// </summary>
        public int phase {
            // Counts every requirement threshold at or below event_point; with requirement [100,
            // 300, 600] and event_point 350 the result is 2, and for ascending thresholds this is
            // the number of stages reached.
            get {
                var p = 0;
                foreach (var require in info.requirement) {
                    if (require <= info.event_point)
                        p++;
                }
                return p;
            }
        }

        /// <summary>
        /// 所有阶段的奖励
        /// </summary>
        public List<int[][]> rewardGDSList {
            get {
                // Parsed once and then cached; later changes to reward_content are not reflected
                // because the cache is never cleared.
                if (null == _rewardGDSList) {
                    _rewardGDSList = new List<int[][]>();
                    for (int i = 0; i < reward_content.Count; i++) {
                        _rewardGDSList.Add(JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(reward_content[i])));
                    }
                }

                return _rewardGDSList;
            }
        }

        /// <summary>
        /// 所有阶段的奖励(积分榜单的)
        /// </summary>
        public List<int[][]> orderRewardGDSList {
            get {
                // Same lazy parse-and-cache rule, applied to order_reward_content.
                if (null == _order_rewardGDSList) {
                    _order_rewardGDSList = new List<int[][]>();
                    for (int i = 0; i < order_reward_content.Count; i++) {
                        _order_rewardGDSList.Add(JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(order_reward_content[i])));
                    }
                }

                return _order_rewardGDSList;
            }
        }


        /// <summary>
        /// 所有阶段的奖励(英雄冲刺排行领主榜)
        /// </summary>
        public List<int[][]> lordRewardGDSList {
            get {
                // Same lazy parse-and-cache rule, applied to event_group_reward_content.
                if (null == _lord_rewardGDSList) {
                    _lord_rewardGDSList = new List<int[][]>();
                    for (int i = 0; i < event_group_reward_content.Count; i++) {
                        _lord_rewardGDSList.Add(JsonUtil.ToObject<int[][]>(Utils.ParseCSVArray(event_group_reward_content[i])));
                    }
                }

                return _lord_rewardGDSList;
            }
        }
        /// <summary>
        /// 积分榜单的奖励名次范围
        /// </summary>
        public List<int[]> order_range {
            get {
                if (null == _order_reward_range) {
                    _order_reward_range = new List<int[]>();
                    for (int i = 0; i < order_reward_range.Count; i++) {
                        // Each range parses to an int[]; order_view_rewards reads indices 0 and 1,
                        // so every range needs at least two entries.
                        _order_reward_range.Add(JsonUtil.ToObject<int[]>(Utils.ParseCSVArray(order_reward_range[i])));
                    }
                }

                return _order_reward_range;
            }
        }

        /// <summary>
        /// 积分榜单的奖励名次范围(英雄冲刺排行领主榜)
        /// </summary>
        public List<int[]> group_range {
            get {
                // Same parse-and-cache rule as order_range, applied to the event-group ranges.
                if (null == _event_group_reward_range) {
                    _event_group_reward_range = new List<int[]>();
                    for (int i = 0; i < event_group_reward_range.Count; i++) {
                        _event_group_reward_range.Add(JsonUtil.ToObject<int[]>(Utils.ParseCSVArray(event_group_reward_range[i])));
                    }
                }

                return _event_group_reward_range;
            }
        }

        /// <summary>
        /// 英雄冲刺排行领主或积分榜单的奖励列表
        /// </summary>
        public List<Activity_PaymentRewardViewVO> order_view_rewards {
            get {
                // Builds a new list on every access; no result is cached here.
                List<Activity_PaymentRewardViewVO> list = new List<Activity_PaymentRewardViewVO>();
                List<int[][]> listGDS = isShowLordReward ? lordRewardGDSList : orderRewardGDSList;
                List<int[]> listRange = isShowLordReward ? group_range : order_range;
                int start = 0;
                int end = 0;
                // Position i in the reward list pairs with position i in the range list, so the
                // range list must be at least as long as the reward list.
                for (int i = 0; i < listGDS.Count; i++) {
                    start = listRange[i][0];
                    end = listRange[i][1];
                    // A single rank prints as one number, for example 3; a range [4, 10] prints as
                    // "4~10".
                    string notice = (start == end) ? start.ToString() : start.ToString() + "~" + end.ToString();
                    list.Add(new Activity_PaymentRewardViewVO { rewards = listGDS[i], notice = notice });
                }
                return list;
            }
        }
    }

    public class Activity_PaymentAlliancePointVO
    {
        public int order;
        public int player_id;
        public string player_name;
        public int point;
        public string alliance_tag;
        public int avatar;
    }

    public class Activity_PaymentDemandVO
    {
        public int type;
        public int id;
        public int count;
        public int point;

        public int cur_point;
        public int max_point;

        public string desc {
            get {
                // Looks up the template under "event.demande." plus type, then replaces each
                // placeholder it contains; #{num} uses count and every other placeholder is filled
                // from id.
                string _desc = SELSAVIO.I18N.I18n.T("event.demande." + type, null);

                if (_desc.Contains("#{resource_name}"))
                    _desc = _desc.Replace("#{resource_name}", Utils.getResourceTypeName(id));
                if (_desc.Contains("#{num}"))
                    _desc = _desc.Replace("#{num}", count.ToString());
                if (_desc.Contains("#{type}"))
                    _desc = _desc.Replace("#{type}", id.ToString());
                if (_desc.Contains("#{item_name}"))
                    _desc = _desc.Replace("#{item_name}", ItemProxy.Instance.getItemName(id));
                if (_desc.Contains("#{item_name}"))
                    _desc = _desc.Replace("#{item_name}", ItemProxy.Instance.getItemName(id));
                if (_desc.Contains("#{building_name}"))
                {
                    // Finds the building entry whose ID equals id and lower-cases its TYPE to form
                    // the key; a TYPE of "Farm" gives "building.farm.name".
                    string name = GDSManager.Instance.buildingGDS.Find(f => f.ID == id).TYPE.ToLower();
                    _desc = _desc.Replace("#{building_name}", SELSAVIO.I18N.I18n.T("building." + name + ".name", null));
                }
                // The research name is looked up by id converted to a string.
                if (_desc.Contains("#{research_name}"))
                    _desc = _desc.Replace("#{research_name}", ResearchProxy.Instance.getResearchName(id.ToString()));
                return _desc;
            }
        }
    }

    /// <summary>
    /// One display row: a parsed reward array and its rank text.
    /// </summary>
    public class Activity_PaymentRewardViewVO
    {
        public int[][] rewards;
        public string notice;

        public string number {
            // Passes notice as the "number" argument of the localized template, so a row with
            // notice "4~10" renders that text inside it.
            get { return SELSAVIO.I18N.I18n.T("event.rewardlist.number", new Dictionary<string, object> { { "number", notice } }); }
        }
    }

    /// <summary>
    /// Per-entry point row in kvklist, with int id, flag and event_point.
    /// </summary>
    public class Activity_kvkVO
    {
        public int id;
        public int flag;
        public string king_name;
        public string alliance_tag;
        public int event_point;
    }
}
