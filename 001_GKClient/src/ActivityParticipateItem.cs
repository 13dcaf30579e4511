/*
 * Shows one participant's avatar, name and point total, and a null entry blanks the row and hides
 * the icon. The avatar arrives through a callback that sets the texture once it is loaded.
 */
using UnityEngine;
using GKView;

public class ActivityParticipateItem : MonoBehaviour
{
	public UITexture ico;

	public UILabel lblName;

	public UILabel lblPoint;

	public void SetData(Activity_PaymentAlliancePointVO vo)
	{
		if (vo == null)
		{
			this.lblPoint.text = string.Empty;
			this.lblName.text = string.Empty;
			this.ico.gameObject.SetActive(false);
			return;
		}
		this.ico.gameObject.SetActive(true);
		this.lblPoint.text = ExtraMethods.FormatWithComma(vo.point);
		this.lblName.text = vo.player_name;
		PlayerProxy.Instance.loadIconTexture(vo.avatar, delegate(UnityEngine.Texture2D obj) {
			this.ico.mainTexture = obj;
			return;
		});
	}
}
