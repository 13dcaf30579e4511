/*
 * A list row for one troop type that shows its name, owned count, icon and level. The dismiss
 * button appears only when the caller passes isDismiss. A click sends the row's troop upward to
 * any clickTroopDismiss handler on this object or its parents.
 */
using GKClient;
using System;
using GKClient;
using SELSAVIO;
using GKView;
using UnityEngine;
using SELSAVIO.I18N;

public class CityTroopInfoItem : ViewListItem
{
	public UITexture _ico;
	public UILabel name;
	public UILabel own;
	public UILabel lblDismiss;
	public UIButton dismiss;
	public UILabel lblLevel;
	public UISprite lblLevelBg;
	
	private TroopVO troopVO;

	public static string TypeName = "CityTroopInfoItem";

	public override string Type {
		get {
			return TypeName;
		}
	}
	
	public override void initUI ()
	{
		transform.Reset ();
		lblDismiss.text = I18n.T("common.dismiss");
		Transform label = dismiss.transform.Find ("label");
		label.GetComponent<UILabel>().text =  I18n.T("common.dismiss");
	}
	
	public void initData (TroopVO troopVO, bool isDismiss){
		this.troopVO = troopVO;
		name.text = troopVO.name;
		own.text = string.Format (I18n.T("common.owner") + ": {0}", ExtraMethods.FormatWithComma(troopVO.count));
		this._ico.mainTexture = Resources.Load<Texture> (ResourceManager.Instance.GetTrapIcon(troopVO.type_id));
		dismiss.gameObject.SetActive(isDismiss);
		lblLevel.text = Utils.getTroopLevel(troopVO.Level);
		// The level background is 24 units wider than the level label, e.g. a 40-wide label gets a
		// 64-wide background.
		lblLevelBg.width = lblLevel.width + 24;
	}
	
	public void OnClickDismiss(){
		SendMessageUpwards("clickTroopDismiss", troopVO);
	}
}
