/*
 * Builds one displayable chat line from a server message. The constructor cleans and rewrites the
 * raw msg into escape_msg, and getTitle builds the sender header from msg, vip_level and
 * alliance_name. A player_id of -1 marks a system message, whose comma-separated msg getDynamic
 * turns into localized alliance news. The translation region holds the state a translator fills in
 * through ITranslator, and canTranslation decides whether a message may be translated at all.
 */
using GKClient;
using SELSAVIO.I18N;
using AllianceTitle = GKClient.ALLIANCE_TITLE;

namespace  GKView
{
	public class ChatVO :GKClientVO,ITranslator
	{
		public int player_id;
		public string player_name;
		public string msg;
		public int avatar;
		public string alliance_name;
		public int vip_level;
		public int time;
		public int chatType;
		/// <summary>
		/// Text shown for the message after marker removal, word filtering and any localization;
		/// msg keeps the raw server text.
		/// </summary>
		private string escape_msg;
		public string chatTitle;
		public string dynamicMsg;
		public bool isCustom = false;
        public bool isBroadcast = false;
        public int from_server;

		/// <summary>
		/// 空聊天消息
		/// </summary>
		public ChatVO ()
		{
			this.escape_msg = this.msg = string.Empty;
			this.alliance_name = string.Empty;
            this.player_name = string.Empty;
			// player_id is 0 here, so the message is not a system one, and both title and dynamic
			// text come out empty.
			chatTitle = getTitle ();
			dynamicMsg = getDynamic ();
		}

        public ChatVO(int _playerid,string _playerName,string _msg,int _avatar,int _vipLevel,int _time,int _Type,string _allianceName = "")
		{
            player_id = _playerid;
            player_name = _playerName;
            msg = _msg;
            avatar = _avatar;
            vip_level = _vipLevel;
            time = _time;
            chatType = _Type;
            alliance_name = _allianceName;
            // The vip marker is stripped before filtering; getTitle still finds it because it
            // checks the raw msg.
            escape_msg = WordFilterSystem.Ins.replaceSensitive(msg.Replace("{#&vip&#}", string.Empty));
			// Utils.GetTagFromContent reads the language tag and takes escape_msg by ref; the
			// result feeds canTranslation.
			from_lang = Utils.GetTagFromContent ("&lang=", ref escape_msg);
			if (chatType == (int)CHAT_TYPE.ALLIANCE && escape_msg.Contains ("{#&i18&#}")) {
				isCustom = true;
				escape_msg = escape_msg.Replace ("{#&i18&#}", string.Empty);
				// Custom alliance messages have the form key@arg1@arg2..., with part 0 as the I18n
				// key.
				string[] parts = escape_msg.Split ('@');
				string key = parts [0];
				int typeId;
				// Keys not listed here leave escape_msg as the marker-free text. So do cases whose
				// arguments are missing or whose type id does not parse.
				switch (key) {
				//{#&i18&#}system.chat.request.alliance.item@类型
				case "system.chat.request.alliance.item":
					if (parts.Length > 1 && int.TryParse (parts [1], out typeId)) {
						escape_msg = SELSAVIO.I18N.I18n.T (key, new System.Collections.Generic.Dictionary<string, object> () {
							{ "itemname", ItemProxy.Instance.getItemName (typeId) }
						});
					}
					break;
				//{#&i18&#}system.chat.place.alliance.rss@类型@x@y
				case "system.chat.place.alliance.rss":
					// Needs the type, x and y, so at least four parts; x and y are passed through
					// as strings.
					if (parts.Length > 3 && int.TryParse (parts [1], out typeId)) {
						escape_msg = SELSAVIO.I18N.I18n.T (key, new System.Collections.Generic.Dictionary<string, object> () {
							{ "typename", AllianceTerritoryProxy.Instance.GetResourceSiteName (typeId) },
							{ "x", parts [2] },
							{ "y", parts [3] }
						});
					}
					break;
				//{#&i18&#}system.chat.alliance.buildingdefense@建筑类型
				case "system.chat.alliance.buildingdefense":
					if (parts.Length > 1 && int.TryParse (parts [1], out typeId)) {
						escape_msg = SELSAVIO.I18N.I18n.T (key, new System.Collections.Generic.Dictionary<string, object> () {
							{ "typename", ParseAllianceBuilding (typeId) }
						});
					}
					break;
				}
			}       
			if (chatType == (int)CHAT_TYPE.KINGDOM && escape_msg.Contains ("{#&bc&#}")) {
				isBroadcast = true;
				escape_msg = escape_msg.Replace ("{#&bc&#}", string.Empty);            
			}
			if (chatType == (int)CHAT_TYPE.CROSS) {
			    // If the server tag does not parse, TryParse leaves from_server at 0.
			    int.TryParse(Utils.GetTagFromContent("&svr=", ref escape_msg), out from_server);
			}
            // System messages discard the filtered text and use the localized text that getDynamic
            // builds from the raw msg.
            if (isSystem)
                escape_msg = getDynamic();

            // Runs last so that isSystem and the fields set above are final.
            chatTitle = getTitle();
        }

