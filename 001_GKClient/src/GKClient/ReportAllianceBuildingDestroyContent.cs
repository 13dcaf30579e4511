/*
 * Builds the text for a report that an alliance building was destroyed. ParseContent fills details
 * from JSON, or ParseFail puts in an empty record. Both title and desc resolve the building's
 * display name from its type id and pair it with the bracketed alliance tag and name. summary
 * simply returns title, so the list entry and the heading share one string that also carries the
 * map coordinates.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

namespace GKClient
{
    public class ReportAllianceBuildingDestroyContent : MessageContentVO
    {
        class ReportBuildingDestroyJson
        {
            /// <summary>
            /// The building type id is passed to AllianceBuildingVO to look up the localized
            /// building name; x and y are used only in the title.
            /// </summary>
            public int building_typeid;
            public string alliance_tag;
            public string alliance_name;
            public int x;
            public int y;

            public int done_time = 0;
        }

        ReportBuildingDestroyJson details;

        public ReportAllianceBuildingDestroyContent() : base()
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
                return SELSAVIO.I18N.I18n.T("dialogs.message.territorydestroyreport.summarytitle");
            }
        }

        public override string summary
        {
            get
            {
                // Delegating to title means a change to the title's parameters also changes the
                // summary.
                return title;
            }
        }

        public string desc
        {
            get
            {
                Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                paramsDic["typename"] = AllianceBuildingVO.GetBuildingNameByTypeId(details.building_typeid);
                paramsDic["player"] = PlayerName;

                return I18n.T("dialogs.message.territorydestroyreport.content", paramsDic);
            }
        }

        public override string title
        {
            get
            {
                Dictionary<string, object> paramsDic = new Dictionary<string, object>();
                paramsDic["typename"] = AllianceBuildingVO.GetBuildingNameByTypeId(details.building_typeid);
                paramsDic["player"] = PlayerName;
                // The coordinates are added as raw integers; with an empty record from ParseFail
                // they both read 0.
                paramsDic["x"] = details.x;
                paramsDic["y"] = details.y;

                return I18n.T("dialogs.message.territorydestroyreport.summary", paramsDic);
            }
        }

        /// <summary>
        /// Despite its name, this value is built from the alliance tag and alliance name, not from
        /// a player field. Both title and desc use it for the player parameter.
        /// </summary>
        private string PlayerName
        {
            get
            {
                return Utils.AddBrackets(details.alliance_tag, details.alliance_name);
            }
        }

        protected override void ParseContent(string content)
        {
            details = JsonUtil.ToObject<ReportBuildingDestroyJson>(content);
        }

        protected override void ParseFail()
        {
            // The replacement record leaves building_typeid at 0, so the name lookup then runs
            // with type id 0.
            details = new ReportBuildingDestroyJson();
        }

        private string _headbg = string.Empty;
        /// <summary>
        /// The getter always returns "msg_8". The setter writes _headbg, which no getter here
        /// reads, so assigning headbg does not change what it returns.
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
