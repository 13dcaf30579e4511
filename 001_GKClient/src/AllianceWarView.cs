using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;

/// <summary>
/// The rally lists of the alliance war window: the alliance's attacks (MyRallyList) or the
/// rallies against it (AllianceRallyList), by type. The list is fetched again when the page shows
/// and when a row's timer runs out; a row opens the rally's details, its target icon the map
/// there.
/// </summary>
[ContentID("alliancewarview_content")]
public class AllianceWarView : GKContent
{
	public enum WarView
	{
		MyRallyList = 1,
		AllianceRallyList = 2,
		RallyHistory = 3,
	}

	public GKListView listView;
	public AllianceWarItem itemTemplate;
	public UISprite empty;

	private int _type;
	private List<AllianceWarItemVO> items = new List<AllianceWarItemVO>();

	public int type
	{
		get { return _type; }
		set
		{
			_type = value;
			Refresh();
		}
	}

	public void Awake()
	{
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
	}

	public void OnEnable()
	{
		refreshRallyList();
	}

	/// <summary>
	/// Reached through SendMessageUpwards from AllianceWarItem when a rally's time is up.
	/// </summary>
	public void refreshRallyList()
	{
		NetProxy.Instance.OnGetHallofwarRallyList(() =>
		{
			if (this != null && gameObject.activeInHierarchy)
				Refresh();
		});
	}

	private void Refresh()
	{
		items.Clear();
		GKServer.HallofwarRallyListResponseVO response = AllianceProxy.Instance.RallyListResponse;
		if (response != null)
		{
			if (_type == (int)WarView.MyRallyList && response.rally_attack != null)
			{
				foreach (var rally in response.rally_attack)
				{
					AllianceWarAttackItemVO vo = new AllianceWarAttackItemVO();
					vo.Seed(rally);
					items.Add(vo);
				}
			}
			else if (_type == (int)WarView.AllianceRallyList && response.rally_defend != null)
			{
				foreach (var rally in response.rally_defend)
				{
					AllianceWarDefendItemVO vo = new AllianceWarDefendItemVO();
					vo.Seed(rally);
					items.Add(vo);
				}
			}
		}
		empty.gameObject.SetActive(items.Count == 0);
		listView.gameObject.SetActive(items.Count > 0);
		if (items.Count > 0)
			listView.ReloadData();
	}

	IListItem GetItems(GKListView listView, int index)
	{
		AllianceWarItem item = listView.DequeueReusableItem(AllianceWarItem.TypeName) as AllianceWarItem;
		if (item == null)
		{
			item = listView.CreateNewItem(itemTemplate) as AllianceWarItem;
			item.initUI();
		}
		item.initData(items[index]);
		return item;
	}

	int GetTotal(GKListView listView)
	{
		return items.Count;
	}

	/// <summary>
	/// Reached through SendMessageUpwards from AllianceWarItem.
	/// </summary>
	public void clickWarRallyItem(AllianceWarItemVO vo)
	{
		window.ShowContent("alliancewarrallyview_content", vo);
	}

	/// <summary>
	/// Reached through SendMessageUpwards from AllianceWarItem with the target's {x, y}.
	/// </summary>
	public void clickDefenseIco(int[] pos)
	{
		window.CloseWindow();
		Facade.Instance.SendNotification(new SearchMapNotification(pos[0], pos[1], ServerProxy.Instance.GetKingDomByWorldCoord(pos[0], pos[1])));
	}
}