		public bool isSelf {
			get { 
				return player_id == PlayerProxy.Instance.playerId;
			}
		}

		public string playerIco {
			get {
				// System messages use the default icon path, others the path for their avatar id.
				if (isSystem)
					return PlayerProxy.Instance.getIcoPath ();
				return PlayerProxy.Instance.getIcoPath (avatar);
			}
		}

		public string chatMSG {
			get {
				// The translation is shown only while display is switched on and the translation
				// is not empty; otherwise the escaped text is shown.
				if (isShowTranslation && hasTranslation) {
					return translation_msg;
				}
				return escape_msg;
			}
		}

		string getTitle ()
		{
			string title = string.Empty;
			if (!isSystem) {
				// Example: vip_level 3, alliance "ABC", player "Bob" and a vip marker in msg give
				// "[FFF843]VIP3[-] (ABC)Bob"; the Arabic version adds a space after the alliance
				// name.
				string vip_color = string.Format ("[FFF843]VIP{0}[-] ", this.vip_level);
				string allianceName = string.Format ("({0})", this.alliance_name);
				if (msg.Contains ("{#&vip&#}")) {
					title += vip_color;
				}

				if (!string.IsNullOrEmpty (this.alliance_name)) {
					if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
						title = title + allianceName + " ";
					} else {
						title += allianceName;
					}
				}	

				title += player_name;
			} else {
				title = SELSAVIO.I18N.I18n.T ("common.system");
			}
			return title;
		}

		string getDynamic ()
		{
			string t = string.Empty;
			if (isSystem) {
				// Field 0 is the STRING_MSG_TYPE code, and later fields are names, titles or
				// coordinates read by position, so each type needs as many fields as it indexes.
				string[] msgs = msg.Split (',');
				int type = int.Parse (msgs [0]);
				switch ((STRING_MSG_TYPE)type) {
				case STRING_MSG_TYPE.JOIN:
					t = string.Format (SELSAVIO.I18N.I18n.T ("alliance.dynamic1"), msgs [1]);
					break;
				case STRING_MSG_TYPE.LEAVE:
					t = string.Format (SELSAVIO.I18N.I18n.T ("alliance.dynamic2"), msgs [1]);
					break;
				case STRING_MSG_TYPE.KICK_OUT:
					t = string.Format (SELSAVIO.I18N.I18n.T ("alliance.dynamic3"), msgs [1]);
					break;
				case STRING_MSG_TYPE.DEMOTE:
					t = string.Format (SELSAVIO.I18N.I18n.T ("alliance.dynamic4"), msgs [1], msgs [2], msgs [3]);
					break;
				case STRING_MSG_TYPE.IMPEACH:
					t = SELSAVIO.I18N.I18n.T ("alliance.dynamic5", new System.Collections.Generic.Dictionary<string, object> () {
						{ "name", msgs [1] },
						{ "targetname", msgs [2] },
						{ "level", msgs [3] }
					});
					break;
				case STRING_MSG_TYPE.APPOINT:
					t = SELSAVIO.I18N.I18n.T ("system.chat.appoint", new System.Collections.Generic.Dictionary<string, object> () { 
						{ "playername", msgs [1] },
						{ "allianceofficer", ParseAllianceOfficer (msgs [2]) }
					});
					break;
				case STRING_MSG_TYPE.CANCEL:
					t = SELSAVIO.I18N.I18n.T ("system.chat.depose", new System.Collections.Generic.Dictionary<string, object> () { 
						{ "playername", msgs [1] },
						{ "allianceofficer", ParseAllianceOfficer (msgs [2]) }
					});
					break;
				case STRING_MSG_TYPE.ALLIANCE_BUILDING:
					t = SELSAVIO.I18N.I18n.T ("system.chat.alliance.buildingdefense", new System.Collections.Generic.Dictionary<string, object> () { 
						{ "player", msgs [1] },
						{ "typename", ParseAllianceBuilding (msgs [2]) }
					});
					break;
				case STRING_MSG_TYPE.ALLIANCE_BUILDING_MOVE:
					t = SELSAVIO.I18N.I18n.T ("system.chat.alliance.buildingmove", new System.Collections.Generic.Dictionary<string, object> () { 
						{ "player", msgs [1] },
						{ "typename", ParseAllianceBuilding (msgs [2]) },
						{ "x", msgs [3] },
						{ "y", msgs [4] }
					});
					break;
				case STRING_MSG_TYPE.ALLIANCE_BUILDING_PLACE:
					t = SELSAVIO.I18N.I18n.T ("system.chat.alliance.buildingplace", new System.Collections.Generic.Dictionary<string, object> () { 
						{ "player", msgs [1] },
						{ "typename", ParseAllianceBuilding (msgs [2]) },
						{ "x", msgs [3] },
						{ "y", msgs [4] }
					});
					break;
				case STRING_MSG_TYPE.ALLIANCE_BUILDING_REMOVE:
					t = SELSAVIO.I18N.I18n.T ("system.chat.alliance.buildingremove", new System.Collections.Generic.Dictionary<string, object> () { 
						{ "player", msgs [1] },
						{ "typename", ParseAllianceBuilding (msgs [2]) },
						{ "x", msgs [3] },
						{ "y", msgs [4] }
					});
					break;
				// Unknown type codes give an empty string.
				default:
					t = string.Empty;
					break;
				}
			}
			return t;
		}

