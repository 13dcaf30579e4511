/*
 * Label for one stage mark on a progress bar; SetPoint writes the point value through
 * FormatWithComma.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;


public class StageProgressTagUI : MonoBehaviour {
	public UILabel lblPoint;
	public UISprite stage;
	public UISprite icon;

	public void SetPoint(int point)
	{
		lblPoint.text = point.FormatWithComma();

	}
}
