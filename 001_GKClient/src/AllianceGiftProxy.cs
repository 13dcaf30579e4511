/*
 * Wraps the alliance gift server calls and turns their replies into GiftItem view objects for the
 * callers' callbacks. Opening a gift also plays a reward effect at the gift's icon when the reply
 * carries inventory changes.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKView;

public class AllianceGiftProxy : Proxy
{
	public const string NAME = "AllianceGiftProxy";
	
	public AllianceGiftProxy() : base(NAME) {}
	
	public override void OnRegister()
	{
	}
	
	public override void OnRemove()
	{
	}
	
	static public AllianceGiftProxy Instance
	{
		get { return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as AllianceGiftProxy; }
	}
	
	public void GetAllianceGift(Action<List<AllianceGiftVO.GiftItem>> callBack) 
	{
		NetProxy.Instance.OnGetAllianceGiftList(delegate(List<GKServer.ApiAllianceGiftVO> list) {
			
			List<AllianceGiftVO.GiftItem> updateList = new List<AllianceGiftVO.GiftItem>();
			// A null or empty reply still calls back, with an empty list.
			if (list != null && list.Count > 0) {
				GKView.AllianceGiftVO.GiftItem data;
				foreach (GKServer.ApiAllianceGiftVO item in list) {
					data = new GKView.AllianceGiftVO.GiftItem();
					data.Seed(item);
					updateList.Add(data);
				}
			}
			
			callBack(updateList);
		});
	}
	
	public void OpenAllianceGift(AllianceGiftListItem item, Action<AllianceGiftVO.GiftItem> callBack, Action<List<long[]>> resourceBack)
	{
		NetProxy.Instance.OnOpenAllianceGift(item.item.id, delegate(GKServer.ReceiveOpenAllianceGiftVO receive) {
			// If the list item or its icon is gone, the reply is ignored and callBack is never
			// called. resourceBack is passed straight to NetProxy.
			if (item != null && item.ico != null) {
				if (receive.inventory != null) {
					var pos = item.ico.transform.position;
					var rewards = new GKServer.ApiReceiveRewardsVO();
					rewards.inventory = receive.inventory;
					var changes = GameRewardsProxy.Instance.GetChangeRewards(rewards);
					SendNotification(new OpenRewardsEffectNotication(pos, rewards, changes));
				}
				var gift = new AllianceGiftVO.GiftItem();
				gift.Seed(receive.alliance_gift);
				callBack(gift);
			}
		}, resourceBack);
	}
	
	public void ClearAllianceGift(long id, Action<List<long>> callBack) {
		NetProxy.Instance.OnClearAllianceGift(id, delegate(object ids) {
			List<long> ls = new List<long>();
			// Any reply that is not a List<long> gives an empty list.
			if (ids is List<long>) {
				ls = ids as List<long>;
			}
			callBack(ls);
		});
	}
	
	public void ClearAllAllianceGift(Action<List<long>> callBack) {
		NetProxy.Instance.OnClearAllAllianceGift(delegate(object ids) {
			List<long> ls = new List<long>();
			if (ids is long[][]) {
				// Only the first row of the jagged array holds the cleared ids.
				foreach (long i in (ids as long[][])[0]) {
					ls.Add(i);
				}
			}
			callBack(ls);
		});
	}
}