		public string ParseAllianceOfficer (object title)
		{
			int value = System.Convert.ToInt32 (title);
			// The ALLIANCE_TITLE enum name is lowercased into the key, e.g. a title named X reads
			// "common.alliance.x".
			return SELSAVIO.I18N.I18n.T ("common.alliance." + ((AllianceTitle)value).ToString ().ToLower ());
		}

		public string ParseAllianceBuilding (object title)
		{
			int value = System.Convert.ToInt32 (title);
			return AllianceBuildingVO.GetBuildingNameByTypeId (value);
		}

		/// <summary>
		/// 是否系统频道的消息
		/// </summary>
		/// <value><c>true</c> if is system; otherwise, <c>false</c>.</value>
		public bool isSystem {
			get {
				return player_id == -1 ? true : false;
			}
		}

		/// <summary>
		/// 是否URL消息
		/// </summary>
		/// <value><c>true</c> if is URL; otherwise, <c>false</c>.</value>
		public bool isUrl {
			get {
				// Only alliance chat can hold a link. It counts as one when the extracted URL
				// splits on '*' into at least two parts.
				if (chatType == (int)CHAT_TYPE.ALLIANCE) {
					string url = Utils.GetUrlFromText (escape_msg);
					if (!string.IsNullOrEmpty (url)) {
						string[] parts = url.Split ('*');
						if (parts != null && parts.Length > 1) {
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// 是否跨服信息
		/// </summary>
		public bool isCross {
			get {
				// A cross-server message counts as foreign only when its from_server differs from
				// GKGameVO.write_kid.
				if (chatType == (int)CHAT_TYPE.CROSS && from_server != GKGameVO.write_kid)
				{
					return true;
				}
				return false;
			}
		}

		#region 翻译

		private string _translation_msg;

		public bool isShowTranslation {
			get;
			set;
		}

		public bool isTranslating {
			get;
			set;
		}

		public string translation_msg {
			get {
				return _translation_msg;
			}
			// Storing a translation also ends the translating state and switches the display to
			// it.
			set {
				_translation_msg = value;
				isTranslating = false;
				isShowTranslation = true;
			}
		}

		/// <summary>
		/// The translator is handed the escaped text, not the raw msg.
		/// </summary>
		public string source_msg {
			get {
				return escape_msg;
			}
		}

		public bool hasTranslation {
			get {
				return !string.IsNullOrEmpty (translation_msg);
			}
		}

		public float itemheight {
			get;
			set;
		}

		public float itemtranslationheight {
			get;
			set;
		}

		public string md5Key {
			get {
				// The key hashes player id and time concatenated as strings, e.g. player 12 at
				// time 345 hashes "12345".
				return Utils.Md5Sum (player_id.ToString () + time.ToString ());
			}
		}

		/// <summary>
		/// Returns to the untranslated view but keeps the stored translation, so hasTranslation
		/// stays true.
		/// </summary>
		public void ResetData ()
		{
			isShowTranslation = false;
			isTranslating = false;
		}

		public string from_lang {
			get;
			set;
		}

		public bool canTranslation {
			get {
				// Never offered for own, system, link or custom localized messages, nor when the
				// tagged language matches the current one.
				return !isSelf && !isSystem && !isUrl && from_lang != LanguageManager.GetCurrentLangISOCode () && !isCustom;
			}
		}

		/// <summary>
		/// 聊天是个人头像显示菜单
		/// </summary>
		public bool canshowTips {
			get {
				// Uses the same sender and link checks as canTranslation, without the language and
				// custom checks.
				return !isSelf && !isSystem && !isUrl;
			}
		}


		#endregion
	}
}
