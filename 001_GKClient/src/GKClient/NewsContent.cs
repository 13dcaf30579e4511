/*
 * Presents a system mail whose title and body may be localization keys followed by parameters.
 * ParseContent splits the raw title, read from the base, and the content on '#'; the first segment
 * is kept as a key and the rest as key:value pairs. The title and Message getters translate the
 * key when I18n knows it, replacing some parameter values with looked-up names, and return the raw
 * text otherwise. The class also implements ITranslator over Message and turns the base reward map
 * into RewardVO rows. title has to be assigned before content, since parsing reads it.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
namespace GKClient
{
    public class NewsContent : MessageContentVO, ITranslator
    {
        #region ITranslator
        public bool isShowTranslation
        {
            get;
            set;
        }

        public bool isTranslating
        {
            get;
            set;
        }

        private string _translation_msg;
        /// <summary>
        /// Setting a translation ends the translating state and switches the view to show it.
        /// </summary>
        public string translation_msg
        {
            get
            {
                return _translation_msg;
            }
            set
            {
                _translation_msg = value;
                isTranslating = false;
                isShowTranslation = true;
            }
        }

        public string source_msg
        {
            get
            {
                return Message;
            }
        }

        public bool hasTranslation
        {
            get { return !string.IsNullOrEmpty(translation_msg); }
        }

        public float itemheight
        {
            get;
            set;
        }

        public float itemtranslationheight
        {
            get ;
            set;
        }

        public string from_lang
        {
            get;
            set;
        }

        public bool canTranslation
        {
            // Always offered for system mail, whereas PrivateContent compares languages.
            get { return true; }
        }

        public bool canshowTips
        {
            get { return false; }
        }
        #endregion

        public bool HasTitleLink = false;
        public NewsContent()
        {
        }

        public override string msgIco
        {
            get { return "ico_mail_sys"; }
        }

        public override string SummaryTitle
        {
            get { return I18n.T("common.system"); }
        }

        public override string summary
        {
            get { return title; }
        }
        private string _originContent;
        private string _title;
        /// <summary>
        /// The setter stores the raw string in the base; the getter works from the key parsed out
        /// of it.
        /// </summary>
        public override string title
        {
            set
            {
                base.title = value;
            }
            get
            {
                // Used only when ParseContent found a first segment that I18n contains after
                // trimming. event_type and event_name ids become localized event titles and names,
                // building_typeid becomes a building name, and every other pair is passed through
                // as text.
                if (!string.IsNullOrEmpty(_title) && I18n.Contain(_title.Trim()))
                {
                    Dictionary<string, object> paramDic = new Dictionary<string, object>();
                    foreach (var item in titlepairs)
                    {
                        switch (item.Key)
                        {
                            case "event_type":
                                int type = System.Convert.ToInt32(item.Value);
                                paramDic[item.Key] = I18n.T("event." + type + ".title");
                                break;
                            case "event_name":
                                int eventid = System.Convert.ToInt32(item.Value);
                                paramDic[item.Key] = I18n.T("event." + eventid + ".name");
                                break;
                            case "building_typeid":
                                int typeid = System.Convert.ToInt32(item.Value);
                                paramDic[item.Key] = AllianceBuildingVO.GetBuildingNameByTypeId(typeid);
                                break;
                            default:
                                paramDic[item.Key] = item.Value;
                                break;
                        }
                    }
                    return I18n.T(_title.Trim(), paramDic);
                }
                else
                {
                    // Returns the raw title, including any '#' parameters, when the key is
                    // unknown.
                    return base.title;
                }
            }
        }

        public string ico
        {
            get { return ResourceManager.Instance.GetMsgNPCIco(); }
        }

        public bool HasReward
        {
            get { return reward_list.Count > 0; }
        }

        public bool HasCollect
        {
            get { return reward_time > 0; }
        }

        public bool HasExpiredTime
        {
            // A life_time of zero or less means the mail does not expire.
            get { return life_time > 0; }
        }

        public int LeftTime
        {
            // Time left against the server clock: life_time 5000 and server time 4700 give 300.
            get { return life_time - Settings.ServerTime; }
        }

        private string _message;

        public string Message
        {
            get {
                // The parameters differ from the title's: title_id and chest_id are renamed to
                // title_name and pack_name and resolved to names, and ranking is kept as a string.
                // When the key is unknown, the whole original content string is returned.
                if (!string.IsNullOrEmpty(_message) && I18n.Contain(_message.Trim()))
                {
                    Dictionary<string, object> paramDic = new Dictionary<string, object>();
                    foreach (var item in contentpairs)
                    {
                        switch (item.Key)
                        {
                            case "event_name":
                                int eventid = System.Convert.ToInt32(item.Value);
                                paramDic[item.Key] = I18n.T("event." + eventid + ".name");
                                break;
                            case "title_id":
                                paramDic["title_name"] = new ThroneTitleVO() { titleType = (ThroneTitleType)System.Convert.ToInt32(item.Value) }.titleName;
                                break;
                            case "chest_id":
                                paramDic["pack_name"] = ItemProxy.Instance.getGdsItemVO(System.Convert.ToInt32(item.Value)).name;
                                break;
                            case "ranking":
                                paramDic["ranking"] = System.Convert.ToString(item.Value);
                                break;
                            default:
                                paramDic[item.Key] = item.Value;
                                break;
                        }
                    }
                    return I18n.T(_message.Trim(), paramDic);
                }
                else
                    return _originContent; 
            }
        }

        private Dictionary<string, string> titlepairs;
        private Dictionary<string, string> contentpairs;

        protected override void ParseContent(string content)
        {
            // Keeps the untouched content as the fallback. base.title is split first, so a null
            // title makes Split throw; parseFail is then set and the content pairs stay unparsed.
            _originContent = content;
            titlepairs = ParseI18nPairs(base.title, ref _title);
            contentpairs = ParseI18nPairs(content, ref _message);
        }


        /// <summary>
        /// The first non-empty '#' segment becomes the key through message. Each later segment is
        /// split on ':' and read as key/value pairs only if it has an even number of parts. For
        /// "mail.key#event_name:5#a:1:b:2" the key is mail.key and the pairs are event_name=5, a=1
        /// and b=2, while a segment like "x:1:y" is dropped. Empty parts are removed, and a later
        /// duplicate key overwrites an earlier one.
        /// </summary>
        private Dictionary<string, string> ParseI18nPairs(string contents, ref string message)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            string[] tempmsg = contents.Split(new char[]{'#'}, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tempmsg.Length; i++)
            {
                string szteml = tempmsg[i];
                if (i == 0)
                {
                    message = szteml;
                }
                else
                {
                    string[] szdata = szteml.Split(new char[]{':'}, System.StringSplitOptions.RemoveEmptyEntries);
                    if (szdata.Length % 2 == 0)
                    {
                        for (int j = 0; j < szdata.Length; j += 2)
                        {
                            dic[szdata[j]] = szdata[j + 1];
                        }
                    }
                }
            }
            return dic;
        }

        public List<RewardVO> rewards
        {
            // Built fresh on each read from reward_list; ids that ItemProxy does not return an
            // item for are logged and skipped.
            get
            {
                List<RewardVO> list = new List<RewardVO>();
                foreach (KeyValuePair<string, int> kv in reward_list)
                {
                    int itemId = System.Convert.ToInt32(kv.Key);
                    ItemVO vo = ItemProxy.Instance.getGdsItemVO(itemId);
                    if (vo == null)
                    {
                        UnityEngine.Debug.Log("item: "+itemId+ "don't find!");
                        continue;
                    }
                    int itemCount = kv.Value;
                    RewardVO reward = new RewardVO();
                    reward.item_ico = vo.getIcoPath();
                    reward.itemCount = itemCount;
                    reward.itemName = vo.name;
                    reward.itemDesc = vo.desc;
                    reward.item = vo;
                    list.Add(reward);
                }
                return list;
            }
        }
    }

    /// <summary>
    /// One displayable reward row; the reward builders overwrite these defaults.
    /// </summary>
    public class RewardVO
    {
        public ItemVO item;
        public bool isFirst = false;
        public string item_ico = "ico";
        public int itemCount = -1;
        public string itemName = "food";
        public string itemDesc = "food";
    }
}
