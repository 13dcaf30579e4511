using System;
using UnityEngine;
using GKClient;

/// <summary>
/// One item found while gathering, in a gathering report's item strip: icon, quality frame and
/// count. A vertical drag on it is handed to the report list through DragHandler.
/// </summary>
public class GatheringItem : MonoBehaviour
{
	public UITexture icoItem;
	public UITexture qualityTexture;
	public UILabel lblNumber;

	public event Action<Vector2> DragHandler;

	public void SetData(ItemVO item)
	{
		ItemProxy.Instance.loadItemIconTexture2D(item.getIcoPath(), (Texture2D receive) =>
		{
			icoItem.mainTexture = receive;
		}, gameObject);
		qualityTexture.mainTexture = ItemProxy.Instance.loadIcoBGTexture(item);
		qualityTexture.color = Utils.getQualityColor(item.quality);
		lblNumber.text = "x" + item.count;
	}

	public void OnDrag(Vector2 delta)
	{
		if (DragHandler != null)
			DragHandler(delta);
	}
}
