/*
 * Fills one reward slot with an item's icon, name and "x" count, looked up by item id; the icon
 * loads asynchronously.
 */
using UnityEngine;
using GKClient;
using SELSAVIO.APP_VERSION;

public class ActivityCommonRewardItem : MonoBehaviour {

	public UITexture ico;
	public UILabel lblName;
	public UILabel lblCount;

	public void SetData(int itemid,int count){
		ExtraMethods.Reset(gameObject.transform);
		lblCount.text = "x" + count.ToString();
		ItemVO iv = ItemProxy.Instance.getGdsItemVO(itemid);
		lblName.text = iv.name;
		ItemProxy.Instance.loadItemIconTexture2D(iv.getIcoPath(),(Texture2D receive) => {
			ico.mainTexture = receive;
		}, this.gameObject);
		// Arabic builds mirror the icon horizontally.
		if(AppVersion.IS_ARABIC_VERSION)
			ico.transform.localScale = new Vector3(-1, 1,1);
	}

}
