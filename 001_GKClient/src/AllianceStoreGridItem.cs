/*
 * One purchasable cell in an alliance store row. SetData loads the cell's icon asynchronously and
 * shows the loyalty price or the funds price depending on the store type. It also keeps the item
 * so that a click can pass it to OnClickItemHandler.
 */
using System;
using UnityEngine;
using SELSAVIO.I18N;

public class AllianceStoreGridItem : MonoBehaviour {
    public Action<AllianceStoreItemVO> OnClickItemHandler;

	public UISprite icoSign;
	public UITexture icoItem;
	public UILabel lblNumber;
	public UISprite iconIfinite;
	public UILabel lblPrice;
	public UILabel lblName;

	private AllianceStoreItemVO vo;

	public void SetData (AllianceStoreItemVO vo, int type) {
		this.vo = vo;

		ItemProxy.Instance.loadItemIconTexture2D(vo.Ico, (receive) => {
			icoItem.mainTexture = receive;
		}, gameObject);

		if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
			icoItem.transform.localScale = new Vector3(-1, 1, 1);
		}

        // Type 0 shows the loyalty price and a stock count; a number of -1 hides the count and
        // shows the infinite icon instead. Any other type shows the funds price and hides both the
        // count and the icon.
        if (type == 0) {
			icoSign.spriteName = "common_sliver";
			lblPrice.text = vo.loyalty_price.FormatWithComma();
			lblNumber.gameObject.SetActive(true);
			if (vo.number == -1) {
				lblNumber.text = string.Empty;
				iconIfinite.gameObject.SetActive(true);
			} else {
				lblNumber.text = vo.number.FormatWithComma();
				iconIfinite.gameObject.SetActive(false);
			}
		} else {
			icoSign.spriteName = "common_gold";
			lblPrice.text = vo.funds_price.FormatWithComma();
			lblNumber.gameObject.SetActive(false);
			iconIfinite.gameObject.SetActive(false);
		}

		lblName.text = vo.Name;
	}

	public void OnClickItem () {
		if (OnClickItemHandler != null) {
			OnClickItemHandler (vo);
		}
	}
}
