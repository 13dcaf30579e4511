/*
 * Purchase dialog for one extra alliance flag. SetData fills the description and both price lines
 * and decides whether the alliance-point button can be pressed. The two buy methods forward to
 * handlers set by the mediator.
 */
using System;
using UnityEngine;
using SELSAVIO;
using System.Collections.Generic;

[RequireComponent(typeof (__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof (AllianceTerritoryFlagBuyWindowMediator))]
[ContentID("alliance_territory_flag_buy_window_content")]
public class AllianceTerritoryFlagBuyWindow : GKContent {
	
	public Action OnBuyWithPointHandler;
	public Action OnBuyWithGoldHandler;

	public UILabel lblDesc;
	public UILabel lblPointDesc;
	public UISprite icoPoint;
	public UILabel lblPointNumber;
	public UILabel lblGoldDesc;
	public UISprite icoGold;
	public UILabel lblGoldNumber;
	public UIButton btnPoint;
	private int needGold = 0;

	public void SetData(int flagNumber, int point, int ownPoint, int gold)
	{
		needGold = gold;
		Dictionary<string, object> dict = new Dictionary<string, object> ();
		dict.Add ("flag", flagNumber);
		dict.Add ("point", point);
		dict.Add ("gold", gold);
		this.lblDesc.text = SELSAVIO.I18N.I18n.T ("common.placeflagbuilding.desc", dict);
		this.lblPointDesc.text = SELSAVIO.I18N.I18n.T ("common.usealliancepoint.buy");
		this.lblPointNumber.text = point.FormatWithComma();
		int pos = PlayerProxy.Instance.alliancePos;
		bool isEnable = false;
		// Point purchase is enabled only for R5 or R4 members whose own points cover the cost. For
		// example, 500 owned against 600 needed leaves the button disabled.
		if (pos == (int)GKClient.AlliancePosition.R5 || pos == (int)GKClient.AlliancePosition.R4) {
			if(ownPoint >= point){
				isEnable = true;
			}
		}
		btnPoint.isEnabled = isEnable;
		this.lblGoldDesc.text = SELSAVIO.I18N.I18n.T ("common.usegold.buy");
		this.lblGoldNumber.text = gold.FormatWithComma();

		// Re-aligns each price icon with its number label after the text has changed.
		Utils.ConnectLabelAndIco (220, icoPoint, lblPointNumber);
		Utils.ConnectLabelAndIco (220, icoGold, lblGoldNumber);
	}
	
	public void OnBuyWithPoint()
	{
		if (this.OnBuyWithPointHandler != null) {
			this.OnBuyWithPointHandler();
		}
	}
	
	public void OnBuyWithGold()
	{
		if (this.OnBuyWithGoldHandler != null) {
			// Checks the gold price saved in SetData first. Without enough gold the quick window
			// is hidden and nothing is bought.
			if(PlayerProxy.Instance.HasEnoughGold(needGold,true)){
				this.OnBuyWithGoldHandler();
			}else{
				QuickWindow.instance.Hide();
				return;
			}
		}
	}
}
