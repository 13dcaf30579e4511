/*
 * Rename window built on the get-and-use item base. It reads a trimmed name from the input and,
 * once PlayerProxy.VerifyPlayerName accepts it, sends a player rename for item 40101 or a dragon
 * rename for item 40103, then hides the quick window.
 */
using System;
using UnityEngine;
using GKServer;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(ChangePlayerNameWindowMediator))]
[ContentID("player_changename_content")]
public class ChangePlayerNameWindow : GetAndUseItemWindow {
	public UIInput input;
	public UILabel inputText;

	//初始化数据
	public override void initData(GetAndUseItemData itemData) {
		base.initData(itemData);

		inputText.text = I18n.T("input.name.notice");
	}

	public void onInputSubmit() {
	}
	
	//点击使用
	public override void onClickUse()
	{
			int itemID = itemData.ids[0];
			// Only the player-rename item checks the silence state before doing anything.
			if (itemID == 40101) {
				if (PlayerProxy.Instance.CheckIsSilence())
					return;
			}

			string text = input.value.Trim();

			if (itemID == 40101) {
				if (PlayerProxy.Instance.VerifyPlayerName(text)) {
					// Using an owned item passes 0 as the second argument, while onClickGetUse
					// passes the parsed gold amount.
					NetProxy.Instance.OnChangePlayerName(text, 0);
					QuickWindow.instance.Hide();
				}
			} else if (itemID == 40103) {
				if (PlayerProxy.Instance.VerifyPlayerName(text)) {
					DragonProxy.Instance.ChangeDragonName (text, (int)obj);
					QuickWindow.instance.Hide ();
				}	
			}
	}


	//购买并使用
	public override void onClickGetUse() {
		string text = input.value.Trim();
		int itemID = itemData.ids[0];
		if (PlayerProxy.Instance.VerifyPlayerName(text)) {
			if (itemID == 40101) {
				// goldNumber text must parse as an integer, or Convert.ToInt32 throws.
				NetProxy.Instance.OnChangePlayerName(text, Convert.ToInt32(goldNumber.text));
			}
			if (itemID == 40103)
			{
				DragonProxy.Instance.ChangeDragonName(text, (int)obj);
			}
			QuickWindow.instance.Hide();
		}
	}
}
