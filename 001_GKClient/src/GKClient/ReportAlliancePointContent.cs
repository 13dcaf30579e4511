/*
 * Builds the text for a report about an alliance officer being appointed to or removed from a
 * title. The payload holds an operation type and a title type. title chooses between two summary
 * keys by op_type. desc also branches on op_type: it names the title inside an appoint key, or
 * passes the title's localized name into the depose text.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using AllianceTitle = GKClient.ALLIANCE_TITLE;

namespace GKClient
{
    public class ReportAlliancePointContent : MessageContentVO
    {
        class ReportAppointJson
        {
            public int op_type;   //  1：任职  2：罢免
            public int title_type;
        }

        ReportAppointJson details;

        public ReportAlliancePointContent() : base()
        {

        }

        public override string msgIco
        {
            get
            {
                return "ico_mail_alliance";
            }
        }

        public override string SummaryTitle
        {
            get
            {
                return I18n.T("dialogs.message.allianceofficer.summarytitle");
            }
        }

        public override string summary
        {
            get
            {
                return title;
            }
        }

        public string desc
        {
            get
            {
                int titleType = details.title_type;
                // Only op_type 1 takes the appoint branch. Every other value, including the 0 left
                // by ParseFail, produces the depose text.
                if (details.op_type == 1)
                {
                    // The key suffix is the enum member's name in lower case. If the number has no
                    // named member, ToString yields its digits, so a value of 7 would give the key
                    // dialogs.message.appointreport.7.
                    return I18n.T("dialogs.message.appointreport." + ((AllianceTitle)titleType).ToString().ToLower());
                }
                else
                {
                    Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                    // In the depose branch the same lower-cased enum name selects the officer name
                    // under common.alliance. That name becomes the allianceofficer parameter
                    // rather than part of the outer key.
                    paramsDic["allianceofficer"] = I18n.T("common.alliance." + ((AllianceTitle)titleType).ToString().ToLower());
                    return I18n.T("dialogs.message.deposereport.content", paramsDic);
                }
            }
        }

        public override string title
        {
            get
            {
                // This uses the same op_type test as desc, so the title and the description always
                // agree on appoint versus depose.
                if (details.op_type == 1)
                {
                    return I18n.T("dialogs.message.appointreport.summary");
                }
                else
                {
                    return I18n.T("dialogs.message.deposereport.summary");
                }
            }
        }

        protected override void ParseContent(string content)
        {
            details = JsonUtil.ToObject<ReportAppointJson>(content);
        }

        protected override void ParseFail()
        {
            // An empty record has op_type and title_type both at 0, which sends desc and title
            // down the depose branch.
            details = new ReportAppointJson();
        }

        public string PlayerIco
        {
            get
            {
                return PlayerProxy.Instance.getIcoPath(0);
            }
        }
    }
}
