/*
 * Scrollable list of alliance flags. SetData sorts the territory's flag list and reloads a
 * GKListView whose row count and row factory are the two callbacks wired in Awake. Rows report
 * clicks back through SendMessageUpwards. A place click reaches OnPlaceFlagHandler, which raises
 * it on to the mediator as OnPlaceCityHandler, and a coordinate click reaches clickflagcoord,
 * which closes the window.
 */
using System;
using UnityEngine;
using SELSAVIO;
using System.Collections.Generic;

[RequireComponent(typeof (__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof (AllianceTerritoryFlagMediator))]
[ContentID("alliance_territory_flag_content")]
public class AllianceTerritoryFlag : GKContent {

	public GKListView listView;
	public AllianceTerritoryFlagListItem itemTemplate;
	public event Action<GKClient.AllianceBuildingVO> OnPlaceCityHandler;
	private AllianceTerritoryVO vo;
	private List<GKClient.AllianceBuildingVO> flags;
	public GameObject indicator;

	public void Awake()
	{
		this.listView.numOfRows = new GKListView.NumOfRows (this.GetTotal);
		this.listView.itemForRowAtIndexPath = new GKListView.GetItem (GetItems);
	}

	public void SetData(AllianceTerritoryVO vo)
	{
		this.vo = vo;
		// This is the territory's own list object, so sorting reorders vo.flags in place.
		this.flags = vo.flags;
		// Unplaced flags sort before placed ones, and within each group damaged flags come before
		// intact ones. The resulting order is unplaced damaged, unplaced intact, placed damaged,
		// placed intact.
		this.flags.Sort (delegate(GKClient.AllianceBuildingVO a, GKClient.AllianceBuildingVO b) {

			if(a.HavePlace == true && b.HavePlace == false)
			{
				return 1;
			}
			if(a.HavePlace == false && b.HavePlace == true)
			{
				return -1;
			}
			if(a.IsDamaged == true && b.IsDamaged == false)
			{
				return -1;
			}
			if(a.IsDamaged == false && b.IsDamaged == true)
			{
				return 1;
			}
			return 0; 
			
		});
		this.listView.ReloadData ();
		this.listView.ResetPosition ();
	}

	public IListItem GetItems(GKListView listView, int index)
	{
		// Reuses a recycled row when the list has one and builds a new row from the template
		// otherwise. Every row is then refilled for its index.
		AllianceTerritoryFlagListItem cell = listView.DequeueReusableItem (AllianceTerritoryFlagListItem.TypeName) as AllianceTerritoryFlagListItem;

		if (cell == null) {
			
			cell = listView.CreateNewItem (itemTemplate) as AllianceTerritoryFlagListItem;
			
		}
		
		cell.SetData (this.vo, this.flags [index]);
		
		return cell;
	}

	private int GetTotal(GKListView listView)
	{
		return this.flags.Count;
	}

	public void OnPlaceFlagHandler(GKClient.AllianceBuildingVO building) {
		if (this.OnPlaceCityHandler != null) {
			this.OnPlaceCityHandler(building);
		}
	}

	public void clickflagcoord(GKClient.AllianceBuildingVO building) {
		this.window.CloseWindow ();
	}
}
