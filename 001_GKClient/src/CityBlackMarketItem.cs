/*
 * Renders one elite merchant exchange row. It shows one or two cost items with owned/needed
 * counts, the goods received, and the remaining purchase limit. It enables the exchange button
 * only when the player can pay, stock is left, the item has no wait time and the merchant is open.
 * A tap disables the button and raises clickHandler with the item and the goods icon's world
 * position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;


public class CityBlackMarketItem : ViewListItem {
	public static string TypeName = "CityBlackMarketItem";

    public UILabel lblStatus;
    public UILabel lblLeftCount;

    public RewardListItem resItem1;
    public RewardListItem resItem2;
    public RewardListItem desItem;
    public GameObject bg;

	public event Action<MapMerchantItemVO, Vector3> clickHandler;

	public override string Type
    {
        get
        {
			return TypeName;
        }
    }

	private MapMerchantItemVO vo;

	/// <summary>
	/// vo must have at least one cost item. A second cost is shown only when there are two or more.
	/// </summary>
	public void SetData(MapMerchantItemVO vo, int index){
		this.vo = vo;

		var rewardLength = vo.buyItems.Count;

		resItem2.gameObject.SetActive (rewardLength > 1);

		var firstCost = new GKClient.RewardVO ();
		firstCost.item_ico = vo.buyItems [0].getIcoPath();
		firstCost.itemCount = vo.buyItems [0].count;
		firstCost.item = vo.buyItems [0];
		firstCost.itemName = vo.buyItems [0].name;
		firstCost.itemDesc = vo.buyItems [0].desc;
		// The number label's local position is saved before resItem1.SetData and put back
		// afterwards, so the row keeps its own label placement.
		var pos = resItem1.lblNumber.transform.localPosition;
		resItem1.SetData (firstCost);
		resItem1.lblNumber.transform.localPosition = pos;

		var count = ItemProxy.Instance.getPlayerItemCount(vo.buyItems [0].id);
		bool hasFirstCost = count >= firstCost.itemCount;
		// The count uses the second color when the player is short. Example: 3 owned of 5 needed
		// gives "[9D1E00]3[242217]/5".
		resItem1.lblNumber.text = (hasFirstCost ? "[242217]" : "[9D1E00]") + count + "[242217]/" + firstCost.itemCount;
		// This starts true so that single-cost items are never blocked by a missing second cost.
		bool hasSecondCost = true;

		if (resItem2.gameObject.activeSelf) {
			var secondCost = new GKClient.RewardVO ();
			secondCost.item_ico = vo.buyItems [1].getIcoPath();
			secondCost.itemCount = vo.buyItems [1].count;
			secondCost.item = vo.buyItems [1];
			secondCost.itemName = vo.buyItems [1].name;
			secondCost.itemDesc = vo.buyItems [1].desc;
			pos = resItem2.lblNumber.transform.localPosition;
			resItem2.SetData (secondCost);
			resItem2.lblNumber.transform.localPosition = pos;

			count = ItemProxy.Instance.getPlayerItemCount(vo.buyItems [1].id);
			hasSecondCost = count >= secondCost.itemCount;
			resItem2.lblNumber.text = (hasSecondCost ? "[242217]" : "[9D1E00]") + count + "[242217]/" + secondCost.itemCount;
		}

		var goods = new GKClient.RewardVO ();
		goods.item_ico = vo.itemIco;
		goods.itemCount = vo.count;
		goods.item = vo.item;
		goods.itemName = vo.itemName;
		goods.itemDesc = vo.desc;
		desItem.SetData (goods);
		desItem.lblNumber.gameObject.SetActive(false);

		// The shared limit applies when HasLimit is set, otherwise the personal limit. A value of
		// 0 or less hides the label and marks the item sold out.
		var leftCount = vo.HasLimit ? vo.limitCount : vo.personlimitCount;
		if (leftCount > 0) {
			lblLeftCount.gameObject.SetActive (true);
			lblLeftCount.text = I18n.T ("common.limited.left", new Dictionary<string, object> () { { "num", leftCount } });
		} else {
			lblLeftCount.gameObject.SetActive (false);
		}

		var button = lblStatus.GetComponentInParent<UIButton> ();

		// Checks run in order: affordability, then stock, then item wait time, then merchant
		// status. Only an affordable, in-stock item with no wait time at an OPEN merchant gets an
		// enabled button.
		if (!hasFirstCost || !hasSecondCost) {
			Utils.disabledButton (button);
		} else if (leftCount < 1) {
			Utils.disabledButton (button);
		} else if (vo.LeftTime > 0) {
			Utils.disabledButton (button);
		} else if(MapMerchantProxy.Instance.CurrentMerchant.status == MapMerchantStatus.OPEN) {
			Utils.enabledButton (button);
		} else {
			Utils.disabledButton (button);
		}

		if (leftCount < 1) {
			lblStatus.text = I18n.T ("common.eliteshop.soldout");
		} else if (vo.HasPurchase) {
			lblStatus.text = I18n.T("common.havepurchase");
		} else {
			lblStatus.text = I18n.T ("common.exchange");
		}

		// Even-indexed rows show the background, which alternates row shading.
		bg.SetActive(index % 2 == 0);
	}

	public void OnClickExchange(){
		if (clickHandler != null) {
			UIButton btn = lblStatus.GetComponentInParent<UIButton> ();
			// The button is disabled before the handler is raised, which blocks repeat taps until
			// SetData redraws the row.
			Utils.disabledButton (btn);
			this.clickHandler (vo, desItem.ico_item.transform.position);
		}
	}

	public void OnDestroy(){
		this.CancelInvoke ();
	}
}
