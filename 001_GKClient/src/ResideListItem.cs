/*
 * Fills one residence report entry: title, a clickable map coordinate, time, total troop count,
 * and a grid of troop cells placed two per row. After the rows are built, it grows the background
 * and border to fit them. It then reports the entry's final height through OnHeightChange after a
 * short delay, so the owning list can lay entries out.
 */
using UnityEngine;
using GKClient;
using System.Collections.Generic;
using SELSAVIO.I18N;

public class ResideListItem : ViewListItem {
	public static string TypeName="ResideListItem";
	public UISprite bg;
	public UISprite border;
	public UILabel lblTitle;
	public LinkButton linkCoord;
	public UILabel lblTime;
	public UILabel lblTotal;
	public UISprite lblTotalBg;
	public UILabel lblTroopNum;
	public ScoutDefenseDoubleTroopItem itemTemplate;
	public UIGrid grid;

	private List<TroopVO>  troopList;
	private ResideContent content;
	private float itemHeight;
	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

	public void Awake(){
		
	}

	public void SetData(ResideContent content){
		this.content = content;
		this.lblTitle.text = content.subTitle;
		linkCoord.SetLinkText(content.x,content.y,-1);
		linkCoord.OnLinkHandler += OnLinkHandler;
		lblTime.text = content.formatTime ();

		lblTotal.text = I18n.T("common.totaltroops");
		lblTroopNum.text = content.troopcount;
		lblTotalBg.width = lblTotal.width + 75;

		troopList = content.troops;
		int troopNum = troopList.Count;
		// Each row holds two troops. For example, 5 troops give CeilToInt(2.5) = 3 rows, and the
		// last row has only a left cell, because its right cell is hidden below.
		int max = Mathf.CeilToInt ((float)troopNum / 2);
		for (int i = 0; i < max; i++){
			ScoutDefenseDoubleTroopItem item = GameObject.Instantiate(itemTemplate) as ScoutDefenseDoubleTroopItem;
			grid.AddChild(item.transform);
			item.transform.localScale = Vector3.one;

			int leftindex = i * 2;
			item.left.SetData(troopList[leftindex],false);
			int rightIndex = i * 2 + 1;
			bool shouldActive = rightIndex < troopList.Count;
			if (shouldActive) {
				item.right.SetData (troopList [rightIndex],false);
			}
			item.right.gameObject.SetActive (shouldActive);
		}
		if (max >= 1) {
			// 216 is the height for one row, and each extra row adds one grid cell height. For
			// example, three rows with cellHeight 100 give 216 + 200 = 416. With no troops, the
			// prefab heights stay as they are.
			bg.height = 216 + (int)grid.cellHeight * (max - 1);
			border.height = 216 + (int)grid.cellHeight * (max -1);
		}
		itemHeight = border.height + 55;

		Vector3 tempLinkPos = linkCoord.transform.localPosition;
		// Places the coordinate link 10 units past the end of the title, using the width the title
		// label has after its text was set.
		tempLinkPos.x = lblTitle.transform.localPosition.x + lblTitle.width + 10;
		linkCoord.transform.localPosition = tempLinkPos;

		// The height is reported 0.2 seconds later through Invoke, and updateheight cancels any
		// other pending call to itself.
		Invoke ("updateheight",0.2f);
	}

	public event System.Action<int> OnHeightChange;
	private void updateheight()
	{
		OnHeightChange ((int)itemHeight);
		CancelInvoke ("updateheight");
	}

	void OnLinkHandler (int x,int y,int kingdomID)
	{
		MapProxy.Instance.SafeGoToMap (x, y);
	}
}
