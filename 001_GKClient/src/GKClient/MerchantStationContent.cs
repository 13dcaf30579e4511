/*
 * Holds a merchant-station mail. The JSON content is parsed into coordinates, start and end times
 * and a reward map, and the titles and summary are localized strings with the coordinates filled
 * in. The reward map is turned into ItemVO objects on the first read of items and cached after
 * that.
 */
using System.Collections.Generic;
using SELSAVIO.I18N;

namespace GKClient
{
    public class MerchantStationContent : MessageContentVO
    {
        /// <summary>
        /// rewards maps item ids, held as strings, to counts; it stays null when the payload has no
        /// rewards.
        /// </summary>
        private class MerchantStationJson
        {
            public int x = 0;//"x": 133,
            public int y = 0;//"y": 122,
            public Dictionary<string, object> rewards = null;
            public int start_time = 0;//"start_time": 0,
            public int end_time = 0;//"end_time": 0
        }

        private MerchantStationJson details;

        private List<ItemVO> _items;

        public MerchantStationContent()
        {

        }
        public override string msgIco
        {
            get
            {
                return "ico_mail_gether";
            }
        }

        public override string SummaryTitle
        {
            get { return I18n.T("dialogs.message.station.title"); }
        }

        public override string summary
        {
            // x and y both come from the parsed payload, so content must be set before this is
            // read.
            get { return I18n.T("dialogs.message.station.summarydesc", new System.Collections.Generic.Dictionary<string, object>() { { "x", x }, { "y", y } }); }
        }

        public override string title
        {
            get { return SummaryTitle; }
        }

        public int x
        {
            get { return details.x; }
        }

        public int y
        {
            get { return details.y; }
        }

        public int startTime
        {
            get { return details.start_time; }
        }

        public int endTime
        {
            get { return details.end_time; }
        }

        /// <summary>
        /// Built once and cached in _items, so a later content assignment does not rebuild it. Keys
        /// are converted to int and ids of zero or less are skipped; each value is cast straight to
        /// int.
        /// </summary>
        public List<ItemVO> items
        {
            get
            {
                if (_items == null)
                {
                    _items = new List<ItemVO>();
                    if (details.rewards != null)
                    {
                        foreach (KeyValuePair<string, object> kvp in details.rewards)
                        {
                            int itemId = System.Convert.ToInt32(kvp.Key);
                            if (itemId > 0)
                            {
                                _items.Add(new ItemVO(itemId, (int)kvp.Value));
                            }
                        }
                    }
                }
                return _items;
            }
        }

        protected override void ParseContent(string content)
        {
            details = JsonUtil.ToObject<MerchantStationJson>(content);
        }

        /// <summary>
        /// Gives the getters a payload with zero coordinates and null rewards, which yields an
        /// empty item list.
        /// </summary>
        protected override void ParseFail()
        {
            details = new MerchantStationJson();
        }
    }
}
