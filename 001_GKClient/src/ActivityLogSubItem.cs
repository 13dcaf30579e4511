/*
 * Renders one row of an activity log list in one of two modes: a ranked entry or a section header,
 * chosen by whether the entry's titleName is empty. The check button passes the row's rewards up
 * the hierarchy as a "CheckMore" message.
 */
using GKClient;

public class ActivityLogSubItem : UnityEngine.MonoBehaviour
{
	public UILabel lblName;
	
	public UILabel lblCheckRewardName;
	
	public UISprite rank;
	
	public UILabel lblRank;

	public UILabel lblTitle;
	
	public UnityEngine.GameObject body;
	
	public UnityEngine.GameObject btnCheck;
	
	public UISprite titleBg;
	
	public GKClient.Activity_PaymentLogSubVO vo = null;

	void Awake()
	{
		lblCheckRewardName.text = SELSAVIO.I18N.I18n.T("common.checkreward",null);
	}

	public void SetData(GKClient.Activity_PaymentLogSubVO vo)
	{
		ExtraMethods.Reset(transform);
		this.vo = vo;
		// An empty titleName means a ranked entry. Otherwise the row becomes a header that shows
		// only the title label and its background.
		if (string.IsNullOrEmpty(vo.titleName))
		{
			body.SetActive(true);
			lblName.text = vo.title_name;
			lblTitle.text = string.Empty;
			titleBg.gameObject.SetActive(false);
			lblRank.gameObject.SetActive(false);
			rank.gameObject.SetActive(true);
			if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
			{
				rank.transform.localScale = new UnityEngine.Vector3(-1, 1, 1); 
			}
			// Orders 1 to 3 get a rank sprite. Any other order hides the sprite and shows the
			// order as text through FormatWithComma.
			if (vo.order == 1)
			{
				rank.spriteName = "rank_1";
			}
			else if (vo.order == 2)
			{
				rank.spriteName = "rank_2";
			}
			else if (vo.order == 3)
			{
				rank.spriteName = "rank_3";
			}
			else
			{
				lblRank.gameObject.SetActive(true);
				this.lblRank.text = ExtraMethods.FormatWithComma(vo.order);
				rank.gameObject.SetActive(false);
			}
			btnCheck.SetActive(!vo.isKingdom);
		}
		else
		{
			body.SetActive(false);
			btnCheck.SetActive(false);
			lblTitle.text = vo.titleName;
			titleBg.gameObject.SetActive(true);
			// The header background is sized to the title text plus 224 units.
			titleBg.width = lblTitle.width+224;
		}
	}

	public void OnCheckReward()
	{
		if (vo != null && vo.items != null)
		{
			SendMessageUpwards("CheckMore",vo.rewards);
		}
	}
}
