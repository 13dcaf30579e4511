/*
 * Holds the widgets of one privilege row, which VIPItem.addItem fills in. In Arabic builds Awake
 * mirrors the icon by flipping its x scale.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;

public class VIPPrivilegeItem : MonoBehaviour
{
	public UITexture icon;
	public UILabel lblName;
	public UILabel currNumber;
	public UILabel currUnit;
	public UILabel nextNumber;
	public UILabel nextUnit;
	public GameObject valueUp;
	public UILabel valueNew;
	public UISprite valueImg;


	void Awake()
	{
		if(SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			icon.transform.localScale = new Vector3(-1f,1f, 1f);
		}
	}
}
