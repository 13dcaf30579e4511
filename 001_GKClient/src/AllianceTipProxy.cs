using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// The red-dot counts of the alliance (rallies, help requests, members, gifts, comments,
/// territory buildings) as the server sent them, keyed by AllianceTipConstants. Each change is
/// announced with "update_notice_tip".
/// </summary>
public class AllianceTipProxy : Proxy
{
	public const string NAME = "AllianceTipProxy";
	public const string UPDATE_NOTICE_TIP = "update_notice_tip";

	private readonly Dictionary<int, int> _tips = new Dictionary<int, int>();

	/// <summary>
	/// The alliance the counts belong to; -1 while none are held.
	/// </summary>
	private long _allianceId = -1;

	public AllianceTipProxy()
		: base(NAME, null)
	{
	}

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

	public static AllianceTipProxy Instance
	{
		get
		{
			return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as AllianceTipProxy;
		}
	}

	/// <summary>
	/// Asks the server for every count of the player's alliance; without an alliance the counts go.
	/// </summary>
	public void GetTipList()
	{
		long allianceId = PlayerProxy.Instance.allianceID;
		if (allianceId > 0)
		{
			NetProxy.Instance.GetTipList(allianceId);
		}
		else
		{
			ClearTips();
		}
	}

	/// <summary>
	/// Asks the server again for the count of one kind, after a push notice about it.
	/// </summary>
	public void UpdateAllianceTip(AllianceTipConstants type)
	{
		long allianceId = PlayerProxy.Instance.allianceID;
		if (allianceId > 0)
		{
			NetProxy.Instance.GetTipByType(allianceId, (int)type);
		}
	}

	/// <summary>
	/// Keeps the counts of the reply (keys are the type ids); kinds the reply leaves out keep theirs.
	/// </summary>
	public void SeedAllianceTip(Dictionary<string, int> tips)
	{
		long allianceId = PlayerProxy.Instance.allianceID;
		if (allianceId != _allianceId)
		{
			_tips.Clear();
			_allianceId = allianceId;
		}
		if (tips != null)
		{
			foreach (var kv in tips)
			{
				int type;
				if (int.TryParse(kv.Key, out type))
				{
					_tips[type] = kv.Value;
				}
			}
		}
		SendNotification(new DefaultNotication(UPDATE_NOTICE_TIP));
	}

	public int GetTipCountByType(long allianceId, AllianceTipConstants type)
	{
		int count;
		if (allianceId != _allianceId || !_tips.TryGetValue((int)type, out count))
		{
			return 0;
		}
		return count;
	}

	public bool HaveTips
	{
		get
		{
			if (_allianceId != PlayerProxy.Instance.allianceID)
			{
				return false;
			}
			foreach (int count in _tips.Values)
			{
				if (count > 0)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Opening the comments counts them as read.
	/// </summary>
	public void UpdateReadCommmentCount()
	{
		_tips[(int)AllianceTipConstants.COMMENTS] = 0;
		SendNotification(new DefaultNotication(UPDATE_NOTICE_TIP));
	}

	/// <summary>
	/// Drops every count, when the player leaves the alliance.
	/// </summary>
	public void ClearTips()
	{
		_tips.Clear();
		_allianceId = -1;
		SendNotification(new DefaultNotication(UPDATE_NOTICE_TIP));
	}
}
