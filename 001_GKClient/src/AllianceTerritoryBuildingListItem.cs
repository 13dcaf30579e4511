/*
 * List row for one alliance building buff. Effect ids 0 to 9 are drawn as resource-site rows with
 * a capacity figure. Other ids are drawn as plain buff rows with their own icon and description,
 * on a red background when the buff is a debuff.
 */
using System;
using UnityEngine;
using SELSAVIO;
using I18N = SELSAVIO.I18N.I18n;

public class AllianceTerritoryBuildingListItem : ViewListItem {
	
	public static string TypeName = "AllianceTerritoryBuildingListItem";
	public UILabel lblTitle, lblDesc, lblBuffValue;
	public UITexture icoEffect;
	public UISprite icoBG, bg;
	
	public override string Type {
		get { return TypeName; }
	}
	
	public void SetData(GKClient.AllianceBuildingBuffVO buff) {
		// Integer division sends ids under 10 into this branch, e.g. 5 / 10 is 0. The limit table
		// is indexed by id minus 4, so id 5 reads index 1, and ids below 4 would fall outside the
		// table.
		if (buff.effectId / 10 == 0) {
			bg.spriteName = "common_in_bg";
			if (!icoBG.gameObject.activeSelf) {
				icoBG.spriteName = "common_itembg";
				icoBG.gameObject.SetActive (true);
			}
			int[] uppers = AllianceTerritoryProxy.Instance.alliance_resource_upper_limit ();
			int upper = uppers[buff.effectId - 4];
			this.lblDesc.text = AllianceTerritoryProxy.Instance.GetResourceSiteName(buff.effectId) + " x " + upper.ToString ();
			MapProxy.Instance.SetMapAllianceResMaterial(icoEffect, buff.effectId);
		}
		else {
			// Resets the texture region to the whole image, since the resource branch sets its own
			// material on the same icon.
			icoEffect.uvRect = new Rect(0, 0, 1, 1);
			this.lblDesc.text = buff.desc;
			bg.spriteName = buff.isDeBuff ? "red_trans_bg" : "common_in_bg";
			icoEffect.mainTexture = Resources.Load<Texture2D>(buff.ico);
		}
		this.lblBuffValue.text = buff.value;
		this.lblTitle.text = buff.title;
	}
}
