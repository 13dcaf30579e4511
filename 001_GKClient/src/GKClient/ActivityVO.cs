/*
 * Holds one event as sent by the server, with absolute times that the properties compare against
 * Settings.ServerTime. Each countdown is the target time minus server time, so it turns negative
 * once that moment has passed, and the state flags are read from those signs. Text properties
 * build i18n keys from label or event_id.
 */
using System.Collections.Generic;
using SELSAVIO;
using GKClient;
using GKServer;
using System;
namespace GKClient
{
    
    public class ActivityVO : GKClientVO
    {

        public int event_type; // 活动类型：1海外活动
        public int event_floor;
        public int event_group;
        public int event_id;
        public string asset_name;
        public int event_date;
        public int show_time;
        public int start_time;
        public int end_time;
        public int show_end_time;
        public int label;
        public int access_leadboard;
        public long id;
        public int event_point;
        public int self_point;
        public int order;
        public int origin_level;
        public List<int> requirement;
        public int doubles;
        public int difficullty;
        public int cur_order;
        public int event_count; //获得的奖励倍数

        public ActivityVO()
        {
        }

        /// <summary>
        /// 活动结束剩余时间
        /// </summary>
        /// <value>The end left time.</value>
        public int end_left_time
        {
            get
            {
                // Example: end_time 1000 and ServerTime 940 give 60; after the end the value goes
                // negative.
                return end_time - Settings.ServerTime;
            }
        }

        /// <summary>
        /// 活动开始剩余时间
        /// </summary>
        /// <value>The start left time.</value>
        public int start_left_time
        {
            get
            {
                return start_time - Settings.ServerTime;
            }
        }

        /// <summary>
        /// 活动显示需求剩余时间
        /// </summary>
        /// <value>The start show time.</value>
        public int start_show_time
        {
            get
            {
                return show_time - Settings.ServerTime;
            }
        }

        public int end_show_time
        {
            get
            {
                return show_end_time - Settings.ServerTime;
            }
        }

        public bool isStarted
        {
            get
            {
                // False at the exact start second, because zero left time is not below zero.
                return start_left_time < 0 ? true : false;
            }
        }

        public bool isEnd
        {
            get
            {
                return end_left_time < 0 ? true : false;
            }
        }

        public bool isSettlement
        {
            get
            {
                // True only in the window after the end when results are still on show. Example:
                // end_time 100, show_end_time 200, ServerTime 150 gives end_left_time -50 and
                // end_show_time 50, so it is true.
                return end_left_time < 0 && end_show_time > 0;
            }
        }

        /// <summary>
        /// 活动完成 Point
        /// </summary>
        /// <value>The total point.</value>
        public int total_point
        {
            get
            {
                int _pont = 0;
                // Sums every requirement step. Nothing here assigns requirement, so it must be
                // filled before this is read.
                foreach (int _value in requirement)
                {
                    _pont += _value;
                }

                return _pont;
            }
        }

        public bool tips_state
        {
            get
            {
                // Reads a local flag keyed by the event id text; an unset key reads as 0, which
                // gives false.
                return Convert.ToBoolean(UnityEngine.PlayerPrefs.GetInt(id.ToString()));
            }
        }
        public string activity_title
        {
            get
            {
                // The title key uses label, while name and description use event_id.
                return SELSAVIO.I18N.I18n.T("event."+label + ".title");

            }
        }
        public string activity_name
        {
            get
            {
                return SELSAVIO.I18N.I18n.T("event." + event_id + ".name");
            }
        }
        public string activity_desc
        {
            get
            {
                return SELSAVIO.I18N.I18n.T("event."+event_id + ".desc");
            }
        }

        // 玩家个人活动
        public bool isLordActivity
        {
            get {
                return event_count > 0;
            }
        }

        // 是否是首冲活动
        public bool isTopUp
        {
            get{
                return event_id == ACTIVITY_STAGE.TOP_UP_ID;
            }
        }

        // 跨服活动
        public bool isCross
        {
            get {
                return event_type == (int)ACTIVITY_EVENT_TYPE.CROSS_SERVER;
            }
        }
    }
}
