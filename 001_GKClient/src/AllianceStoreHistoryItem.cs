/*
 * Reusable three-column row for the history list, registered under TypeName so the list view can
 * recycle it.
 */
using System;
using UnityEngine;
using SELSAVIO.I18N;

public class AllianceStoreHistoryItem : ViewListItem {
	public static string TypeName = "AllianceStoreHistoryItem";

	public const string LIGHT = "common_table_light";
	public const string DARK  = "common_table_dark";

	public UISprite bg;

	public UILabel lblTitle0;
	public UILabel lblTitle1;
	public UILabel lblTitle2;

	public override string Type {
		get {
            return TypeName;
		}
	}

	public void SetData (string title0, string title1, string title2) {
		lblTitle0.text = title0;
		lblTitle1.text = title1;
		lblTitle2.text = title2;

		if (bg != null) {
			// Alternates row backgrounds: even indexes get the light sprite and odd indexes the
			// dark one.
			bg.spriteName = itemIndex % 2 != 0 ? DARK : LIGHT;
		}
	}
}
