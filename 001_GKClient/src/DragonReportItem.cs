/*
 * Shows a dragon's icon, loaded asynchronously by type through DragonProxy, and its level in the
 * localized level format, and logs both values.
 */
using UnityEngine;
using SELSAVIO.I18N;

public class DragonReportItem : MonoBehaviour {

	public UITexture icon;
	public UILabel level;

	public void SetData(int dragon_type,int dragon_level)
	{

		Debug.Log(dragon_type+","+dragon_level);
		var proxy = DragonProxy.Instance;
		proxy.loadDragonIconTexture2D(dragon_type,(obj)=>
		{
			icon.mainTexture = obj;
		},gameObject);


		level.text = string.Format(I18n.T("common.level.value"),dragon_level);
	}
}
