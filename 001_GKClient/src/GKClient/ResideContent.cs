/*
 * Presents a reside message. The JSON body gives coordinates, a troop total and troop counts keyed
 * by type id as strings, and the getters format these for display.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

namespace GKClient
{
    public class ResideContent : MessageContentVO
    {
        public ResideContent()
            : base()
        {

        }

        public override string msgIco
        {
            get
            {
                return "ico_mail_occpy";
            }
        }
        public override string SummaryTitle
        {
            get
            {
                return I18n.T("dialogs.message.residetitle");
            }
        }

        public override string summary
        {
            get { return getSubTitle(true); }
        }

        public string subTitle
        {
            get { return getSubTitle(false); }
        }

        /// <summary>
        /// Appends the coordinates only for summary. With x 12 and y 34, summary gives the
        /// common.residetitle text plus " X:12 Y:34", while subTitle gives the text alone.
        /// </summary>
        private string getSubTitle(bool haveCoord)
        {
            string coord = haveCoord ? string.Format(" X:{0} Y:{1}", x, y) : string.Empty;
            return I18n.T("common.residetitle") + coord;
        }

        public int x
        {
            get { return details.x; }
        }

        public int y
        {
            get { return details.y; }
        }

        public string troopcount
        {
            get { return details.troops_total.ToString(); }
        }

        private ResideJson details;
        private List<TroopVO> _troops;
        /// <summary>
        /// Built once on first read and then cached. Each string key is converted to an int type
        /// id, the TroopVO for that id is fetched from TroopProxy, and its count is set from the
        /// message before the TroopVO is added.
        /// </summary>
        public List<TroopVO> troops
        {
            get 
            {
                if (_troops == null)
                {
                    _troops = new List<TroopVO>();
                    foreach (var pair in details.troops)
                    {
                        int type_id = Convert.ToInt32(pair.Key);
                        int count = pair.Value;
                        TroopVO troop = TroopProxy.Instance.GetTroopVOById(type_id);
                        troop.count = count;
                        _troops.Add(troop);
                    }
                }
                return _troops; 
            }
        }

        protected override void ParseContent(string content)
        {
            details = content.ToObject<ResideJson>();
        }

        /// <summary>
        /// Leaves x, y and troops_total at 0 and troops null.
        /// </summary>
        protected override void ParseFail()
        {
            details = new ResideJson();
        }


        private class ResideJson
        {
            public int x;
            public int y; 
            public int troops_total;
            public Dictionary<string, int> troops;
            public int done_time;
        }
    }
}
