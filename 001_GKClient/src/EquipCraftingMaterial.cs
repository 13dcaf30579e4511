/*
 * A grid cell for an item, with an icon, a quality background tinted by quality, a formatted count
 * and a selection marker. initUI finds the "number" and "select" children once and logs an error
 * when one is missing. setData then fills the cell, so setNumber and setSelect need initUI to have
 * run first.
 */
using GKClient;
using UnityEngine;

public class EquipCraftingMaterial : GridItem
{
	public UITexture qualityTexture;

	private UILabel number;

	private Transform select;

	private ItemVO itemVO;

	public override void initUI(Transform parent)
	{
		base.initUI(parent);
		if (number == null)
		{
			Transform transform = body.transform.Find("number");
			if (transform != null)
			{
				number = (transform.GetComponent(typeof(UILabel)) as UILabel);
			}
			if (transform == null || number == null)
			{
				Debug.LogError("-----Can't find child 'number' in PlayerItem!");
			}
		}
		if (select == null)
		{
			select = base.transform.Find("select");
			if (select == null)
			{
				Debug.LogError("-----Can't find child 'select' in PlayerItem!");
			}
		}
	}

	public void setData(Transform parent, GKClientVO clientVO)
	{
		base.gameObject.SetActive(value: true);
		itemVO = (ItemVO)clientVO;
		// The object name and Id both come from the item id; setQuality reads Id, so it runs
		// afterwards.
		base.gameObject.name = itemVO.id.ToString();
		Id = itemVO.id;
		// The icon arrives through a callback and is applied by setIco.
		ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), delegate(Texture2D receive)
		{
			setIco(receive);
		}, base.gameObject);
		setQuality();
		setNumber(itemVO.count);
		setSelect(isSelect: false);
	}

	public void setNumber(int number)
	{
		this.number.text = ExtraMethods.FormatWithComma(number);
	}

	public void setSelect(bool isSelect)
	{
		select.gameObject.SetActive(isSelect);
	}

	public void setQuality()
	{
		qualityTexture.mainTexture = (Texture)ItemProxy.Instance.loadIcoBGTexture(Id);
		qualityTexture.color = Utils.getQualityColor(itemVO.quality);
	}

	public void onClick()
	{
		// Sends the id as a string to a clickItem handler on a parent object.
		SendMessageUpwards("clickItem", Id.ToString());
	}
}
