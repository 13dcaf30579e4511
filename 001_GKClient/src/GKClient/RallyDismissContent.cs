/*
 * Turns a rally-cancel mail's JSON payload into display text. ParseContent deserializes it into
 * the private details record, and ParseFail installs an empty record instead. The summary, title
 * and desc getters then build localized strings from that record's alliance and player names.
 * Those getters dereference details directly, so one of the two parse methods must have run before
 * any of them is read.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

namespace GKClient
{
    public class RallyDismissContent : MessageContentVO
    {
        /// <summary>
        /// The field names are the JSON keys the deserializer fills. The target names default to
        /// empty strings, but player_name and alliance_name stay null when the payload omits them.
        /// </summary>
        class RallyDismissJson
        {
            public int done_time = 0;
            public int player_id = 0;
            public string player_name;
            public long alliance_id = 0;
            public string alliance_name;
            public int target_player_id = 0;
            public string target_player_name = string.Empty;
            public long target_alliance_id = 0;
            public string target_alliance_name = string.Empty;
            public int march_type = 0;
        }

        RallyDismissJson details;

        public RallyDismissContent() : base()
        {

        }

        public override string msgIco
        {
            get
            {
                return "ico_mail_sys";
            }
        }

        public override string SummaryTitle
        {
            get
            {
                return I18n.T("message.content.rallycancel.title");
            }
        }

        public override string summary
        {
            get
            {
                Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                // AddBrackets takes the alliance name first and the player name second; that
                // combined text is the only parameter the summary key receives.
                paramsDic["player"] = Utils.AddBrackets(details.alliance_name, details.player_name);
                return I18n.T("message.summary.rallycancel", paramsDic);
            }
        }

        public override string title
        {
            get
            {
                // The getter always recomputes the summary. The setter still forwards to the base,
                // so reading title after assigning it does not return the assigned value.
                return summary;
            }
            set
            {
                base.title = value;
            }
        }

        public string desc
        {
            get
            {
                Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                paramsDic["player"] = Utils.AddBrackets(details.alliance_name, details.player_name);
                // The target pair is built in the same alliance-then-player order, so desc names
                // both sides while summary names only the first player.
                paramsDic["target"] = Utils.AddBrackets(details.target_alliance_name, details.target_player_name);
                return I18n.T("message.content.rallycancel.desc", paramsDic);
            }
        }

        public string PlayerIco
        {
            get
            {
                return ResourceManager.Instance.GetMsgNPCIco();
            }
        }

        protected override void ParseContent(string content)
        {
            details = JsonUtil.ToObject<RallyDismissJson>(content);
        }

        protected override void ParseFail()
        {
            // A new record keeps the getters from hitting a null details; its numbers are zero and
            // its target names are empty.
            details = new RallyDismissJson();
        }
    }
}
