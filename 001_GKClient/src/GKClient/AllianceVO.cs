/*
 * Keeps a client copy of one alliance, filled from the server's AllianceInfoVO and title list by
 * Seed, with helpers for member caps, notice rights and fixed gold prices. AllianceComment is one
 * message on an alliance board. It works out who may blacklist or act on it and implements
 * ITranslator so the translation UI can track the message's source language, translated text and
 * row heights. AllianceBlock and AllianceInvite carry no data.
 */
using UnityEngine;

namespace GKClient
{
    public class AllianceVO : GKClientVO
    {
        public const int NEED_CREATE_LEVEL = 5;

        public long Id;
        public string Name;

        public string tag;
        public AllianceBadgeVO badge;
        public int founderId;
        public int leaderId;
        public int leaderAvatar;
        public string leaderName;

        public int MemberCount;
        public int MaxMemberCount; // 最大成员数量
        public long Power; // 联盟势力, 联盟总战力
        public string Language;
        public bool recruitment; // 是否开启招募（采用验证制）
        public string desc; // 描述，联盟宣传语
        public string notice; // 公告
        public int icoID;

        public int create_time;
        public int status; // 0 正常 1 禁用

        public int apply_count; // 玩家申请盟会数量
        public int allianceFunds; // 联盟资源数
        public int comment_count;
        public int gift_exp;
        public int gift_level = 1;

        public System.Collections.Generic.List<AllianceTitleVO> titles;

        /// <summary>
        /// Reads the member cap from PropertyProxy for ALLIANCE_MEMBER_COUNT, passing the
        /// configured alliance_members_max as the base value, and casts the result to int.
        /// </summary>
        public static int MAX_MEMBER_COUNT
        {
            get
            {
                return (int)PropertyProxy.Instance.GetProperty(PropertyConstants.ALLIANCE_MEMBER_COUNT,
                    GameConfigGDS.alliance_members_max);
            }
        }

        /// <summary>
        /// Depends only on the current player's position, R4 or R5, and not on which alliance this
        /// object describes.
        /// </summary>
        public bool CanEditNotice
        {
            get
            {
                AlliancePosition pos = (AlliancePosition) PlayerProxy.Instance.alliancePos;
                return (pos == AlliancePosition.R4 || pos == AlliancePosition.R5);
            }
        }

        public int allianceGiftLevel
        {
            get
            {
                return gift_level;
            }
        }

      
        /// <summary>
        /// The name, tag and badge prices are fixed at 500, 200 and 1000 gold and read no
        /// configuration.
        /// </summary>
        public int ChangeNameGold
        {
            get
            {
                return 500;
            }
        }

        public int ChangeTagGold
        {
            get
            {
                return 200;
            }
        }

        public int ChangeBadgeGold
        {
            get
            {
                return 1000;
            }
        }

        /// <summary>
        /// Copies every server field on each call. apply_count and comment_count use -1 to mean
        /// "keep the current value", and titleList defaults to null, which leaves the existing
        /// titles in place.
        /// </summary>
        public void Seed(GKServer.AllianceInfoVO seedVO, System.Collections.Generic.List<GKServer.ApiAllianceTitleVO> titleList = null, int apply_count = -1, int comment_count = -1)
        {
            this.Id = seedVO.id;
            this.Name = seedVO.name;
            this.tag = seedVO.tag;

            // A new badge object is built from the icon value on every seed, so references to the
            // old badge stop tracking this alliance.
            this.badge = new AllianceBadgeVO(seedVO.icon);

            this.founderId = seedVO.founder_id;

            this.leaderId = seedVO.leader_id;

            this.leaderAvatar = seedVO.leader_avatar;
            this.leaderName = seedVO.leader_name;

            this.MemberCount = seedVO.member_count;
            this.MaxMemberCount = seedVO.max_member_count;

            this.Power = seedVO.alliance_power;

            this.Language = seedVO.language;
            // Recruitment is on only when need_check is exactly 1. Any other value turns it off.
            this.recruitment = (seedVO.need_check == 1)? true : false;

            this.desc = seedVO.desc;
            this.notice = seedVO.notice;
            this.create_time = seedVO.create_time;
            this.status = seedVO.status;

            this.allianceFunds = seedVO.alliance_point;

            // Callers that have no fresh count pass -1, so an earlier count survives a reseed.
            if (apply_count != -1)
            {
                this.apply_count = apply_count;
            }

            if (comment_count != -1)
            {
                this.comment_count = comment_count;
            }

            this.gift_exp = seedVO.gift_exp;
            this.gift_level = seedVO.gift_level;

            // Side effect on the player's data: if the current player leads this alliance, their
            // position is forced to R5. A player who is not the leader keeps whatever position
            // they already had.
            if (this.leaderId == PlayerProxy.Instance.playerId)
            {
                PlayerProxy.Instance.playerVO.alliancePos = (int)AlliancePosition.R5;
            }
            SeedTitleList(titleList);
        }

