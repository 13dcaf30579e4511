/*
 * Draws a throne title badge from the title's TitleGDS entry: the icon sprite, the translated
 * name, a ribbon background chosen by title group and one of three effect objects. The entry with
 * ID 1 gets the king effect, whose child tweens are restarted. Other entries with CLASS 0 show
 * effectUp, and the rest show effectDown. When no entry is found the badge is left unchanged.
 */
using UnityEngine;

public class ThroneTitleIco : MonoBehaviour
{
	public UISprite imgTitle;
	public UISprite titleBg;
	public UILabel lblTitle;
	public GameObject effectKing;
	public GameObject effectUp;
	public GameObject effectDown;

	public void SetThroneTitle(ThroneTitleType title)
	{
		TitleGDS gds = GDSManager.Instance.GetTitleGDS ((int)title);
		if (gds != null) 
		{
			imgTitle.spriteName = gds.ICON_NAME;
			lblTitle.text = SELSAVIO.I18N.I18n.T(gds.NAME);
			switch (title) {
			case ThroneTitleType.GW:
				titleBg.spriteName = "red_piaodai";
					break;
			case ThroneTitleType.QW:
			case ThroneTitleType.DG:
			case ThroneTitleType.GJ:
			case ThroneTitleType.HJ:
			case ThroneTitleType.BJ:
			case ThroneTitleType.ZJ:
			case ThroneTitleType.NJ:
			case ThroneTitleType.QS:
				titleBg.spriteName = "iap_title_bg";
				break;
			case ThroneTitleType.NW:
			case ThroneTitleType.YJT:
			case ThroneTitleType.YMR:
			case ThroneTitleType.QD:
			case ThroneTitleType.XC:
			case ThroneTitleType.TJF:
			case ThroneTitleType.BJZ:
			case ThroneTitleType.LG:
				titleBg.spriteName = "yellow_piaodai";
				break;
			// Title types not listed keep whatever background sprite the badge already had.
			default:
				break;
			}

			// effect
			if(isKing(gds)){

				// Effects are switched only when effectUp is assigned, so a badge without effect
				// objects can use this component too.
				if(effectUp != null){
					setEffectKing();
					effectUp.SetActive(false);
					effectDown.SetActive(false);
				}
			}else if(gds.CLASS == 0){ // 君主
				if(effectUp != null){
					effectUp.SetActive(true);
					effectDown.SetActive(false);
					effectKing.SetActive(false);
				}

			}else { //domain
				if(effectUp != null){
					effectUp.SetActive(false);
					effectDown.SetActive(true);
					effectKing.SetActive(false);
				}
			}
		}
	}

	// 君王特效
	void setEffectKing(){
		if(effectKing == null)return;
		if(!effectKing.activeSelf)effectKing.SetActive(true);
		for(int i=0,l=effectKing.transform.childCount; i<l; ++i){
			Transform child = effectKing.transform.GetChild(i);
			// Every child of effectKing needs both a TweenScale and a TweenAlpha; resetting them
			// replays the effect from its start each time the badge is set.
			child.GetComponent<TweenScale>().ResetToBeginning();
			child.GetComponent<TweenAlpha>().ResetToBeginning();
		}
	}

	bool isKing(TitleGDS gds)
	{
		return (1 == gds.ID);
	}
}
