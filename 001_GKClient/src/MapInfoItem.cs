/*
 * A list row for one MapTabVO. Assigning Data casts it to MapTabVO and calls SetData. An icon path
 * containing "dragon" selects the dragon layout: a level label, a hidden number group, and a
 * texture loaded through DragonProxy using num. Any other path loads the icon with Resources.Load
 * and shows the number and troop level.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;


public class MapInfoItem : ViewListItem {
	public static string TypeName = "MapInfoItem";

	public UITexture ico;
	public UILabel lblNumber;
	public UILabel lblName;
	public UILabel lblLevel;
    public UILabel lblDragonLevel;

	public override string Type {
		get {
			return TypeName;
		}
	}

	public override object Data {
		get {
			return base.Data;
		}
		set {
			base.Data = value;
			MapTabVO vo = base.Data as MapTabVO;
			SetData(vo.ico, vo.num, vo.name, vo.level);
		}
	}

	public void SetData(string icoPath, int num, string name, int level) {
		if (icoPath.Contains("dragon")) {
			lblDragonLevel.gameObject.SetActive(true);
            lblNumber.transform.parent.gameObject.SetActive(false);
            lblDragonLevel.text = string.Format(I18n.T("common.level.value"), level);
			// Here num carries the dragon type, as MapTroopInfoContent builds that row. The
			// texture arrives later through the callback.
			DragonProxy.Instance.loadDragonIconTexture2D(num, delegate (Texture2D obj) {
				ico.mainTexture = obj;
			}, gameObject);
		} else {
			// A count of 0 is shown as empty text rather than "0".
			string numberText = num == 0 ? string.Empty : ExtraMethods.FormatWithComma(num);
            lblDragonLevel.gameObject.SetActive(false);
            lblNumber.transform.parent.gameObject.SetActive(true);
			ico.mainTexture = Resources.Load<Texture2D>(icoPath);
			lblNumber.text = numberText;
            lblLevel.text = Utils.getTroopLevel(level);
		}

		lblName.text = name;
	}
}
