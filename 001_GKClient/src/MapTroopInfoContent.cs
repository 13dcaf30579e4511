/*
 * Shows a troop list in a GKListView of MapInfoItem rows. Awake wires the row factory and row
 * count to the list view. setData rebuilds the backing list of MapTabVO and reloads. An optional
 * dragon row comes first, followed by one row per troop.
 */
using SELSAVIO;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class MapTroopInfoContent : MonoBehaviour {

	public MapInfoItem itemTemplate;

	public GKListView listView;
	public UILabel lblTitle;
    public UISprite lblTitleBg;
	public UILabel lblDesc;

	private List<MapTabVO> list;

	public void Awake() {
		listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		listView.numOfRows = HandleNumOfRows;
	}

	/// <summary>
	/// Rows are recycled by type name, and only a missing recycled row creates a new clone of
	/// itemTemplate.
	/// </summary>
	private IListItem ItemForRowAtIndexPath(GKListView listView, int index) {
		MapInfoItem item = listView.DequeueReusableItem(MapInfoItem.TypeName) as MapInfoItem;
		if (item == null) {
			item = listView.CreateNewItem(itemTemplate) as MapInfoItem;
		}
		item.Data = list[index];
		return item;
	}

	private int HandleNumOfRows(GKListView listView) {
		return list == null ? 0 : list.Count;
	}

	public void setData (List<GKClient.TroopVO> troops, string title, string desc, int dragon_type, int dragon_level, string dragon_name) {
		lblTitle.text = title;
        // The title background is kept 70 units wider than the title text.
        lblTitleBg.width = lblTitle.width + 70;
		lblDesc.text = desc;

		list = new List<MapTabVO>();
		// A negative dragon_type means no dragon row. Otherwise num is set to dragon_type, which
		// MapInfoItem uses to load the dragon icon. An empty dragon_name falls back to the type's
		// name.
		if (dragon_type >= 0) {
			string path = DragonProxy.Instance.getDragonIconPath(dragon_type);
            string name = dragon_name;
            if (string.IsNullOrEmpty(dragon_name)) {
                name =  DragonProxy.Instance.getDragonTypeName(dragon_type);
            }
			list.Add(new MapTabVO(path, name, dragon_type, dragon_level));
		}
		foreach (var vo in troops) {
			string path = vo.getTroopIcoPath();

			list.Add(new MapTabVO(path, vo.name, vo.count, vo.Level));
		}

        // The list view is reset to its start before reloading with the new rows.
        listView.ResetPosition();
		listView.ReloadData();
	}
}

public class MapTabVO {
	public string ico;
	public string name;
	public int num;
	/// <summary>
	/// Defaults to -1 when the parameterless constructor is used.
	/// </summary>
	public int level = -1;

	public MapTabVO(){}

	public MapTabVO(string ico, string name, int num, int level) {
		this.ico = ico;
		this.name = name;
		this.num = num;
		this.level = level;
	}
}
