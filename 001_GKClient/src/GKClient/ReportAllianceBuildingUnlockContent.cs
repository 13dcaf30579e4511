/*
 * Builds the text for a report that an alliance building was unlocked. Its JSON carries only a
 * building type and a time. ParseContent or ParseFail sets details, and title and desc then turn
 * building_type into a localized building name for their keys. summary returns title, and the icon
 * and header keys are fixed.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

namespace GKClient
{
    public class ReportAllianceBuildingUnlockContent : MessageContentVO
    {
        class ReportBuildingUnlockJson
        {
            public int done_time = 0;
            public int building_type = 0;
        }

        ReportBuildingUnlockJson details;

        public ReportAllianceBuildingUnlockContent() : base()
        {

        }

        public override string msgIco
        {
            get
            {
                return "ico_mail_territory";
            }
        }

        public override string SummaryTitle
        {
            get
            {
                // This key is the same summary-title key the destroy report uses, so both report
                // kinds show the same heading text in the list.
                return SELSAVIO.I18N.I18n.T("dialogs.message.territorydestroyreport.summarytitle");
            }
        }

        public override string summary
        {
            get
            {
                // Same delegation as the destroy report: the summary text is exactly the title
                // text.
                return title;
            }
        }

        public string desc
        {
            get
            {
                Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                // The only parameter is the building name looked up from building_type; desc and
                // title differ only in the key they pass it to.
                paramsDic["typename"] = AllianceBuildingVO.GetBuildingNameByTypeId(details.building_type);

                return I18n.T("dialogs.message.territoryunlockreport.content", paramsDic);
            }
        }

        public override string title
        {
            get
            {
                Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                paramsDic["typename"] = AllianceBuildingVO.GetBuildingNameByTypeId(details.building_type);

                return I18n.T("dialogs.message.territoryunlockreport.summary", paramsDic);
            }
        }

        protected override void ParseContent(string content)
        {
            details = JsonUtil.ToObject<ReportBuildingUnlockJson>(content);
        }

        protected override void ParseFail()
        {
            // The fallback leaves building_type at 0, and that 0 is what the name lookup receives.
            details = new ReportBuildingUnlockJson();
        }


        private string _headbg = string.Empty;
        /// <summary>
        /// The getter always returns "msg_8", whatever was assigned through the setter.
        /// </summary>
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
            get
            {
                return PlayerProxy.Instance.getIcoPath(0);
            }
        }
    }
}
