/*
 * Fills one row of a choice list from a three-int reward entry. SetData picks one of two layouts
 * from the entry's first value, then sets the count label, the selection mark and the alternating
 * row background; OnClickSelect sends the stored row index to parent objects.
 */
using System;
using UnityEngine;

public class ChooseItem : ViewListItem
{
	public static string TypeName = "ChooseItem";
	public UITexture icon;
	public UITexture icon_quality;
	public UISprite res;
	public UILabel lblNum;
	public UILabel lblName;
	public UISprite odd;
	public UISprite even;
	public GameObject selected;

	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

	public int index { get; set; }

	public void SetData(int[] item, int count, int i, int selectedIndex)
	{
		// The entry holds a type, an id and a per-unit amount. The shown total is that amount
		// times count: item[2] = 3 and count = 2 give a label of "6  x".
		int listType = item[0];
		int itemID = item[1];
		int totalCount = item[2] * count;

		index = i;
		selected.SetActive(i == selectedIndex);

		// Type 1 shows a texture icon with a quality background, and type 2 shows a resource
		// sprite with a wider number label. Any other type value leaves the layout as it was and
		// only refreshes the number and background.
		if(listType == 1) 
		{
			icon.gameObject.SetActive(true);
			res.gameObject.SetActive(false);

			lblName.transform.localPosition = new Vector3(140, -35, 0);
			lblName.width = 288;
			
			lblNum.transform.localPosition = new Vector3(70, -35, 0);
			lblNum.width = 64;

			GKClient.ItemVO itemVO = new GKClient.ItemVO(itemID, totalCount);
			lblName.text = itemVO.name;
			ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), receive=>
			{
				icon.mainTexture = receive;
			}, gameObject);
			
			if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
				icon.transform.localScale = new Vector3(-1, 1, 1);
			}
			
			icon_quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(itemVO);
			icon_quality.color = Utils.getQualityColor(itemVO.quality);
		}
		else if(listType == 2)
		{
			icon.gameObject.SetActive(false);
			res.gameObject.SetActive(true);
			
			lblName.transform.localPosition = new Vector3(230, -35, 0);
			lblName.width = 198;
			
			lblNum.transform.localPosition = new Vector3(160, -35, 0);
			lblNum.width = 154;
			
			lblName.text = Utils.getResourceTypeName(itemID);
			res.spriteName = ResourceManager.Instance.GetResourceIco((ResourceConstants)itemID);
			
			if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
				res.transform.localScale = new Vector3(-1, 1, 1);
			}
		}
		
		lblNum.text = totalCount + "  x";

		// Odd indexes turn on the even sprite: row 3 shows even, row 4 shows odd.
		if((i & 1) != 0)
		{
			odd.gameObject.SetActive(false);
			even.gameObject.SetActive(true);
		}
		else
		{
			odd.gameObject.SetActive(true);
			even.gameObject.SetActive(false);
		}
	}

	public void OnClickSelect()
	{
		SendMessageUpwards("OnSelect", index);
	}
}
