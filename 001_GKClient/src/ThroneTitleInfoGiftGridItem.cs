using UnityEngine;
using SELSAVIO;

public class ThroneTitleInfoGiftGridItem : MonoBehaviour {

	public UISprite spriteIco;
	public UITexture ico;
	public UILabel lblNumber;
	string itemName;
	string itemDesc;
	
	/// <summary>
	/// obj is positional: [0] icon, [1] name, [2] whether the icon is a texture, [3] count, [4]
	/// description, [5] passed on to LoadRewardTexture.
	/// </summary>
	public void SetData(object[] obj)
	{
		if (System.Convert.ToBoolean(obj[2])) {
			this.spriteIco.gameObject.SetActive (false);
			this.ico.gameObject.SetActive (true);
			// The texture arrives through the callback, so ico may stay empty until it loads.
			Utils.LoadRewardTexture(obj[5],obj[0],delegate(Texture2D tex) {
				ico.mainTexture = tex;
			});
		} else {
			this.spriteIco.gameObject.SetActive (true);
			this.ico.gameObject.SetActive (false);
			this.spriteIco.spriteName = obj[0].ToString ();
			this.spriteIco.MakePixelPerfect ();
		}
		this.lblNumber.text = System.Convert.ToInt32(obj[3]).ToString();
		this.itemName = obj[1].ToString();
		this.itemDesc = obj[4].ToString();
		
		// In the Arabic build the icon is mirrored and the count label moves to x = 11.
		if (APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
			this.ico.transform.localScale = new Vector3(-1,1,1);
			this.lblNumber.transform.localPosition = new Vector3(11, lblNumber.transform.localPosition.y, lblNumber.transform.localPosition.z); 
		}
	}
	
	public void ShowTooltip ()
	{
		var _t = this.transform.localPosition;
		_t.x += ico.width/2;
		UIItemTip.Show(this.itemName, this.itemDesc,ico.width, UICamera.current.GetComponent<Camera>().WorldToScreenPoint (this.transform.position),true,null);
	}
}
