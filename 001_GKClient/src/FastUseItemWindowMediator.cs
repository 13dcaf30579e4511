/*
 * Mediator for FastUseItemWindow. OnCreate turns an array of item ids into item entries and passes
 * them to SetUI. The mediator closes the quick window when stamina or activity points are full,
 * and forwards item changes to the view.
 */
using System;
using System.Collections.Generic;
using GKServer;
using UnityEngine;
using GKClient;

public class FastUseItemWindowMediator : GKContentMediator 
{
	/// <summary>
	/// 体力全
	/// </summary>
	Action<SELSAVIO.MVC.INotification> staminaFullHandler = args => 
	{
		QuickWindow.instance.Hide();
	};

	/// <summary>
	/// 活动点全
	/// </summary>
	Action<SELSAVIO.MVC.INotification> actionFullHandler = args =>
	{
		QuickWindow.instance.Hide();
	};

	public FastUseItemWindowMediator(object viewComponent) : base("GKContentMediator", viewComponent)
	{
	}

	public override void OnRegister() {
		base.OnRegister();
	}
	
	public override void OnRemove() {
		base.OnRemove();
	}

	protected override void OnCreate(object data) {
		// data must be an int array. Ids that fail isShowGetOrUseItem are skipped, and the
		// player's own entry is preferred over the static item data.
		int[] ids = data as int[];
		List<ItemVO> list = new List<ItemVO>();
		ItemVO item = null;
		for (int i = 0; i < ids.Length; ++i)
		{
			if (ItemProxy.Instance.isShowGetOrUseItem(ids[i]))
			{
				item = ItemProxy.Instance.getPlayerItemVO(ids[i]);
				if (item != null)
				{
					list.Add(item);
				}
				else
				{
					item = ItemProxy.Instance.getGdsItemVO(ids[i]);
					list.Add(item);
				}
			}
		}
		view.SetUI(list);
	}
	
	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests() {
		return new Dictionary<string, Action<SELSAVIO.MVC.INotification>>() 
		{ 
			{ "action_full", actionFullHandler },
			{ "stamina_full", staminaFullHandler },
			{ "player_item_change", ChangePlayerItem},
		};
	}

	public void ChangePlayerItem(SELSAVIO.MVC.INotification obj)
	{
		// Item changes are applied only while the window is active and the notification carries an
		// item.
		if (view != null && view.gameObject.activeSelf)
		{
			ItemNotication itemNotice = (ItemNotication)obj;
			if (itemNotice.item != null)
			{
				view.ChangePlayerItem(itemNotice.item.id, itemNotice.item.count);
			}
		}
	}

	public FastUseItemWindow view {
		get { return ViewComponent as FastUseItemWindow; }
	}
}
