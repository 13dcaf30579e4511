using UnityEngine;
using GKClient;

/// <summary>
/// One item of an "obtained" list (the market's details page): icon, quality frame, name and
/// count. index is the row's place in the list.
/// </summary>
public class ObtainItem : ViewListItem
{
	public static string TypeName = "ObtainItem";

	public UITexture icoItem;
	public UITexture qualityTexture;
	public UILabel lblName;
	public UILabel lblNumber;

	public override string Type
	{
		get { return TypeName; }
	}

	public void SetData(ItemVO item, int index)
	{
		ItemIndex = index;
		ItemProxy.Instance.loadItemIconTexture2D(item.getIcoPath(), (Texture2D receive) =>
		{
			icoItem.mainTexture = receive;
		}, gameObject);
		qualityTexture.mainTexture = ItemProxy.Instance.loadIcoBGTexture(item);
		qualityTexture.color = Utils.getQualityColor(item.quality);
		lblName.text = item.name;
		lblNumber.text = "x" + item.count.FormatWithComma();
	}
}
