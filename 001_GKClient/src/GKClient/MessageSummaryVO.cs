/*
 * Groups a list of messages into one list row and presents the group through its first message, so
 * category, type, title, icon, reward state and time all read element 0. SetContent has to be
 * called with a non-empty list before any of those members are read. It counts unread messages
 * once; readAll changes statuses but does not refresh that count.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
namespace GKClient
{
    public class MessageSummaryVO : GKClientVO
    {
        private List<MessageContentVO> _contents;
        public bool isCheck;
        public bool showDelete;

        public MessageSummaryVO()
        {

        }

        public void SetContent(List<MessageContentVO> contentList)
        {
            _contents = contentList;
            _newMessageCount = getNewMessageCount(_contents);
        }

        /// <summary>
        /// Counts the messages whose status is 0.
        /// </summary>
        private int getNewMessageCount(List<MessageContentVO> _contents)
        {
            return _contents.FindAll(content => { return content.isNew; }).Count;
        }

        private string _headbg = string.Empty;

        /// <summary>
        /// The first element stands for the whole group; an empty list throws here and in the other
        /// members that read element 0.
        /// </summary>
        public int category
        {
            get { return _contents[0].category; }
        }

        public long type
        {
            get { return _contents[0].type; }
        }

        private int _newMessageCount = 0;
        
        public int newMessageCount
        {
            get { return _newMessageCount;}
        }

        public bool isNew
        {
            get { return _contents[0].isNew; }
        }

        public string msgIco
        {
            get { return _contents[0].msgIco; }
        }

        public string title
        {
            get { return _contents[0].title; }
        }

        public bool hasReward
        {
            get { return _contents[0].hasReward; }
        }

        public bool hasCollect
        {
            get { return _contents[0].reward_time > 0; }
        }

        /// <summary>
        /// The first message's life_time minus the server time: 1000 and 940 give 60, and the
        /// result goes negative once that time has passed.
        /// </summary>
        public int LeftTime
        {
            get { return _contents[0].life_time - Settings.ServerTime; }
        }

        public string rewardIco
        {
            get { return _contents[0].rewardIco; }
        }

        private string _summaryTitle;
        /// <summary>
        /// A value set here overrides the first message's SummaryTitle; setting null or empty falls
        /// back to it again.
        /// </summary>
        public string summaryTitle
        {
            get
            {
                if (string.IsNullOrEmpty(_summaryTitle))
                    return _contents[0].SummaryTitle;
                else
                    return _summaryTitle;
            }
            set
            {
                _summaryTitle = value;
            }
        }

        public string summary
        {
            get { return _contents[0].summary; }
        }

        public string formatTime()
        {
            return _contents[0].formatTime();
        }

        public List<MessageContentVO> contentList
        {
            get { return _contents; }
        }

        /// <summary>
        /// The first message's own headbg wins when it is non-empty; the value set here is only a
        /// fallback.
        /// </summary>
        public string headbg
        {
            get
            {
                if (!string.IsNullOrEmpty(_contents[0].headbg))
                {
                    return _contents[0].headbg;
                }
                return _headbg;
            }
            set {
                _headbg = value;
            }
        }

        /// <summary>
        /// Asks MessageProxy on every read, using this group's category and type, unlike
        /// newMessageCount, which is fixed when SetContent runs.
        /// </summary>
        public int unReadCount
        {
            get { return MessageProxy.Instance.GetUnReadMessageCountByCategoryAndType(category, type); }
        }

        public void readAll()
        {
            foreach (var item in contentList)
            {
                item.status = 2;
            }
        }

        /// <summary>
        /// Email and alliance categories are always grouped. System messages are grouped only for
        /// type 1 and the two map-tower types, and any other category returns false.
        /// </summary>
        public bool IsGrouped()
        {
            bool result = false;
            switch (category)
            { 
                case MessageCategoryConstants.EMAIL:
                case MessageCategoryConstants.ALLIANCE:
                    result = true;
                    break;
                case MessageCategoryConstants.SYSTEM:
                    if(type == 1 ||
                        type == MessageTypeConstants.MAP_TOWER_ATTACKED || 
                        type == MessageTypeConstants.MAP_TOWER_DESTORYED)
                        result = true;
                    break;
            }
            return result;
        }
    }
}
