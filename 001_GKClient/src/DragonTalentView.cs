/*
 * Tab page listing the talents of every dragon the dragon proxy holds, in a grid of reusable item
 * views. UpdateData rebuilds the talent list and fills items, creating new ones from the prefab
 * only when the pool is short. Then it toggles between the grid and an empty-state group and
 * refreshes the horizontal shadow. Item buttons reach the private Use/Goto methods through
 * SendMessageUpwards, and these forward to handler fields that the mediator subscribes.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;

[SELSAVIO.MVC.Register(typeof(DragonTalentViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentIDAttribute("dragon_talent_content")]
public class DragonTalentView : GKContent
{
	public int tab;
	/// <summary>
	/// Plain delegate fields, not events, so the mediator attaches with += directly.
	/// </summary>
	public Action<DragonTalentVO> OnUseTalentHandler;
	public Action<DragonTalentVO> OnGotoTalentHandler;
	
	public UILabel helperDesc;
	public UIGrid grid;
	public GameObject unlockGroup;
	public UILabel lblUnlockDesc;
	public GKListViewShadow shadow;
	public DragonTalentViewItem talentItemPrefab;

	private List<DragonTalentVO> talentList = new List<DragonTalentVO>();
	private List<DragonTalentViewItem> itemList = new List<DragonTalentViewItem>();

	void Awake()
	{
		helperDesc.text = I18n.T("dialog.dragontalent.desc");
		lblUnlockDesc.text = string.Empty;

		//shadow calculate ,set delegates
		shadow.GetLeftItemX = GetLeftItemX;
		shadow.GetRightItemX = GetRightItemX;
		shadow.GetRightItemWidth = GetRightItemWidth;
	}
	/// <summary>
	/// Updates the data.
	/// </summary>
	public void UpdateData()
	{
		if (talentList.Count > 0) {
			talentList.Clear();
		}
		List<DragonVO> list = DragonProxy.Instance.dragonList;
		foreach (DragonVO vo in list) {
			talentList.AddRange (vo.TalentList);
		}

		// Items are pooled by index: existing ones are refilled and only extra slots are
		// instantiated and added to the grid.
		for (int i = 0; i < talentList.Count; i++) {
			DragonTalentViewItem item = null;
			if (i < itemList.Count) {
				item = itemList [i];
			} else {
				item = GameObject.Instantiate (talentItemPrefab);
				item.transform.parent = this.transform;
				ExtraMethods.Reset (item.transform);
				grid.AddChild (item.transform);
				itemList.Add (item);
			}
			item.SetData (talentList [i]);
		}
		UpdateUI ();

		shadow.UpdateShadow ();
	}

	private void UpdateUI ()
	{
		if (talentList.Count == 0) {
			ShowEmpty ();
		} else {
			ShowContent ();
		}
	}

	private void ShowEmpty() {
		grid.gameObject.SetActive (false);
		unlockGroup.gameObject.SetActive (true);
	}

	private void ShowContent() {
		grid.gameObject.SetActive (true);
		unlockGroup.gameObject.SetActive (false);
	}

	/// <summary>
	/// Reached by name through SendMessageUpwards from DragonTalentViewItem.ClickUse.
	/// </summary>
	private void UseDragonTalent(DragonTalentVO vo) {
		OnUseTalentHandler (vo);
	}

	private void GotoDragonTalent(DragonTalentVO vo) {
		OnGotoTalentHandler (vo);
	}

	/// <summary>
	/// Both the left and right edges are taken from the first grid child's x.
	/// </summary>
	private float GetLeftItemX() {
		return grid.GetChild(0).localPosition.x;
	}
	
	private float GetRightItemX() {
		return grid.GetChild(0).localPosition.x;
	}
	
	private float GetRightItemWidth() {
		// Ceiling of talents per line: for example, 7 talents at 3 per line give 2 plus 1, which
		// is 3 columns of cellWidth.
		int lineCount = talentList.Count / grid.maxPerLine;
		if (talentList.Count % grid.maxPerLine !=0) {
			lineCount ++;
		}
		return grid.cellWidth * lineCount;
	}
}
