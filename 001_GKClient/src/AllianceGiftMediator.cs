/*
 * Connects the alliance gift view to the gift and network proxies. It subscribes to the view's
 * four Actions on register and removes them on remove, then fetches the gift list on create and
 * keeps it in items. Each open, clear or clear-all reply patches items by gift id and pushes the
 * whole list back through UpdateGiftList. Open-all first checks the player's VIP bonus and whether
 * VIP is active, then fetches the full list again. Every reply checks the view for null before
 * using it.
 */
using System;
using System.Collections.Generic;
using I18N = SELSAVIO.I18N.I18n;
public class AllianceGiftMediator : GKContentMediator
{
	public const string NAME = "AllianceGiftMediator";
	
	/// <summary>
	/// Replaced by each GetAllianceGift reply and edited in place by the single-gift and clear-all
	/// handlers.
	/// </summary>
	private List<GKView.AllianceGiftVO.GiftItem> items;
	
	public AllianceGiftMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}

	public AllianceGift AllianceGift
	{
		get
		{
			return this.ViewComponent as AllianceGift;
		}
	}

	public override void OnRegister()
	{
		base.OnRegister();
		AllianceGift.openGiftHandler += OpenGiftHandler;
		AllianceGift.clearGiftHandler += ClearGiftHandler;
		AllianceGift.clearAllHandler += ClearAllHandler;
		AllianceGift.openAllGiftHandler += OpenAllHandler;
	}
	
	public override void OnRemove()
	{
		base.OnRemove();
		AllianceGift.openGiftHandler -= OpenGiftHandler;
		AllianceGift.clearGiftHandler -= ClearGiftHandler;
		AllianceGift.clearAllHandler -= ClearAllHandler;
		AllianceGift.openAllGiftHandler -= OpenAllHandler;
	}
	
	protected override void OnCreate(object data)
	{
		base.OnCreate(data);
		
		SetTitle(I18N.T("dialogs.alliancegift.title"));
		
		// A new AllianceGiftVO is passed to SetData first, so the view holds a giftVO before the
		// list reply reaches UpdateGiftList.
		GKView.AllianceGiftVO allianceGiftVO = new GKView.AllianceGiftVO();
		AllianceGift.SetData(allianceGiftVO);
		
		NetIndicatorManager.Instance.ShowIndicator(16100, new NetIndicatorVO()
		{
			POS = INDICATOR_POS.LIST,
			Mask = true,
			trigger = AllianceGift.listView.gameObject
		});
		AllianceGiftProxy.Instance.GetAllianceGift((List<GKView.AllianceGiftVO.GiftItem> items) =>
		{
			this.items = items;
			// AllianceGift is a MonoBehaviour, so this check also skips a reply that arrives after
			// the view has been destroyed.
			if (AllianceGift != null)
			{
				AllianceGift.UpdateGiftList(items);
			}
		});
	}
	
	private void OpenGiftHandler(AllianceGiftListItem item, UIButton btn)
	{
		NetIndicatorManager.Instance.ShowIndicator(16101, new NetIndicatorVO()
													{
														trigger = btn.gameObject
													});
		AllianceGiftProxy.Instance.OpenAllianceGift(item, delegate(GKView.AllianceGiftVO.GiftItem newItem)
		{
			if (AllianceGift != null)
			{
				// The returned gift replaces the old one at the same position, so the list order
				// is kept. An unknown id leaves items unchanged, but the view still refreshes.
				int index = items.FindIndex(i => { return i.id == item.item.id; });
				if (index >= 0)
				{
					items[index] = newItem;
				}
                AllianceGift.UpdateGiftList(items);
			}
		}, delegate(List<long[]> rewards)
		{
			if (AllianceGift != null)
			{
				// Rewards fly out from the clicked cell's icon.
				AllianceGift.setCollectionResource(rewards, item.ico.transform.position);
			}
		});
	}
	
	private void ClearGiftHandler(AllianceGiftListItem item, UIButton btn)
	{
		NetIndicatorManager.Instance.ShowIndicator(16102, new NetIndicatorVO()
													{
														trigger = btn.gameObject
													});
		
		AllianceGiftProxy.Instance.ClearAllianceGift(item.item.id, delegate(List<long> delId)
		{
			if (AllianceGift != null)
			{
				// The ids in delId are not read; the clicked cell's own gift id decides what is
				// removed.
				int index = items.FindIndex(i => { return i.id == item.item.id; });
				if (index >= 0)
				{
					items.RemoveAt(index);
				}
                AllianceGift.UpdateGiftList(items);
			}
		});
	}

	private void ClearAllHandler()
	{
		NetIndicatorManager.Instance.ShowIndicator(16103, new NetIndicatorVO()
													{
														trigger = AllianceGift.btnClear.gameObject
													});
		AllianceGiftProxy.Instance.ClearAllAllianceGift(delegate(List<long> ids)
		{
			if (AllianceGift != null)
			{
				foreach (long id in ids)
				{
					// Ids that are not in items are skipped.
					int index = items.FindIndex(i => { return i.id == id; });
					if (index >= 0)
					{
						items.RemoveAt(index);
					}
				}
				AllianceGift.UpdateGiftList(items);
			}
		});
	}
	
	private void OpenAllHandler()
	{
		float value = 0.0f;
		// Looks up the VIP row for the player's level. An open-all bonus below 0.001, including
		// the case with no matching row, sends the player to the notice below.
		VIPServiceGDS vipService = GDSManager.Instance.vipServiceGDS.Find(v => { return v.VIP_LV == PlayerProxy.Instance.VIP; });
		if (vipService != null)
		{
			value = VIPProxy.Instance.getVIPPropertyBonus(PropertyConstants.ALLIANCE_GIFT_OPENALL, 0.0f, vipService);
		}
		if (value < 0.001f)
		{
			int vipLv = 0;
			// The notice names the VIP level of the first row whose VIP_PRIVILEGE_NUM_15 is 1, or
			// 0 when none matches.
			VIPServiceGDS vipServiceGDS = GDSManager.Instance.vipServiceGDS.Find(v => { return v.VIP_PRIVILEGE_NUM_15 == 1; });
			if (vipServiceGDS != null)
			{
				vipLv = vipServiceGDS.VIP_LV;
			}
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic["viplv"] = vipLv;
			GKAlert.Show(I18N.T("alert.notice.viplv.not.enough", dic), string.Empty, GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null,
			             string.Empty, NGUIText.Alignment.Center);
		}
		else if (!VIPProxy.Instance.isVipActive()) 
		{
			// When VIP is not active, the window for getting and using a VIP activation item opens
			// instead of the request being sent.
			GetAndUseItemData data = ItemProxy.Instance.getActiveVIPItemData ();
			data.customHideWindowHandler = new Func<bool> (() => {
				return true;
			});
			QuickWindow.instance.Show ("getanduse_item_content", data);
		}
		else			
		{
			NetIndicatorManager.Instance.ShowIndicator(16099, new NetIndicatorVO()
			{
			trigger = AllianceGift.btnOpenAll.gameObject
			});
			// After the server reports the received items, the grid effect plays and the full list
			// is fetched again, which replaces items instead of patching it.
			NetProxy.Instance.OnOpenAllAllianceGift(UnityEngine.Vector3.zero, delegate(Dictionary<string, int> receive)
			{
			if (AllianceGift != null)
			{
			AllianceGift.setCollection(receive);
			AllianceGiftProxy.Instance.GetAllianceGift((List<GKView.AllianceGiftVO.GiftItem> items) =>
			{
			this.items = items;
			if (AllianceGift != null)
			{
			AllianceGift.UpdateGiftList(items);
			}
			});
			}
			}, delegate(List<long[]> rewards)
			{
			if (AllianceGift != null)
			{
			AllianceGift.setCollectionResource(rewards, UnityEngine.Vector3.zero);
			}
			});
		}
	}
}
