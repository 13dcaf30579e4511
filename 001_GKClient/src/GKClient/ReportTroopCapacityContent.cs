/*
 * Presents a troop-capacity report message whose JSON body describes the march target, a reason
 * code and the troop total. Both title and desc first check whether the target is an alliance
 * building, then check detail_reason, to pick a localized key; other targets get the plain
 * troop-capacity text. summary reuses title.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;
using BUILDING_TYPE = MapTypeConstants;

namespace GKClient
{
    public class ReportTroopCapacityContent : MessageContentVO
    {

        public ReportTroopCapacityContent()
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
                return I18n.T("dialogs.message.troopcapacityreport.summarytitle");
            }
        }

        public override string summary
        {
            get { return title; }
        }

        /// <summary>
        /// For an alliance building, the table gets the building's name and the troop total. A
        /// TERRITORY_SLOT reason selects the territorycapacityreport key and any other reason
        /// selects the territoryslotreport key; other targets fill only count.
        /// </summary>
        public string desc
        {
            get
            {
                Dictionary<string, object> table = new Dictionary<string, object>();
                if (details.target_obj_type == (int)BUILDING_TYPE.ALLIANCE_BUILDING)
                {
                    //建筑类型的名字
                    table["typename"] = AllianceBuildingVO.GetBuildingNameByTypeId(details.target_obj_typeid);
                    table["count"] = details.troops_total.FormatWithComma();
                    if (details.detail_reason == (int)PushViewObstructReason.TERRITORY_SLOT)
                        return I18n.T("dialogs.message.territorycapacityreport.content", table);
                    else
                        return I18n.T("dialogs.message.territoryslotreport.content", table);
                }
                else
                {
                    table["count"] =(details.troops_total.FormatWithComma());
                    return I18n.T("dialogs.message.troopcapacityreport.content", table);
                }
            }
        }

        /// <summary>
        /// Uses the same key choice as desc, but passes only the building name in the table.
        /// </summary>
        public override string title
        {
            get
            {
                if (details.target_obj_type == (int)BUILDING_TYPE.ALLIANCE_BUILDING)
                {
                    Dictionary<string, object> table = new Dictionary<string, object>();
                    //建筑类型的名字
                    table["typename"] = AllianceBuildingVO.GetBuildingNameByTypeId(details.target_obj_typeid);
                    if (details.detail_reason == (int)PushViewObstructReason.TERRITORY_SLOT)
                        return I18n.T("dialogs.message.territorycapacityreport.summary", table);
                    else
                        return I18n.T("dialogs.message.territoryslotreport.summary", table);
                }
                else
                {
                    return I18n.T("dialogs.message.troopcapacityreport.summary");
                }                
            }
        }

        private ReportTroopCapacityJson details;

        protected override void ParseContent(string content)
        {
            details = content.ToObject<ReportTroopCapacityJson>();
        }

        /// <summary>
        /// A default object has target_obj_type 0 and troops_total 0, so the text takes the
        /// non-building branch unless the ALLIANCE_BUILDING constant is itself 0.
        /// </summary>
        protected override void ParseFail()
        {
            details = new ReportTroopCapacityJson();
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

        private class ReportTroopCapacityJson
        {
            /// <summary>
            /// Compared with PushViewObstructReason values; only TERRITORY_SLOT is singled out.
            /// </summary>
            public int detail_reason;

            public int target_obj_type;
            public int target_obj_typeid;

            public int troops_total;
            public List<Dictionary<string, int>> troops;
            public int done_time;
        }
    }
}
