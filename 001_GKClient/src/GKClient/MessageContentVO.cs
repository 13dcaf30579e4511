/*
 * Base for every mail content class. It holds the fields a message carries, parses the reward
 * JSON, and routes the content string to a subclass hook. Setting content calls ParseContent; if
 * that throws, parseFail becomes true and ParseFail runs so the subclass can install defaults.
 * Several subclasses read type, category or title inside ParseContent, so those fields are
 * expected to be assigned before content.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
namespace GKClient
{
    public class MessageContentVO : GKClientVO
    {
        public long id;
        public int kid;
        public int category;//1为系统，2为邮件，3为战斗
        public long type;
        public int rewardid;
        public int to_id;
        public string to_name;
        public string to_icon;
        public int from_id;
        public string from_name;
        public string from_icon;
        public int created_at;//创建时间
        public int life_time;//失效时间
        public int reward_time; //领取时间
        public int status = 0;
        public int templateid;
        /// <summary>
        /// Write-only. An empty or null string gives an empty reward map; otherwise the JSON is
        /// read as item id to count. hasReward and reward_list rely on this having been set.
        /// </summary>
        public string reward
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _reward_list = new Dictionary<string, int>();
                }
                else
                {
                    _reward_list = JsonUtil.ToObject<Dictionary<string, int>>(value);
                }
            }
        }
        
        /// <summary>
        /// Status 0 counts as unread; MessageSummaryVO.readAll marks messages read by setting
        /// status to 2.
        /// </summary>
        public bool isNew
        {
            get
            {
                return status == 0;
            }
        }

        public virtual string title{get;set;}

        public virtual string msgIco
        {
            get { return string.Empty; }
        }

        public virtual string headbg
        {
            get;
            set;
        }
        public string formatTime()
        {
            return Utils.FormatTime(created_at);
        }

        public bool hasReward
        {
            get { return reward_list.Count > 0; }
        }

        public string rewardIco
        {
            get { return string.Empty; }
        }

        public virtual string SummaryTitle
        {
            get { return from_name; }
        }

        public virtual string summary
        {
            get { return title; }
        }
        #region parseContent
        private Dictionary<string, int> _reward_list;

        public Dictionary<string, int> reward_list
        {
            get { return _reward_list; }
        }
        private bool _parseFail = false;

        public bool parseFail
        {
            get { return _parseFail; }
        }
        
        /// <summary>
        /// Write-only trigger for parsing. The flag is reset on success, so a reparse after a
        /// failure clears it. Exceptions are swallowed here and show up only through parseFail.
        /// </summary>
        public string content
        {
            set
            {
                try
                {
                    ParseContent(value);
                    _parseFail = false;
                }
                catch (Exception)
                {
                    _parseFail = true;
                    ParseFail();
                }
            }
        }

        /// <summary>
        /// The default does nothing, so a content class that does not override it leaves the string
        /// unparsed.
        /// </summary>
        protected virtual void ParseContent(string content)
        {

        }

        protected virtual void ParseFail()
        {

        }
        #endregion
        public string resideBg
        {
            get;
            set;
        }

        public string scoutBg
        {
            get;
            set;
        }

        public string beScoutBg
        {
            get;
            set;
        }

        public string monsterbg
        {
            get;
            set;
        }

        public string gatheringbg
        {
            get;
            set;
        }

        /// <summary>
        /// Fixed at 1 for a single message.
        /// </summary>
        public int NewMessageCount
        {
            get
            {
                return 1;
            }
        }

        public string typeIco
        {
            get;
            set;
        }
        
        public float itemHeight
        {
            get;
            set;
        }
         
    }
}
