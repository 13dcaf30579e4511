/*
 * Presents a resource-transport message between two players. The JSON body names the sender and
 * the receiver, with their avatars and alliance tags, and carries food, wood, stone and ore
 * amounts. IsSender compares sender_id with PlayerProxy's playerId, and that comparison decides
 * which side summary names and which side playerIco and playerName show.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

namespace GKClient
{
    public class TransportContent : MessageContentVO
    {
        public TransportContent()
            : base()
        {
        }

        public override string msgIco
        {
            get
            {
                return "ico_mail_gether";
            }
        }

        /// <summary>
        /// Returns the fixed common.resourcehelp text through title.
        /// </summary>
        public override string SummaryTitle
        {
            get
            {
                return title;
            }
        }

        /// <summary>
        /// Names the other party: when IsSender is true it shows the receiver under the reinforceto
        /// key, and otherwise it shows the sender under reinforcefrom.
        /// </summary>
        public override string summary
        {
            get
            {
                Dictionary<string, object> table = new Dictionary<string, object>();
                if (IsSender)
                {
                    table["player"] = Utils.AddBrackets(details.r_alliance_tag, details.r_name);
                    return I18n.T("message.summary.reinforceto.title", table);
                }
                else
                {
                    table["player"] = Utils.AddBrackets(details.s_alliance_tag, details.s_name);
                    return I18n.T("message.summary.reinforcefrom.title", table);
                }                
            }
        }

        public bool IsSender
        {
            get
            {
                return details.sender_id == PlayerProxy.Instance.playerId;
            }
        }

        /// <summary>
        /// Always returns the common.resourcehelp text; the setter only forwards to the base class.
        /// </summary>
        public override string title
        {
            get
            {
                return I18n.T("common.resourcehelp");
            }
            set
            {
                base.title = value;
            }
        }

        public override string headbg
        {
            get
            {
                return "msg_2";
            }
            set
            {
                base.headbg = value;
            }
        }

        /// <summary>
        /// Each read builds a new ReportResourceVO with a freshly localized name and the int amount
        /// from details.
        /// </summary>
        public ReportResourceVO wood
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.wood.name"), details.wood);
            }
        }

        public ReportResourceVO food
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.food.name"), details.food);
            }
        }

        public ReportResourceVO stone
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.stone.name"), details.stone);
            }
        }

        public ReportResourceVO ore
        {
            get
            {
                return new ReportResourceVO(I18n.T("common.ore.name"), details.ore);
            }
        }

        /// <summary>
        /// The reverse of summary: when sender_id matches PlayerProxy's playerId this shows the
        /// sender's avatar, and otherwise the receiver's. With the current player on either side,
        /// it therefore shows that player's own avatar.
        /// </summary>
        public string playerIco
        {
            get
            {
                if (details.sender_id == PlayerProxy.Instance.playerId)
                {
                    return PlayerProxy.Instance.getIcoPath(details.s_avatar);
                }
                else
                {
                    return PlayerProxy.Instance.getIcoPath(details.r_avatar);
                }
            }
        }

        /// <summary>
        /// Makes the same side choice as playerIco, and brackets the name with that side's alliance
        /// tag through Utils.AddBrackets.
        /// </summary>
        public string playerName
        {
            get
            {
                if (details.sender_id == PlayerProxy.Instance.playerId)
                {
                    return Utils.AddBrackets(details.s_alliance_tag, details.s_name);
                }
                else
                {
                    return Utils.AddBrackets(details.r_alliance_tag, details.r_name);
                }
            }
        }

        public string formatTransportTime()
        {
            return Utils.FormatTime(details.done_time);
        }

        private TransportJson details;
        protected override void ParseContent(string content)
        {
            details = content.ToObject<TransportJson>();
        }

        /// <summary>
        /// A default object has sender_id 0, so IsSender is true only if PlayerProxy's playerId is
        /// also 0.
        /// </summary>
        protected override void ParseFail()
        {
            details = new TransportJson();
        }

        private class TransportJson
        {
            public int sender_id;
            public string s_name;
            public int s_avatar;
            public long s_alliance_id;
            public string s_alliance_tag;
            public int receiver_id;
            public string r_name;
            public int r_avatar;
            public long r_alliance_id;
            public string r_alliance_tag;
            public int x;
            public int y;
            public int food;
            public int wood;
            public int stone;
            public int ore;
            public int done_time;
        }
    }
}
