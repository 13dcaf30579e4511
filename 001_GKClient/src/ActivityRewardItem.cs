/*
 * Shows one reward as an icon, the item's name from game data, and "x" plus the count, such as
 * "x5". The icon loads through a callback tied to this object, and the Arabic build mirrors it
 * horizontally.
 */
using UnityEngine;

public class ActivityRewardItem : MonoBehaviour
{
	public UILabel lblCount;

	public UILabel lblName;

	public UITexture ico;

	public void SetData(int itemid, int itemcount)
	{
		lblCount.text = "x" + itemcount.ToString();
		lblName.text = ItemProxy.Instance.getGdsItemVO(itemid).name;
		ItemProxy.Instance.loadItemIconTexture2D(ItemProxy.Instance.getGdsItemVO(itemid).getIcoPath(), delegate(UnityEngine.Texture2D receive) {
			ico.mainTexture = receive;
		}, gameObject);
		if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			ico.transform.localScale = new UnityEngine.Vector3(-1, 1, 1); 
		}
	}
}
