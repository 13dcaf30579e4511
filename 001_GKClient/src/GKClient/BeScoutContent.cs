/*
 * Builds the text for a message that reports someone scouting the player. The scout, the target
 * kind and whether the scout succeeded are read from a JSON payload into a private record, and
 * ParseFail puts in an empty record instead. title and desc both switch on the target's map type
 * to pick an I18n key. Alliance buildings add a building name found by the target's type id.
 * summary simply reuses title.
 */
using GKServer;
using SELSAVIO.I18N;
using System.Collections.Generic;
using UnityEngine;

namespace GKClient
{
	public class BeScoutContent : MessageContentVO
	{
		private class BeScoutJson
		{
            /// <summary>
            /// 侦查是否成功
            /// </summary>
			public int succ;
			/// <summary>
			/// 侦查他人主城或资源点
			/// </summary>
            public int player_id;
            /// <summary>
            /// 侦查他人主城或资源点
			/// </summary>
            public string player_name;
            /// <summary>
            /// 侦查他人主城或资源点头像
			/// </summary>
            public int player_avatar;
            /// <summary>
            /// 侦查他人主城或资源点联盟名称
			/// </summary>
            public string alliance_name; 
            /// <summary>
            /// 目标的id
			/// </summary>
            public long target_objid;
            /// <summary>
            /// 目标的类型
			/// </summary>
			public int target_objtype;
            /// <summary>
            /// 目标的类型id
			/// </summary>
            public int target_objtypeid;
            /// <summary>
            /// 行军战报完成时间
			/// </summary>
			public int done_time;
          
		}
	
		private BeScoutJson details;
		public BeScoutContent ()
		{

		}

        public override string msgIco
        {
            get
            {
                return "ico_mail_scout";
            }
        }

        public override string SummaryTitle
        {
            get
            {
                return I18n.T("dialogs.message.bescout.summarytitle");
            }
        }
        
        public override string summary
        {
            get
            {
                // Shares the title text, so the list summary and the title always match.
                return title;
            }
        }

		public string desc
		{
			get
			{
				string desc = string.Empty;
				Dictionary<string, object> para = new Dictionary<string, object> ();
                // The scout's name is wrapped together with the scout's alliance name by
                // Utils.AddBrackets. The result is used by both the success and the failure text.
                para["player"] = Utils.AddBrackets(details.alliance_name, details.player_name);
               
				// Only succ == 1 counts as a successful scout. Any other value, including 0 from
				// an empty record, takes the failure branch.
				if (details.succ == 1)
				{
					// All five resource kinds share one key. A target type with no case here
					// leaves desc empty.
					switch ((MapTypeConstants)details.target_objtype)
					{
						case MapTypeConstants.CITY:
							desc = I18n.T ("dialogs.message.bescoutcity.desc", para);
							break;
						case MapTypeConstants.FOOD:
						case MapTypeConstants.WOOD:
						case MapTypeConstants.STONE:
						case MapTypeConstants.ORE:
						case MapTypeConstants.GOLD:
							desc = I18n.T ("dialogs.message.bescoutres.desc", para);
							break;
						case MapTypeConstants.RESIDE:
							desc = I18n.T ("dialogs.message.bescoutreside.desc", para);
							break;
						case MapTypeConstants.THRONE:
							desc = I18n.T ("dialogs.message.bescoutthrone.desc", para);
							break;
						case MapTypeConstants.ALLIANCE_BUILDING:
							// Only alliance buildings need the extra typename parameter. It is
							// resolved from target_objtypeid, not target_objid.
							para ["typename"] = AllianceBuildingVO.GetBuildingNameByTypeId(this.details.target_objtypeid);
							desc = I18n.T ("dialogs.message.bescoutterritory.desc", para);
							break;
					}
				}
				else
				{
					// The failure text names the anti-scout buff, using its localized name as the
					// itemname parameter.
					para ["itemname"] = I18n.T("buff.anti_scout");
					desc = I18n.T ("dialogs.message.bescoutfail", para);
				}
				return desc;
			}
		}

		public override string title
		{
            get
            {
                // Uses the same type grouping as desc but summary keys. It does not depend on
                // succ, so a failed scout gets the same title as a successful one.
                MapTypeConstants map_type = (MapTypeConstants)this.details.target_objtype;
				string messageTile = string.Empty;
				switch (map_type)
				{
					case MapTypeConstants.CITY:
						messageTile = I18n.T("dialogs.message.bescoutcitysummary");
						break;
					case MapTypeConstants.FOOD:
					case MapTypeConstants.WOOD:
					case MapTypeConstants.STONE:
					case MapTypeConstants.ORE:
					case MapTypeConstants.GOLD:
						messageTile = I18n.T("dialogs.message.bescoutressummary");
						break;
					case MapTypeConstants.RESIDE:
						messageTile = I18n.T("dialogs.message.bescouttroopsummary");
						break;
					case MapTypeConstants.THRONE:
						messageTile = I18n.T("dialogs.message.bescoutthronesummary");
						break;
					case MapTypeConstants.ALLIANCE_BUILDING:
						Dictionary<string, object> para = new Dictionary<string, object> ();
						para ["typename"] = AllianceBuildingVO.GetBuildingNameByTypeId(this.details.target_objtypeid);
						messageTile = I18n.T("dialogs.message.bescoutterritorysummary", para);
						break;
				}
				return messageTile;
			}
		}
      
		protected override void ParseContent(string content)
		{
			details = JsonUtil.ToObject<BeScoutJson> (content);
		}

		protected override void ParseFail()
		{
			details = new BeScoutJson ();
		}

        public string PlayerIco
        {
            get
            {
                // Unlike AllianceContent, this uses the scout's own avatar index from the payload.
                return PlayerProxy.Instance.getIcoPath(details.player_avatar);
            }
        }
	}
}