        /// <summary>
        /// A null list leaves titles untouched. Any other list replaces titles with a new list, so
        /// an empty input leaves no titles.
        /// </summary>
        public void SeedTitleList(System.Collections.Generic.List<GKServer.ApiAllianceTitleVO> titleList)
        {
            if (titleList != null)
            {
                titles = new System.Collections.Generic.List<AllianceTitleVO>();
                foreach (GKServer.ApiAllianceTitleVO vo in titleList)
                {
                    titles.Add(new AllianceTitleVO()
                    {
                        tid = vo.tid,
                        pid = vo.pid,
                        name = vo.name,
                        avatar = vo.avatar,
                    });
                }
            }
        }
        /// <summary>
        /// Maps rally durations in minutes to their labels. For example, 480 minutes is shown as "8
        /// hours".
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, string> rallyTimeMaping = new System.Collections.Generic.Dictionary<int, string>()
        {
            { 5, "5 min" },
            { 10, "10 min" },
            { 30, "30 min" },
            { 60, "60 min" },
            { 480, "8 hours" }
        };
    }

    /// <summary>
    /// A message on an alliance's comment board. allianceid is the board's alliance, and
    /// from_allianceid is the sender's alliance, with 0 meaning the sender has none.
    /// </summary>
    public class AllianceComment: SELSAVIO.I18N.ITranslator
    {
        public int playerid;
        public long allianceid;
        public long from_allianceid;
        public string from_alliance_tag;
        public string playername;
        public string badge;
        public string content;
        public int sendtime;
        public bool IsInBlackList;
        public long id;

        public AllianceComment(long allianceid, long from_allianceid, string badge, string content, int playerid, string from_alliance_tag, string playername, int sendtime, bool IsInBlackList, long id)
        {
            this.allianceid = allianceid;
            this.from_allianceid = from_allianceid;
            this.badge = badge;
            this.content = content;
            this.playerid = playerid;
            this.from_alliance_tag = from_alliance_tag;
            this.playername = playername;
            this.sendtime = sendtime;
            this.IsInBlackList = IsInBlackList;
            this.id = id;
            // escape_msg starts as the raw content and is passed by ref, so GetTagFromContent can
            // change the text that source_msg later returns. Its return value becomes from_lang.
            this.escape_msg = content;
            from_lang = Utils.GetTagFromContent("&lang=", ref escape_msg);
        }

        /// <summary>
        /// All five checks must hold. The sender is not already blacklisted, the board is the
        /// current player's alliance, the sender belongs to a different alliance, the sender is not
        /// the current player, and the current player ranks above R3.
        /// </summary>
        public bool GetBlackPermission()
        {
            if (!IsInBlackList && allianceid == PlayerProxy.Instance.allianceID
                && from_allianceid != allianceid && playerid != PlayerProxy.Instance.playerId
                && PlayerProxy.Instance.alliancePos > (int)AlliancePosition.R3)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Any comment on the current player's own alliance board can be operated on, whoever wrote
        /// it.
        /// </summary>
        public bool GetOperationPermission()
        {
            if (allianceid == PlayerProxy.Instance.allianceID)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        public bool isShowBadge()
        {
            return from_allianceid != 0;
        }

        /// <summary>
        /// A sender with no alliance shows the bare name. Otherwise the tag is prefixed in
        /// brackets, so tag "ABC" and name "n" give "(ABC)n".
        /// </summary>
        public string GetName()
        {
            if (from_allianceid == 0)
            {
                return playername;
            }
            else
            {
                return string.Format("({0})", from_alliance_tag) + playername;
            }
        }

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
            // Storing a translation ends the translating state and switches the row to show it.
            set
            {
                _translation_msg = value;
                isTranslating = false;
                isShowTranslation = true;
            }
        }

        private string escape_msg;
        public string source_msg
        {
            get
            {
                return escape_msg;
            }
        }

        public bool hasTranslation
        {
            get
            {
                return !string.IsNullOrEmpty(translation_msg);
            }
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

        /// <summary>
        /// The comment id, as a string, is the cache key for this message's translation.
        /// </summary>
        public string md5Key
        {
            get
            {
                return id.ToString();
            }
        }

        public string from_lang
        {
            get;
            set;
        }

        public bool canTranslation
        {
            get
            {
                // Compares the extracted language tag with the current UI language. A null or
                // empty tag never matches, so such comments always allow translation.
                return from_lang != LanguageManager.GetCurrentLangISOCode();
            }
        }

        public bool canshowTips
        {
            get
            {
                return true;
            }
        }
        #endregion
    }

    // 黑名单列表
    public class AllianceBlock
    {

        public AllianceBlock()
        {

        }
    }

    //邀请入盟玩家列表
    public class AllianceInvite
    {
        public AllianceInvite()
        {

        }
    }
}
