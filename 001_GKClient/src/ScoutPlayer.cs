/*
 * Fills the header of a scout report: title, target name and level, coordinate link, timestamp and
 * the target's icon. A successful scout shows the name, the level and a clickable coordinate link.
 * A failed scout replaces the name with a localized failure message chosen by scoutFail and the
 * kind of target, hides the level, and keeps the link only for alliance buildings, placing it
 * beside the title. Clicking the link moves the map to those coordinates through MapProxy.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using  System.Collections.Generic ;

public class ScoutPlayer : MonoBehaviour {
    public UILabel lblTitle;
	public UILabel lblTime;
	public UILabel lblName;
    public UILabel lblLevel;
	public LinkButton linkCoord;
	
	public UITexture playerIco;
	public UISprite border;
	private ScoutContent content;
    public void SetData(ScoutContent content)
	{
		this.content = content;
        // dic carries the player name into the generic failure message, which is used when
        // scoutFail is not -2.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("player", content.playerName);
        if (content.scoutSuccess)
		{
			lblTitle.text = content.title;
			lblName.text = content.playerName;
            lblLevel.gameObject.SetActive(true);
            linkCoord.gameObject.SetActive(true);
            lblLevel.text = I18n.T("common.lv") + " " + content.level;//"Lv."
			linkCoord.SetLinkText (content.x,content.y);
			linkCoord.OnLinkHandler += OnLinkHandler;
            
        }
		else
		{
			lblTitle.text = content.title;
            // scoutFail -2 picks a target-specific message for throne or alliance-building
            // targets. Other values use the generic message: -1 names the peace-shield buff, and
            // any other value names the anti-scout buff.
            if (content.scoutFail == -2)
            {
                if (content.isThrone == true)
                {
                    lblName.text = I18n.T("common.scoutthrone.faildesc");
                }
                else if (content.isAllianceBuilding == true)
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("typename", content.BuildingName);
                    lblName.text = I18n.T("common.scoutalliancebuilding.faildesc", param); ;
                }
            }
            else
            {
                if (content.scoutFail == -1)
                {
                    dic.Add("itemname", I18n.T("buff.peace_shield"));
                }
                else
                {
                    dic.Add("itemname", I18n.T("buff.anti_scout"));
                }
                lblName.text = I18n.T("common.scout.faildesc", dic);
            }
            lblLevel.gameObject.SetActive(false);
            if (content.isAllianceBuilding == true)
            {
                linkCoord.SetLinkText(content.x, content.y);
                linkCoord.OnLinkHandler += OnLinkHandler;

                Vector3 lblPos = linkCoord.transform.localPosition;
                // Puts the link just right of the title at y 55. The Arabic build adds half the
                // title width, half the link text width and 2 to the title's x; other builds add
                // the full title width and 2.
                if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
                {
                    lblPos.x = lblTitle.transform.localPosition.x + (lblTitle.width / 2) + (linkCoord.lblText.width / 2) + 2;
                }
                else
                {
                    lblPos.x = lblTitle.transform.localPosition.x + lblTitle.width + 2;
                }
                lblPos.y = 55;
                linkCoord.transform.localPosition = lblPos;
            }
            else
            {
                linkCoord.gameObject.SetActive(false);
            }
        }
		lblTime.text = this.content.formatTime();
        
        PlayerProxy.Instance.loadIconTexture(content.playerico, delegate(Texture2D obj) { playerIco.mainTexture = obj; });
	}

	private void OnLinkHandler (int x, int y, int kingdomID)
	{
		MapProxy.Instance.SafeGoToMap(x,y);
	}

	public float height
	{
		get
		{
			return border.height + Mathf.Abs(border.transform.localPosition.y) + 5;
		}
	}



}
