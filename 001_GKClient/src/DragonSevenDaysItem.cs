/*
 * Shows one reward item as an icon, a quality background and a count, and opens a tip with the
 * item's name and description when clicked. SetData must run before OnClick, because the click
 * reads the item stored here.
 */
using SELSAVIO;
using GKClient;
using UnityEngine;

public class DragonSevenDaysItem : MonoBehaviour
{
	public UITexture ico;

	public UITexture quality;

	public UILabel lblCount;

	private ItemVO item;

	public void SetData(ItemVO item)
	{
		this.item = item;
		ItemProxy.Instance.loadItemIconTexture2D(item.getIcoPath(), delegate(Texture2D receive)
		{
			ico.mainTexture = receive;
		}, base.gameObject);
		// Only materials and gems get a tinted quality background. Any other item has the
		// background cleared, so a reused slot keeps no earlier frame.
		if (item.IsMaterial || item.IsGem)
		{
			quality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(item);
			quality.color = Utils.getQualityColor(item.quality);
		}
		else
		{
			quality.mainTexture = null;
		}
		if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			ico.transform.localScale = new Vector3(-1f, 1f, 1f);
			lblCount.transform.localPosition = new Vector3(-40f, lblCount.transform.localPosition.y, lblCount.transform.localPosition.z);
		}
		lblCount.text = item.count.ToString();
	}

	public void OnClick()
	{
		// The tip is placed 50 units above the icon, mapped through the icon's local-to-world
		// matrix, then into screen space of the current UI camera.
		Vector3 localPosition = ico.transform.localPosition;
		localPosition.y += 50f;
		localPosition = ico.transform.localToWorldMatrix.MultiplyPoint(localPosition);
		UIItemTip.Show(item.name, item.desc, 0, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(localPosition), true);
	}
}
