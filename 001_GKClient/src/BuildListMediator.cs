/*
 * Builds the list of buildings that can be placed in one city slot. OnCreate parses the slot id
 * from its data once, binds the list view's row delegates, and fills the list. Candidates come
 * from the building table and are filtered by location: slots below 100 use location 0 and others
 * location 1. For location 0, types already built or being built by a busy worker are skipped.
 * Slot 15 and type 21 are paired exclusively. The result is sorted by order and reloaded, and it
 * is rebuilt whenever "UpdateBuildingNotication" arrives.
 */
using System;
using System.Collections.Generic;

public class BuildListMediator : GKContentMediator
{
	public const string NAME = "BuildListMediator";
	
	private int slotId = -1;
	
	private List<GKClient.BuildingVO> buildList = new List<GKClient.BuildingVO>();
	
	public List<GKClient.BuildingVO> BuildingVOList
	{
		// Returns a copy, so callers cannot change the list that backs the rows.
		get { return new List<GKClient.BuildingVO>(buildList); }
	}
	
	public BuildListMediator(object viewComponent) : base(NAME, viewComponent) {
	}

	public GDSManager GDSManager
	{
		get { return Facade.RetrieveProxy("GDSManager") as GDSManager; }
	}
	
	public BuildList BuildList
	{
		get { return ViewComponent as BuildList; }
	}

	public override void OnRegister ()
	{
		base.OnRegister ();

		BuildList.OnInfoHandler += OnInfoHandler;
		BuildList.OnBuildHandler += OnBuildHandler;
	}

	private void OnBuildHandler(GKClient.BuildingVO obj)
	{
		BuildList.window.ShowContent ("buildingdetail", obj);
	}

	private void OnInfoHandler(GKClient.BuildingVO obj)
	{

	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		// slotId is -1 only before the first OnCreate; later calls return here, ignore their data
		// and keep the first slot.
		if (slotId != -1) {
			return;
		}

		SetTitle (SELSAVIO.I18N.I18n.T ("dialogs.buildinglist.title"));

		// data's text must parse as an integer, otherwise int.Parse throws; "15", for example,
		// selects the special slot below.
		slotId = int.Parse (data.ToString ());

		BuildList.list.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		BuildList.list.numOfRows = GetTotalNum;

		UpdateBuildingList ();
	}

	private void UpdateBuildingList()
	{
		buildList.Clear ();
		
		// For example, slot 12 gives location 0 and slot 105 gives location 1.
		int type = slotId < 100 ? 0 : 1;
		
		List <BuildingGDS> gds = GDSManager.Instance.buildingGDS;
		GKClient.BuildingVO vo = null;
		foreach (BuildingGDS item in gds) {
			if (item.LOCATION == type) {
				if (type == 0) {
					// Location 0 allows each type only once: it is skipped if the city already has
					// it or a busy building worker is constructing it.
					if (CityProxy.Instance.City.FindBuildingByType (item.ID) || CityProxy.Instance.GetWorkers (WorkerType.BUILDING)
						.FindAll (delegate(GKClient.Worker w) {
							return w.isBusy && w.buildingWorker != null && w.buildingWorker.b_type == item.ID;
						}).Count > 0) {
						continue;
					}
				}
				
				// Slot 15 offers only type 21, and the loop stops at the first match, so that slot
				// lists at most one entry; every other slot excludes type 21.
				if (slotId == 15 && item.ID == 21) {
					vo = new GKClient.BuildingVO (CityProxy.Instance.City);
					vo.slot = slotId;
					vo.level = 0;
					vo.type_id = item.ID;
					buildList.Add (vo);
					break;
				}
				else if (slotId != 15 && item.ID != 21) {
					vo = new GKClient.BuildingVO (CityProxy.Instance.City);
					vo.slot = slotId;
					vo.level = 0;
					vo.type_id = item.ID;
					buildList.Add (vo);
				}
			}
		}
		
		// Ascending by order; ties return 0, and List.Sort does not keep their original order.
		buildList.Sort (delegate(GKClient.BuildingVO a, GKClient.BuildingVO b) {
			if (a.order > b.order) {
				return 1;
			} else if (a.order < b.order) {
				return -1;
			} else {
				return 0;
			}
		});
		
		BuildList.list.ReloadData ();
	}

	private IListItem ItemForRowAtIndexPath (GKListView listView, int index)
	{
		// Reuses a pooled row when one is free and only creates one from the template otherwise.
		IListItem item = listView.DequeueReusableItem (BuildListItem.TypeName);
		if (item == null)
			item = listView.CreateNewItem (BuildList.itemTemplate) as BuildListItem;

		// index stays in range because numOfRows reports buildList.Count.
		item.Data = buildList [index];
		return item;
	}

	private int GetTotalNum (GKListView listView)
	{
		return buildList.Count;
	}

	#region Notification
	public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>> () {
			{"UpdateBuildingNotication", UpdateBuilding},		// 建筑升级
		};
	}

	private void UpdateBuilding(SELSAVIO.MVC.INotification noti)
	{
		UpdateBuildingList ();
	}
	#endregion
}
