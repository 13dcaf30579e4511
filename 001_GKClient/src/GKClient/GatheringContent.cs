/*
 * Turns a gathering report into display text, coordinates, a resource description and a list of
 * reward items. ParseContent deserializes the JSON payload into a private record, and ParseFail
 * puts in an empty one. summary, and title through it, uses two formats: a leveled resource gets a
 * monster name and level prefix, and a level of 0 gets the territory resource-site name. The item
 * list is built from the loosely typed items field on first read and cached afterwards.
 */
using GKServer;
using System.Collections.Generic;
using SELSAVIO.I18N;
using UnityEngine;
using System;

namespace GKClient
{
	public class GatheringContent : MessageContentVO
	{
		private class GatheringJson
		{
			public int x;
            public int y;
            public int resource_kind;
            public int resource_type;
            public int resource_level;
            public int gathered_amount;
            public int done_time;
            /// <summary>
            /// Left as object because the payload gives a JSON map of item kind to count. The items
            /// getter converts it.
            /// </summary>
            public object items;
            /// <summary>
            /// 领土的领有联盟
            /// </summary>
            public string owner_alliance_tag;
            public string owner_alliance_name;
		}

		private GatheringJson details;

		private List<ItemVO> _items;

		public GatheringContent()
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
			get
			{
				return I18n.T("dialogs.message.gathering.title");
			}
		}
        
        public override string summary
        {
            get
            {
				string summmary = string.Empty;
				Dictionary<string, object> para = new Dictionary<string, object> ();
				string resMonsterName = MonsterProxy.Instance.GetMonsterNameByResourceLevel (details.resource_type, details.resource_kind, details.resource_level);
				// Example: at level 3 the text becomes the monster name, a space, the localized
				// level word, "3 ", then the desc text with the resource's own name as its type.
				// At level 0 there is no prefix, and the type comes from the alliance territory
				// site name.
				if (details.resource_level != 0)
				{
					summmary = I18n.T("common.lv") + details.resource_level + " ";
					summmary = resMonsterName + " " + summmary;
					para ["type"] = this.resDesc;
				}
				else
				{
					para ["type"] = AllianceTerritoryProxy.Instance.GetResourceSiteName(details.resource_type);
				}
                return summmary + I18n.T("dialogs.message.gathering.summarydesc", para);
            }
        }

		public override string title
		{
			get
			{
				return summary;
			}
			set
			{
				base.title = value;
			}
		}

		public int x
        {
            get
            {
                return details.x;
            }
        }

        public int y
        {
            get
            {
                return details.y;
            }
        }

        public string resType
        {
            get
            {
                // Gives the enum member name, such as "FOOD", not localized text. A number with no
                // matching enum member comes out as digits.
                return ((MapTypeConstants)details.resource_type).ToString();
            }
        }

        public string level
        {
            get
            {
				return details.resource_level.ToString();
            }
        }

        public int gathered_amount
        {
            get
            {
                return details.gathered_amount;
            }
        }

		public List<ItemVO> items
		{
			get
			{
				// Built once and cached in _items. Later reads return the same list without
				// parsing again.
				if (_items == null) {
					_items = new List<ItemVO> ();

					// Anything that is not a string-keyed dictionary, including null, leaves the
					// list empty.
					if (details.items != null && details.items is Dictionary<string,object>) {
   						Dictionary<string, object> itemsList = details.items as Dictionary<string, object>;
						foreach (KeyValuePair<string, object> kp in itemsList) {
                            // Each key is read as the item kind and each value as its count.
                            // Convert.ToInt32 throws a FormatException on a key that is not
                            // numeric.
                            int itemkind = Convert.ToInt32(kp.Key);
							int count = Convert.ToInt32(kp.Value);
							_items.Add (new ItemVO (itemkind, count));
						}

					}
				}
				return _items;
			}
		}

		public string resDesc
		{
			get
			{
				// Builds the key from the lowercased enum name. For example, FOOD becomes
				// "common.food.name".
				return I18n.T("common." + ((MapTypeConstants)details.resource_type).ToString().ToLower () + ".name");
			}
		}

		public string resIco
		{
			get
			{
				return ResourceManager.Instance.GetMapResourceIco((MapTypeConstants)details.resource_type);
			}
		}

		protected override void ParseContent(string content)
		{
			details = JsonUtil.ToObject<GatheringJson> (content);
		}

		protected override void ParseFail()
		{
			details = new GatheringJson ();
		}
	}
}
