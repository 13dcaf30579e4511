/*
 * Runs the alliance block list screen, built from two AllianceBlackRank sections: ranks[0] holds
 * players and ranks[1] holds alliances. On creation the mediator initialises the view with the
 * alliance id and asks BlockListProxy for the list. GET_ALLIANCE_BLACK_LIST then fills both
 * sections. An unblock click travels from the item through OnUnBlock and OnUnBlockHandler to the
 * mediator, which sends a delete request. REFRESH_ALLIANCE_BLACK_LIST then removes the matching
 * entry and shows a toast. After each size change setRanksTransform stacks the sections again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;

using GKServer;

[ContentID("alliance_block_list")]
[RequireComponent(typeof (__RegisterMediator))]
[RegisterAttribute(typeof(AllianceBlockListMediator))]
public class AllianceBlockList : GKContent
{
	public long AllianceID;

	private const int LINE_SPACE = 4;

	/// <summary>
	/// The order is fixed: the update and delete paths index 0 as players and 1 as alliances.
	/// </summary>
	public AllianceBlackRank[] ranks;
	public UILabel playerRankName;
	public UILabel allianceRankName;


	public event Action<AllianceUnBlock> OnUnBlockHandler;

	public void initData( long data)
	{
		AllianceID = data;
		playerRankName.text = I18n.T("alliance.block.players");
		allianceRankName.text = I18n.T("alliance.block.alliances");
		for(int i = 0; i < ranks.Length; ++i)
		{
			// Every section starts collapsed before any data arrives.
			ranks[i].initData();
		}
	}
	public void UpdateAllianceBlackList(List<ApiBlackList_player> _playerList, List<ApiBlackList_alliance> _AllianceList)
	{
		ranks[0].setPlayerData(_playerList);
		ranks[1].setAllianceData(_AllianceList);

		// Section heights may have changed, so the sections are stacked again.
		setRanksTransform();
	}

	public void DeleteBlackData(ApiAddOrDeleteBlackResponse response)
	{
		// Only responses on channel 2 for this view's alliance are handled; others leave the view
		// untouched.
		if(response.channel == 2 && response.uid == AllianceID)
		{
			if(response.subchannel == (int)BLACK_LIST_SUBCHANNEL.ALLIANCE_ALL)
			{
				// Entries are matched by blockid. If none matches, nothing is toasted or removed,
				// but the sections are still stacked again.
				var alliance = ranks[1].AllianceList.Find(m=>m.blockid == response.blockid);
				if(alliance != null)
				{
					string allianceName = string.Format("({0})", alliance.alliance_tag) + alliance.alliance_name;
					ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.blacklist.unlock"), I18n.T("common.alliance"), allianceName)
					                                  , "common_tanhao");
					// The entry is removed from the list first, because refreshData recounts from
					// that list.
					ranks[1].AllianceList.Remove(alliance);
					ranks[1].refreshData();
				}
			}
			if(response.subchannel == (int)BLACK_LIST_SUBCHANNEL.ALLIANCE_PLAYER)
			{
				var player = ranks[0].PlayerList.Find(m=>m.blockid == response.blockid);
				if(player != null)
				{
					ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.blacklist.unlock"),  I18n.T("common.lord"), player.player_name)
					                                  , "common_tanhao");
					ranks[0].PlayerList.Remove(player);
					ranks[0].refreshData();
				}
			}
			setRanksTransform();
		}
	}

	public void OnClickPlayer()
	{
		ranks[0].onClickTitle();
		setRanksTransform();
	}

	public void OnClickAlliance()
	{
		ranks[1].onClickTitle();
		setRanksTransform();
	}

	/// <summary>
	/// Stacks the sections top-down, each starting 4 units below the previous one's height. For
	/// example, a first height of 60 places the second at -64.
	/// </summary>
	void setRanksTransform()
	{
		float position = 0f;
		for(int i = 0; i < ranks.Length; ++i)
		{
			ranks[i].transform.localPosition = new Vector3(0, position, 0);
			position -= ranks[i].getHeight() + LINE_SPACE;
		}
	}

	/// <summary>
	/// Reached by SendMessageUpwards from AllianceBlockItem.OnClick and passed on to the mediator.
	/// </summary>
	void OnUnBlock(AllianceUnBlock data)
	{
		if(OnUnBlockHandler != null)
		{
			OnUnBlockHandler(data);
		}

	}
}

public class AllianceBlockListMediator : GKContentMediator
{
	public new const string NAME = "AllianceBlockListMediator";
	
	public AllianceBlockListMediator (object viewComponent) : base(NAME, viewComponent)
	{
		
	}

	public override void OnRegister ()
	{
		// Subscribing here and unsubscribing in OnRemove means a removed mediator stops receiving
		// unblock clicks.
		AllianceBlockList.OnUnBlockHandler += onUnBlock;
		base.OnRegister ();
	}

	public override void OnRemove ()
	{
		AllianceBlockList.OnUnBlockHandler -= onUnBlock;
		base.OnRemove ();
	}

	private BlockListProxy BlockListProxy
	{
		get
		{
			// The proxy is looked up by name on each access.
			return Facade.RetrieveProxy("BlockList") as BlockListProxy;
		}
	}

	protected override void OnCreate(object data)
	{
		base.OnCreate (data);
		SetTitle(I18n.T("alliance.blacklist"));
		// The data must be a boxed long; unboxing a boxed int, for example, throws
		// InvalidCastException.
		long allianceID = (long)data;
		AllianceBlockList.initData(allianceID);
		// The view is initialised before the request, so both sections exist and are collapsed
		// when the response arrives.
		BlockListProxy.OnGetAllianceBlackList(allianceID);
	}

	void onUnBlock(AllianceUnBlock data)
	{
		// Sends the row's subchannel and block id with the current alliance id; DeleteBlackData
		// later checks the response's uid against that same id.
		BlockListProxy.OnDeleteBlackList(data.blockID, (int)BLACK_LIST_CHANNEL.ALLIANCE, data.type, AllianceBlockList.AllianceID);
	}

	void UpdateAllianceBlackList(INotification noti)
	{
		var data = noti as BlackListNotification;
		AllianceBlockList.UpdateAllianceBlackList(data.playerlist, data.alliancelist);
	}

	void DeleteBlack(INotification noti)
	{
		var data = noti as BlackListNotification;
		AllianceBlockList.DeleteBlackData(data.BlackInfo);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		// Extends the base dictionary so the base interests are kept.
		IDictionary<string, Action<INotification>> dictionary = base.ListNotificationInterests();
		dictionary.Add("GET_ALLIANCE_BLACK_LIST", UpdateAllianceBlackList);
		dictionary.Add("REFRESH_ALLIANCE_BLACK_LIST", DeleteBlack);
		return dictionary;
	}

	private AllianceBlockList AllianceBlockList
	{
		get
		{
			return ViewComponent as AllianceBlockList;
		}
	}
}
