/*
 * Presents a healing report message. The JSON body is deserialized into a private object that
 * holds the healed and died counts, and the getters turn those counts into localized title and
 * description text. The icon and header background are fixed, and summary reuses title.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

namespace GKClient
{
    public class ReportHealingContent : MessageContentVO
    {
      
        public ReportHealingContent()
            : base()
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
                return I18n.T("dialogs.message.healingreport.summarytitle");
            }
        }

        public override string summary
        {
            get { return title; }
        }

        /// <summary>
        /// Builds a fresh table on each read and fills the cured and died placeholders of the
        /// content template from the parsed counts.
        /// </summary>
        public string desc
        {
            get
            {
                Dictionary<string, object> table = new Dictionary<string, object>();
                table["cured"] = details.healed.FormatWithComma();
                table["died"] = details.died.FormatWithComma();
                return I18n.T("dialogs.message.healingreport.content", table);
            }
        }

        public override string title
        {
            get
            {
                return I18n.T("dialogs.message.healingreport.summary");
            }
        }



        private ReportHealingJson details;

        protected override void ParseContent(string content)
        {
            details = content.ToObject<ReportHealingJson>();
        }

        /// <summary>
        /// Gives details a default object, so desc reads 0 cured and 0 died instead of failing on
        /// null.
        /// </summary>
        protected override void ParseFail()
        {
            details = new ReportHealingJson();
        }

        private string _headbg = string.Empty;
        public override string headbg
        {
            get
            {
                return "msg_8";
            }
            set
            {
                _headbg = value;
            }
        }

        public string PlayerIco
        {
            get { return PlayerProxy.Instance.getIcoPath(0); }
        }

        private class ReportHealingJson
        {
            public int healed;
            public int died;
        }
    }
}
