/*
 * Drives the dragon seven-day login reward panel. UpdateData stores the gift, works out the
 * purchase price once, fills the day cells and loads the dragon art. Clicking a cell lists that
 * day's items in the item slots. The claim button either shows the price and raises the purchase
 * handler, or shows the current day's status and raises the claim handler. BuyIap, read from the
 * dragon's IsPaymentCall flag, chooses the path.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using System;
using System.Collections.Generic;
using UnityEngine;

[ContentID("dragon_sevendays_login_content")]
[RegisterAttribute(typeof(DragonSevenDaysLoginViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonSevenDaysLoginView : GKContent
{
	public Action<string, int, IapVO> OnBuyDragonRewardHandler;

	public Action<int> OnClaimHandler;

	public UILabel lblTips;

	public DragonSevenDaysLoginViewCell[] cells;

	public DragonSevenDaysItem[] items;

	public UILabel lblClaim;

	public UIButton btnClaim;

	public UISprite line;

	public UIGrid grid;

	public UITexture dragonIco;

	private DragonGiftVO vo;

	private string product_id;

	private string price;

	/// <summary>
	/// True when the dragon's IsPaymentCall is false. The claim button then shows the price and
	/// buys instead of claiming.
	/// </summary>
	private bool BuyIap
	{
		get
		{
			return !vo.dragon.IsPaymentCall;
		}
	}

	private void Awake()
	{
		lblTips.text = I18n.T("dialog.dragonsevendaylogin.tips");
	}

	public void UpdateData(DragonGiftVO vo)
	{
		this.vo = vo;
		// The price is built only on the first call. iap_value is divided by 100, so 499 becomes
		// 4.99, and 1 is used when there is no iapGDS.
		if (string.IsNullOrEmpty(price))
		{
			IapGDS iapGDS = this.vo.iapGDS;
			product_id = PaymentProxy.Instance.getPrefabProductID(iapGDS);
			price = PaymentProxy.Instance.originalPriceString(product_id, (iapGDS != null) ? ((float)iapGDS.iap_value / 100f) : 1f);
		}
		Refresh();
		DragonProxy.Instance.loadDragonUITexture2D(vo.dragon.DragonType, delegate(Texture2D obj)
		{
			dragonIco.mainTexture = obj;
		}, dragonIco.gameObject);
	}

	private void Refresh()
	{
		// The cells array must hold at least as many entries as itemList.
		for (int i = 0; i < vo.itemList.Count; i++)
		{
			cells[i].SetData(vo.itemList[i], vo.day);
		}
		// The width grows 140 per day with a floor of 4: day 3 gives 420 and day 0 gives 4.
		line.width = Mathf.Max(vo.day * 140, 4);
		if (BuyIap)
		{
			// Right-to-left conversion is turned off for the price string. It is turned back on
			// for the status text in the Arabic build.
			lblClaim.rtlConvert = false;
			lblClaim.text = price;
			return;
		}
		if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			lblClaim.rtlConvert = true;
		}
		DragonRewardItem item = vo.itemList.Find((DragonRewardItem i) => i.day == vo.day);
		UpdateClaimLabel(item);
	}

	public void OnClickCell(DragonRewardItem vo)
	{
		for (int i = 0; i < this.vo.itemList.Count; i++)
		{
			// Cells are compared by index against the clicked item's day, and every other cell is
			// unchecked.
			if (vo.day != i)
			{
				cells[i].isChecked = false;
			}
		}
		List<ItemVO> items = vo.items;
		for (int j = 0; j < this.items.Length; j++)
		{
			if (j < items.Count)
			{
				this.items[j].gameObject.SetActive(true);
				this.items[j].SetData(items[j]);
			}
			else
			{
				this.items[j].gameObject.SetActive(false);
			}
		}
		// Reposition after showing or hiding slots so the grid lays out only the active ones.
		grid.Reposition();
		if (!BuyIap)
		{
			UpdateClaimLabel(vo);
		}
	}

	private void UpdateClaimLabel(DragonRewardItem item)
	{
		switch (item.status)
		{
		case DragonRewardItemStatus.PENDING:
			lblClaim.text = I18n.T("common.claim");
			break;
		case DragonRewardItemStatus.CLAIMED:
			lblClaim.text = I18n.T("common.claimed");
			break;
		case DragonRewardItemStatus.EXPIRED:
			lblClaim.text = I18n.T("common.expired");
			break;
		// WAIT shows the same text as PENDING, but only PENDING enables the button below.
		case DragonRewardItemStatus.WAIT:
			lblClaim.text = I18n.T("common.claim");
			break;
		}
		if (item.status == DragonRewardItemStatus.PENDING)
		{
			Utils.enabledButton(btnClaim);
		}
		else
		{
			Utils.disabledButton(btnClaim);
		}
	}

	public void OnClaim()
	{
		// Nothing is sent unless OnClaimHandler is set, even on the purchase path.
		if (this.OnClaimHandler != null)
		{
			if (BuyIap)
			{
				IapGDS iapGDS = vo.iapGDS;
				OnBuyDragonRewardHandler(product_id, vo.iapID, new IapVO(vo.iapID, 0, 0, iapGDS));
			}
			else
			{
				this.OnClaimHandler(vo.day);
			}
		}
	}

	public Vector3 GetFlyPos()
	{
		return grid.transform.position;
	}
}
