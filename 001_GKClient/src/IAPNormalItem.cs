/*
 * One gold pack slot; its buy button sends this object to ancestors' OnClickItemPaymentBuy
 * handler.
 */
using UnityEngine;

public class IAPNormalItem : MonoBehaviour {
	public UILabel name;
	public UILabel price;

	public int IapID
	{
		get;
		set;
	}

	public void OnBuyGold() {
		SendMessageUpwards("OnClickItemPaymentBuy", gameObject);
	}
}
