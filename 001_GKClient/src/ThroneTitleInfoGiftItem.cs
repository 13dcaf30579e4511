/*
 * Renders one gift row: the title, remaining and total counts, a grid of reward cells, a grant
 * button and a background sized by GetHeight. Existing cells are hidden and then reused, and new
 * cells are created only when a gift has more items than this recycled row already holds.
 * GrantGift raises grantGiftHandler with the gift id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ThroneTitleInfoGiftItem : ViewListItem
{
	public UILabel lblTitle;
	public UILabel lblNumber;
	public UIGrid grid;
	public ThroneTitleInfoGiftGridItem itemTemplate;
	List<ThroneTitleInfoGiftGridItem> itemList = new List<ThroneTitleInfoGiftGridItem>();
	public UISprite bg;
	public UISprite border;

	public UIButton btnGrant;
	public UILabel lblGrant;

	public event Action<int> grantGiftHandler;
	ThroneGiftVO gift;
	bool isRequesting;

	public override string Type {
		get {
			return TypeName;
		}
	}

	public static string TypeName = "ThroneTitleInfoGiftItem";

	public void SetData(int playerId,ThroneGiftVO gift,bool isRequesting)
	{
		this.gift = gift;
		lblTitle.text = gift.Title;
		this.isRequesting = isRequesting;
		this.lblNumber.text = string.Format ("({0}/{1})",gift.left,gift.total);

		foreach (var giftItem in itemList) {
			giftItem.gameObject.SetActive(false);
		}
		for (int i=0;i<gift.items.Count;i++) 
		{
			if(i < itemList.Count)
			{
				itemList[i].gameObject.SetActive(true);
				itemList[i].SetData(gift.items[i]);
			}else{
				ThroneTitleInfoGiftGridItem item = GameObject.Instantiate(itemTemplate);
				grid.AddChild(item.transform);
				item.gameObject.transform.Reset();
				itemList.Add(item);
				item.SetData(gift.items[i]);
			}
		}
		// When playerId is zero or less the grant button is hidden. Otherwise it is disabled if
		// got is positive or nothing is left, and a got of exactly 100 shows the
		// "common.grantgift" text instead of "common.havegrantgift".
		if (playerId > 0) {
			if (gift.got > 0 || gift.left <= 0) {
				if (gift.got > 0) {
					lblGrant.text = gift.got == 100 ? SELSAVIO.I18N.I18n.T ("common.grantgift") : SELSAVIO.I18N.I18n.T ("common.havegrantgift");
				} else if (gift.left <= 0) {
					lblGrant.text = SELSAVIO.I18N.I18n.T ("common.grantgift");
				}
				Utils.disabledButton (btnGrant);
			} else {
				lblGrant.text = SELSAVIO.I18N.I18n.T ("common.grantgift");
				// An open gift still disables its button while any grant request from the list is
				// pending.
				if (isRequesting) {
					Utils.disabledButton (btnGrant);
				} else {
					Utils.enabledButton (btnGrant);
				}
			}
		} else {
			btnGrant.gameObject.SetActive(false);
		}
		bg.height = GetHeight (playerId,gift.items.Count);
		border.height = bg.height;
	}


	public static int GetHeight (int playerId, int count)
	{
		int minH = 230;
		// Four cells fit on a grid line: 9 items give 3 lines, so 230 + 2*160 = 550, plus 80 for
		// the button area when playerId > 0, giving 630. Zero or up to four items give the minimum
		// of 230.
		int len = Mathf.CeilToInt (count / 4.0f);
		int gridheight = 0;
		if (len <= 1) {
			gridheight = minH;
		} else {
			gridheight = minH + (len-1)*160;
		}
		return (playerId > 0) ? gridheight + 80 : gridheight;
	}

	public void GrantGift()
	{
		if (grantGiftHandler != null) {
			grantGiftHandler(gift.id);
		}
	}


}
