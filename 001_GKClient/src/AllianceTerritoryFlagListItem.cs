/*
 * Row for one flag in the flag list. It shows either the building group or a description panel,
 * and records that choice on the flag's IsInfoStatus so a recycled row can restore it. Place and
 * coordinate clicks go up to the parent list through SendMessageUpwards.
 */
using System;
using UnityEngine;
using SELSAVIO;
using I18N = SELSAVIO.I18N.I18n;

public class AllianceTerritoryFlagListItem : ViewListItem {
	public static string TypeName = "AllianceTerritoryFlagListItem";
	public AllianceTerritoryGroup group;
	public GameObject descGroup;
	public UILabel lblWarningTitle, lblDesc;
	private GKClient.AllianceBuildingVO vo;

	public override string Type {
		get { return TypeName; }
	}

	public void Awake()
	{
		this.lblWarningTitle.text = I18N.T ("common.expendalliancecity");
		this.lblDesc.text = I18N.T ("common.allianceflag.desc");
	}

	public void SetData(AllianceTerritoryVO territory, GKClient.AllianceBuildingVO vo)
	{
		this.vo = vo;
		this.group.SetData (territory, vo);
		// Exactly one of the two panels is visible, chosen by the state stored on the flag.
		this.group.gameObject.SetActive (!vo.IsInfoStatus);
		this.descGroup.gameObject.SetActive (vo.IsInfoStatus);
	}

	public void OnInfo()
	{
		// Toggles each panel by reading activeInHierarchy, then UpdateStatus records the new state
		// on the flag.
		this.group.gameObject.SetActive (!this.group.gameObject.activeInHierarchy);
		this.descGroup.gameObject.SetActive (!this.descGroup.gameObject.activeInHierarchy);
		this.UpdateStatus ();
	}

	public void HideInfo()
	{
		this.group.gameObject.SetActive (true);
		this.descGroup.gameObject.SetActive (false);
		this.UpdateStatus ();
	}

	public void OnClickCoord()
	{
		// A click on an unplaced flag is ignored.
		if (vo.HavePlace) {
			MapProxy.Instance.GoToMap(vo.x, vo.y);
			this.SendMessageUpwards ("clickflagcoord", this.vo);
		}
	}

	public void OnPlaceFlag()
	{
		this.SendMessageUpwards ("OnPlaceFlagHandler", this.vo);
	}

	private void UpdateStatus()
	{
		this.vo.IsInfoStatus = this.descGroup.gameObject.activeInHierarchy;
	}

	public void OnWarning()
	{
		GKAlert.Show(I18N.T("alert.warning.no.alliancecity"), "");
	}
}
