/*
 * Fills the banner at the top of an alliance store list with a title, a currency sprite and a
 * formatted amount. It then lays the three widgets out left to right from the title's position,
 * with OFFSET units between them; for example, a title at x 0 with width 120 puts the sign at x
 * 130.
 */
using UnityEngine;
using SELSAVIO.I18N;
using GKClient;

public class AllianceStoreBanner : MonoBehaviour {
    public const int OFFSET = 10;
	public UILabel lblTitle;
	public UISprite icoSign;
	public UILabel lblNumber;

	public void SetData (int type, int value) {
        // Type 1 shows alliance funds; any other value, including 0, shows loyalty.
        if (type == 1) {
			lblTitle.text = I18n.T("common.alliancefunds");
			icoSign.spriteName = "common_gold";
		} else {
			lblTitle.text = I18n.T("common.loyalty");
			icoSign.spriteName = "common_sliver";
		}

		lblNumber.text = value.FormatWithComma();

		Vector3 titlePos = lblTitle.transform.localPosition;
		Vector3 signPos = icoSign.transform.localPosition;
		Vector3 numberPos = lblNumber.transform.localPosition;

		signPos.x = titlePos.x + lblTitle.width + OFFSET;
		icoSign.transform.localPosition = signPos;

		if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
			numberPos.x = signPos.x + icoSign.width + OFFSET + lblNumber.width / 2;
		} else {
			numberPos.x = signPos.x + icoSign.width + OFFSET;
		}

		lblNumber.transform.localPosition = numberPos;
	}
}
