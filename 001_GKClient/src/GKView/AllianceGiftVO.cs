/*
 * Presents the alliance gift panel's data. Level and experience come from the shared AllianceProxy
 * alliance and the GDS gift level table, while items holds one GiftItem per gift, each filled by
 * Seed from a server record. A GiftItem derives its state from status and end_time, compared
 * against Settings.ServerTime. It reads gift_content, expected to be an int[][] of reward rows, to
 * build display text and an icon lookup.
 */
using System.Collections.Generic;
using GKClient;
using GKServer;

namespace GKView
{
	public class AllianceGiftVO : GKViewVO
	{
		public List<GiftItem> items = new List<GiftItem> ();

		public AllianceGiftVO ()
		{
		}

		/// <summary>
		/// There is one level per row of the GDS gift level table, so the row count is the top
		/// level.
		/// </summary>
		public int MaxLevel {
			get {
				return GDSManager.Instance.allianceGiftLevelGDS.Count;
			}
		}

		public int Level {
			get {
				int level = AllianceProxy.Instance.alliance.allianceGiftLevel;
				// Levels of 0 or below are shown as level 1.
				return level <= 0 ? 1 : level;
			}
		}

		public int currentPoint {
			get {
				return AllianceProxy.Instance.alliance.gift_exp;
			}
		}

		public int TotalPoint {
			get {
				// Experience needed at the current level is the END_POINT of the first GDS row
				// whose level equals Level.
				return GDSManager.Instance.allianceGiftLevelGDS.Find (g => g.ALLIANCE_GIFTLV == Level).END_POINT;
			}
		}

		public bool haveClear {
			get {
				// True when at least one item is expired or already opened.
				return items.FindIndex (i => i.IsExpired || i.HaveOpen) >= 0;
			}
		}

		public class GiftItem
		{
			public int create_time;
			public int end_time;
			public object gift_content;
			public int gift_id;
			public long id;
			public int player_id;
			public int status;
			public ItemVO item;

			/// <summary>
			/// Copies the server record and resolves the item template for gift_id, which ItemName
			/// and SetItemIco read later.
			/// </summary>
			public void Seed (ApiAllianceGiftVO item)
			{
				create_time = item.create_time;
				end_time = item.end_time;
				gift_content = item.gift_content;
				gift_id = item.gift_id;
				id = item.id;
				player_id = item.player_id;
				status = item.status;
				this.item = ItemProxy.Instance.getGdsItemVO (gift_id);
			}

			public bool HaveGiftContent {
				get {
					return status == 2;
				}
			}

			public void SetItemIco (System.Action<UnityEngine.Texture2D> callBack, UnityEngine.Object obj)
			{
				ItemProxy.Instance.loadItemIconTexture2D (this.item.getIcoPath (), (UnityEngine.Texture2D receive) => {
					callBack (receive);
				}, obj);
			}

			public string ItemName {
				get {
					return this.item.name;
				}
			}
			//已打开
			public bool HaveOpen {
				get {
					return status == 2;
				}
			}
		
			public bool IsExpired {
				get {
					// Only an unopened gift (status 1) can expire; once status is 2 it counts as
					// HaveOpen instead.
					return Settings.ServerTime > end_time && status == 1;
				}
			}
			//描述
			public string Desc {
				get {
					// Expired gifts take each row's count from column 3 (GetGDSDesc); all others
					// take it from column 2 (GetGiftContent).
					if (IsExpired) {
						return GetGDSDesc ();
					} else {
						return GetGiftContent ();
					}
				}
			}

			public object[] GetRwardIco ()
			{
				// Only the first row is used, with column 0 as id and column 1 as type. When the
				// gift is not expired and gift_content is not an int[][], both stay 0.
				int id = 0;
				int type = 0;
				if (IsExpired) {
					int[][] content = ParseGiftContent ();
					foreach (int[] t in content) {
						id = t [0];
						type = t [1];
						break;
					}

				} else if (gift_content is int[][]) {
					foreach (int[] t in gift_content as int[][]) {
						id = t [0];
						type = t [1];
						break;
					}
				}
				return Utils.getRewardParseData (id, type);
			}

			int[][] ParseGiftContent ()
			{
				return gift_content as int[][];
			}

			string ParseRewardData (int id, int type, int count)
			{
				string t = string.Empty;
				// Element 1 of the parsed reward data is the display name. With count 5, an item
				// shows as "5 X name", a resource, alliance or player reward as "+5 name", and any
				// other type as an empty string.
				object[] valueGet = Utils.getRewardParseData (type, id);
				object name = valueGet [1];
				switch ((RewardTypeConstants)type) {
				case RewardTypeConstants.ITEM:
					t = count + " X " + name;
					break;
				case RewardTypeConstants.RESOURCE:
				case RewardTypeConstants.ALLIANCE:
				case RewardTypeConstants.PLAYER:
					t = "+" + count + " " + name;
					break;
				}
				return t;
			}

			string GetGiftContent ()
			{
				string t = string.Empty;
				if (gift_content is int[][]) {
					// Each row is read as type, id, count and adds one line ending in a newline.
					foreach (int[] reward in gift_content as int[][]) {
						int type = reward [0];
						int id = reward [1];
						int count = reward [2];
						t += ParseRewardData (id, type, count) + "\n";
					}
				}
				return t;
			}

			string GetGDSDesc ()
			{
				string t = string.Empty;
				int[][] content = ParseGiftContent ();
				foreach (int[] reward in content) {
					int type = reward [0];
					int id = reward [1];
					int count = reward [3];
					t += ParseRewardData (id, type, count) + "\n";
				}
				return t;
			}

			/// <summary>
			/// 获取剩余时间
			/// </summary>
			/// <value>The left time.</value>
			public int leftTime {
				get{ 
					// Goes negative once end_time has passed.
					return end_time - Settings.ServerTime;
				}
			}
		}
	}


}
