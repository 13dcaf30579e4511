/*
 * Shows one trap as a list row with its name, owned count, icon and level, plus a button whose
 * label is the translated demolish text. Clicking the button passes the row's stored trap upward
 * by message to a clickTrapDismiss handler.
 */
using GKClient;
using System;
using GKClient;
using SELSAVIO;
using GKView;
using UnityEngine;
using SELSAVIO.I18N;

public class CityTrapInfoItem : ViewListItem {
	public UITexture _ico;
	public UILabel name;
	public UILabel own;
	public UILabel lblDismiss;
	public UIButton dismiss;
	public UILabel lblLevel;

	private TroopVO troopVO;

	public static string TypeName = "CityTrapInfoItem";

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
		label.GetComponent<UILabel>().text =  I18n.T("common.demolish");
	}
	
	public void initData (TroopVO troopVO){
		this.troopVO = troopVO;
		name.text = troopVO.name;
		own.text = string.Format (I18n.T("common.owner") + ": {0}", ExtraMethods.FormatWithComma(troopVO.count));
		_ico.mainTexture = CityProxy.Instance.loadTroopIcoTexture(troopVO);
		dismiss.gameObject.SetActive(true);
		lblLevel.text = Utils.getTroopLevel(troopVO.Level);
	}
	
	public void OnClickDismiss(){
		// SendMessageUpwards reaches this object and its parents, so the receiver, such as
		// CityTrapInfoView, must sit above the row in the hierarchy.
		SendMessageUpwards("clickTrapDismiss", troopVO);
	}
}
