/*
 * Turns an alliance message (invite, reject or kick-out) into display text for the mail list and
 * detail view. ParseContent fills the private details record from the message's JSON, and
 * ParseFail puts in an empty record instead, so the getters always have an object to read. Every
 * text getter branches on details.message_type and looks up a different I18n key for each of the
 * three type constants. A type outside those three gives empty strings.
 */
using GKServer;
using System.Collections.Generic;
using SELSAVIO.I18N;
using UnityEngine;

namespace GKClient
{
	public class AllianceContent : MessageContentVO
	{
		/// <summary>
		/// Field names match the JSON keys that JsonUtil.ToObject maps onto this record.
		/// </summary>
		private class AllianceReportJson
		{
			public long alliance_id;
            public string alliance_name;
            public string alliance_tag;
            public int alliance_icon;
            public long invite_id;
            public long inviter_id;
            public string inviter_name;
            public int message_type;
		}

        /// <summary>
        /// These values are compared with details.message_type. They decide the text keys and
        /// whether invite buttons are shown.
        /// </summary>
        public const int INVITE_TYPE = 9;
        public const int REJECT_TYPE = 10;
        public const int KICK_OUT_TYPE = 11;

		private AllianceReportJson details;
		public AllianceContent ()
		{
            
            
		}

		public override string SummaryTitle
		{
			get
			{
                // For a type other than 9, 10 or 11, no case matches and an empty title is
                // returned.
                int report_type = GetReportType();
				string messageDesc = string.Empty;
                switch (report_type)
				{
                    case INVITE_TYPE:
						messageDesc = I18n.T("message.invite.summarytile");
                        break;
                    case KICK_OUT_TYPE:
                        messageDesc = I18n.T("message.quit.summarytitle");
                        break;
                    case REJECT_TYPE:
                        messageDesc = I18n.T("message.reject.summarytitle");
                        break;
                    default:
                        break;
                }
				return messageDesc;
			}
		}
        
        public override string summary
		{
			get
			{
                int report_type = GetReportType();
                string messageDesc = string.Empty;
                switch (report_type)
                {
                    case INVITE_TYPE:
                        messageDesc = I18n.T("message.invite.summary");
                        break;
                    case KICK_OUT_TYPE:
                        messageDesc = I18n.T("message.quit.summary");
                        break;
                    case REJECT_TYPE:
                        messageDesc = I18n.T("message.reject.summary");
                        break;
                    default:
                        break;
                }
                return messageDesc;
			}
		}

		/// <summary>
		/// Reading title gives the same text as summary. A value assigned here is passed to the
		/// base class only, so it does not change what this getter returns.
		/// </summary>
		public override string title
		{
			get
			{
				return summary;
			}
			set
			{
                base.title = value;
			}
		}

        public string PlayerIco
        {
			get
			{
				// Uses the fixed index 0 and not an avatar from the message, so every alliance
				// message shows the same icon.
				return PlayerProxy.Instance.getIcoPath(0);
			}
        }

        public string desc
        {
            get
            {
				Dictionary<string, object> para = new Dictionary<string, object> ();

				// from_name comes from the base message. The alliance text is built from
				// details.alliance_tag and details.alliance_name through Utils.AddBrackets, and
				// both parameters go to whichever of the three keys is chosen.
				para ["player"] = this.from_name;
				para ["alliance"] = Utils.AddBrackets(details.alliance_tag, details.alliance_name);
                int report_type = GetReportType();
                string messageDesc = string.Empty;
                switch (report_type)
                {
                    case INVITE_TYPE:
						messageDesc = I18n.T("message.invite.desc", para);
                        break;
                    case KICK_OUT_TYPE:
						messageDesc = I18n.T("message.quit.desc", para);
                        break;
                    case REJECT_TYPE:
						messageDesc = I18n.T("message.reject.desc", para);
                        break;
                    default:
                        break;
                }
                return messageDesc;
            }
        }

        public bool haveButtons
        {
            get
            {
                // Buttons show only for an invite whose reward_time is still 0. After reward_time
                // is set, or for any other type, this is false.
                return details.message_type == INVITE_TYPE && this.reward_time == 0;
            }
        }

        public long allianceId
        {
            get { return details.alliance_id; }
        }
        public long invite_id
        {
            get { return details.invite_id; }
        }
        public long inviter_id
        {
            get { return details.inviter_id; }
        }
        /// <summary>
        /// 消息类型
        /// </summary>
        private int GetReportType()
        {
            return details.message_type;
        }

        public override string msgIco
        {
            get
            {
                return "ico_mail_alliance";
            }
        }

		protected override void ParseContent(string content)
		{
            // Replaces details completely. Fields missing from the JSON keep their default values
            // (0 or null).
            details = JsonUtil.ToObject<AllianceReportJson>(content);
		}

		protected override void ParseFail()
		{
			// An empty record keeps the getters from dereferencing null. Its message_type is 0, so
			// it matches none of the three types.
			details = new AllianceReportJson();
		}
	}
}
