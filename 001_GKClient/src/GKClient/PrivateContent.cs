/*
 * Presents a player-to-player message or an alliance broadcast and lets it be translated.
 * Comparing from_id with PlayerProxy's id tells whether the local player sent it, which decides
 * whose name, id and icon are shown, and the alliance category switches to broadcast titles and
 * the player's own avatar. ParseContent cleans the text in a fixed order: the vip marker, the
 * sensitive-word filter, the language tag, then the tag marker. category must be set before
 * content for the marker handling.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
namespace GKClient
{
    public class PrivateContent : MessageContentVO, ITranslator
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
                return _content;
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
            get;
            set;
        }

        public string from_lang
        {
            get;
            set;
        }

        public bool canTranslation
        {
            // Offered only for messages from others whose detected language differs from the
            // current one.
            get { return !isSelf && from_lang != LanguageManager.GetCurrentLangISOCode(); }
        }

        public bool canshowTips
        {
            get { return !isSelf; }
        }
        #endregion
        public PrivateContent()
        {
        }

        public override string msgIco
        {
            get 
            {
                // Alliance messages show the local player's avatar. Otherwise the other party's
                // icon is shown, converted from its stored string to an int.
                if (MessageCategoryConstants.ALLIANCE == this.category)
                {
                    return PlayerProxy.Instance.getIcoPath(PlayerProxy.Instance.playerVO.avatar);
                }
                else 
                {
                    if (from_id == PlayerProxy.Instance.playerId)
                    {
                        return PlayerProxy.Instance.getIcoPath(System.Convert.ToInt32(to_icon));
                    }
                    else 
                    {
                        return PlayerProxy.Instance.getIcoPath(System.Convert.ToInt32(from_icon));
                    }
                }
            }
        }

        public override string title
        {
            get
            {
                if (this.category == MessageCategoryConstants.ALLIANCE)
                {
                    return I18n.T("common.alliancetoall");
                }
                else
                {
                    return SummaryTitle;
                }
            }
            set
            {
                base.title = value;
            }
        }

        public override string SummaryTitle
        {
            get
            {
                if (MessageCategoryConstants.ALLIANCE == this.category)
                {
                    return I18n.T("common.broadcastmessage");
                }
                else
                {
                    // Shows the other party: the recipient when the local player sent the message,
                    // else the sender.
                    return PlayerProxy.Instance.playerId == from_id ? to_name : from_name;
                }
            }
        }

        public override string summary
        {
            get { return _content; }
        }
       
        private string _content;

        public string ContentDetails
        {
            get
            {
                // Shows the translation only when one exists and the view is toggled to it;
                // otherwise the cleaned text.
                if (isShowTranslation && hasTranslation)
                {
                    return translation_msg;
                }
                else
                {
                    return _content;
                }
            }
        }

        public string playerName
        {
            get
            {
                return from_id == PlayerProxy.Instance.playerId ? to_name : from_name;
            }
        }

        public int playerid
        {
            get
            {
                return from_id == PlayerProxy.Instance.playerId ? to_id : from_id;
            }
        }

        public bool isSelf
        {
            get
            {
                return from_id == PlayerProxy.Instance.playerId;
            }
        }

        public string chatBg
        {
            get;
            set;
        }

        public string playerIco
        {
            get
            {
                // Always the sender's icon, whoever the local player is.
                return PlayerProxy.Instance.getIcoPath(System.Convert.ToInt32(from_icon));
            }
        }

        protected override void ParseContent(string content)
        {
            // The vip marker is removed for alliance messages and replaced by localized broadcast
            // text for others.
            if (content.Contains("{#&vip&#}"))
            {
                if (category == MessageCategoryConstants.ALLIANCE)
                {
                    _content = content.Replace("{#&vip&#}", string.Empty);
                }
                else
                {
                    _content = content.Replace("{#&vip&#}", I18n.T("common.toallmsg"));
                }
            }
            else
            {
                _content = content;
            }
            // Filtering runs before the language tag is read, so the tag text passes through the
            // filter too.
            _content = WordFilterSystem.Ins.replaceSensitive(_content, 0);

            // _content is passed by reference so the helper can rewrite it while returning the tag
            // value.
            this.from_lang = Utils.GetTagFromContent("&lang=",ref _content);  
            // Only the first non-empty segment around the tag marker is kept. Because empty
            // entries are dropped, text that begins with the marker keeps what follows it.
            if (_content.Contains("{#&tag&#}"))
            {
                string[] contents = _content.Split(new string[]{"{#&tag&#}"}, StringSplitOptions.RemoveEmptyEntries);
                if (contents.Length > 0)
                {
                    _content = contents[0];
                }
            }
        }

    }
}
