/*
 * Builds one alliance battle report row: a player name, a flag sprite chosen by side, and one
 * cloned troop entry per troop laid into a grid, and it reports the row's total height to the list
 * that hosts it.
 */
using UnityEngine;
using System.Collections.Generic;
using GKClient;

public class AllianceReportTroopItem : ViewListItem
{
		public UILabel lblPlayerName;
		public UISprite bgPlayer;
		public UIGrid content;
		public ReportTroopItem itemTemplate;
		private int cellHeight;

		public override string Type {
				get { return TypeName; }
		}

		public static string TypeName = "AllianceReportTroopItem";
		// Use this for initialization
		public void Awake ()
		{
		}

		/// <summary>
		/// Each call appends one child per troop without clearing the grid first. Stored height is
		/// grid cell height times troop count, e.g. 3 troops at cell height 40 gives 120.
		/// </summary>
		public void setData (string playerName, bool isAttacker, List<ReportTroop> list)
		{
				lblPlayerName.text = playerName;
				foreach (var item in list) {
						ReportTroopItem tp = Instantiate (itemTemplate);
						tp.SetData (item);
						content.AddChild (tp.transform);
						tp.transform.localScale = Vector3.one;
				}
				cellHeight = (int)content.cellHeight * list.Count;
				if (isAttacker) {
						bgPlayer.spriteName = "common_red_flag";
				} else {
						bgPlayer.spriteName = "common_green_flag";
				}
				 
		}

		public int ItemHeight {
				// Adds the grid's vertical offset inside the row, taken as a positive amount, so
				// the space above the grid is counted too.
				get { return cellHeight + Mathf.Abs ((int)content.transform.localPosition.y ); }
		}

}
