/*
 * Fills one leader reward slot with an item's name, icon and "x" count from its item id; Arabic
 * builds mirror the icon horizontally.
 */
using UnityEngine;
using GKClient;
using SELSAVIO.APP_VERSION;

public class ActivityLeaderRewardItem : MonoBehaviour {

	public UILabel lblName;
	public UITexture ico;
	public UILabel lblCount;

	public void SetData(int itemid,int count){
		ExtraMethods.Reset(gameObject.transform);
		lblCount.text = "x" + count.ToString();
		lblName.text = ItemProxy.Instance.getGdsItemVO(itemid).name;
		// The icon loads asynchronously and is bound to this game object.
		ItemProxy.Instance.loadItemIconTexture2D(ItemProxy.Instance.getGdsItemVO(itemid).getIcoPath(),(Texture2D receive) => {
			ico.mainTexture = receive;
		}, this.gameObject);
		if(AppVersion.IS_ARABIC_VERSION)
			ico.transform.localScale = new Vector3(-1, 1,1);
	}
}
