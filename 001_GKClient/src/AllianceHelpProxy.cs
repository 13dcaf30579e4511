using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Proxy for alliance help requests; fetched lists are cached here and replaced wholesale on each
/// refresh.
/// </summary>
public class AllianceHelpProxy : SELSAVIO.MVC.Proxy
{
	public const string NAME = "AllianceHelpProxy";
	List<AllianceHelpVO> _helpList;
	List<AllianceHelpVO> _otherHelpList;
	bool haveIco = false;

	public AllianceHelpProxy() : base(NAME,null)
	{
	}

	public override void OnRegister ()
	{
	}
	
	public override void OnRemove ()
	{
	}

	public static AllianceHelpProxy Instance
	{
		get
		{
			return GKFacade.Instance.RetrieveProxy(NAME) as AllianceHelpProxy;
		}
	}

	/// <summary>
	/// Created lazily so callers get an empty list, never null, before the first fetch.
	/// </summary>
	public List<AllianceHelpVO> otherHelpList
	{
		get
		{
			if(_otherHelpList == null)
			{
				_otherHelpList = new List<AllianceHelpVO>();
			}
			return _otherHelpList;
		}
	}

	public List<AllianceHelpVO> helpList
	{
		get
		{
			if(_helpList == null)
			{
				_helpList = new List<AllianceHelpVO>();
			}
			return _helpList;
		}
	}

	/// <summary>
	/// True when the worker already asked for help, or when the player has no alliance (allianceID
	/// 0 or below), so callers treat both as "cannot send".
	/// </summary>
	public bool HaveSendHelp(GKClient.Worker worker)
	{
		return worker.forHelp != 0 || PlayerProxy.Instance.allianceID <= 0;
	}

	public void SendAllianceHelp(long workerId,Action callback =null,Action error = null)
	{
		NetProxy.Instance.RequestTimeQuestHelp(workerId,PlayerProxy.Instance.allianceID,callback,error);
	}

	/// <summary>
	/// Setting this always posts a notification, even when the value is unchanged.
	/// </summary>
	public bool ShowIco{
		get{return haveIco;}
		set{	
			haveIco = value;
			SendNotification(new ShowUINoticeNotication(haveIco));
		}
	}


	public void GetAllianceHelpList(Action <GKServer.ReceiveAllianceHelpListVO> callBack =null)
	{
		NetProxy.Instance.GetAllianceHelpList(PlayerProxy.Instance.allianceID,(receive)=>
			{
				// Both lists are rebuilt before the callback runs, so the callback sees the fresh
				// data; otherHelpList holds only entries not marked isSelf.
				_helpList = GetHelps(receive.list);
				if(_helpList != null)
				{
					_otherHelpList = _helpList.FindAll((AllianceHelpVO vo)=>{
						return !vo.isSelf;
					});
				}
				if(callBack != null)
				{
					callBack(receive);
				}
			});
	}

	public void HelpMembers(long workerId,Action callBack)
	{
		NetProxy.Instance.HelpAllianceMembers(workerId,()=>{
			callBack();
			ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.alliancehelp.helpsucc"),"common_help");
		} );
	}

	public void HelpAll(Action callBack)
	{	
		NetProxy.Instance.HelpAll(PlayerProxy.Instance.allianceID,
			()=>{callBack();
			ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.alliancehelp.helpsucc"),"common_help");
		});
	}

	/// <summary>
	/// A null list gives an empty result rather than null.
	/// </summary>
	public List<AllianceHelpVO> GetHelps(List<GKServer.ApiAllianceHelpListVO> list)
	{
		List<AllianceHelpVO> ret = new List<AllianceHelpVO>();
		if(list != null)
		foreach (var element in list) {
			var helpVO = new AllianceHelpVO();
			helpVO.avatarPath =  PlayerProxy.Instance.getIcoPath(element.player_avatar);
			helpVO.playerId = element.player_id;
			helpVO.name = element.player_name;
			helpVO.current = element.help_count;
			helpVO.total = element.max_help_count;
			helpVO.workerId = element.id;
			helpVO.jw_type = element.jw_type;
			helpVO.jw_subtype =element.jw_subtype;
			helpVO.content = element.jw_content;
			ret.Add(helpVO);
		}
		return ret;
	}
}
