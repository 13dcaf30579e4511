/*
 * Builds the reinforcements section of a scout report: a header with a localized title and count,
 * then one ScoutReinforceTroopReportItem per reinforcing player, stacked vertically inside the
 * content object. ShowHeader sets the count and, in rough mode, collapses the section to header
 * height. SetData calls ShowHeader, then, if there are players, lays out their items and sizes the
 * background and border to fit. bottom and height read the itemHeight left by these calls.
 */
using UnityEngine;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections.Generic;

public class ScoutReinforce : MonoBehaviour {


    public UISprite header;
    public UISprite bg;
    public UISprite border;
	public UISprite tab;
	public UISprite decbar;
    public UILabel lblTitle;
    public UISprite lblTitleBg;
    public UILabel lblDefenseNumber;
    public GameObject body;
    public GameObject content;

	public ScoutReinforceTroopReportItem itemTemplate;
	private float itemHeight;

    public void Awake()
    {
        lblTitle.text = I18n.T("common.reinforcements");
        lblTitleBg.width = lblTitle.width + 73;
    }

    public void ShowHeader(ScoutContent content, bool isRough)
    {
        if (isRough)
        {
            lblDefenseNumber.text = content.roughReinforceCount;
            tab.gameObject.SetActive(false);
            decbar.gameObject.SetActive(true);

            border.height = header.height;
            bg.height = header.height;
            body.SetActive(false);
            itemHeight = header.height;
        }
        else
        {
            lblDefenseNumber.text = content.reinforcecount;
        }
    }

    public void SetData(ScoutContent content, bool isRough)
	{
        ShowHeader(content, isRough);

        List<ReinforcePlayer> reinfoceplayers = content.GetReinforcePlayers ();
		// With no players nothing is built, and itemHeight keeps whatever it held before; in
		// non-rough mode that is its earlier value, which starts at zero.
		if (reinfoceplayers.Count > 0) //needs Show list
		{
			tab.gameObject.SetActive(true);
			decbar.gameObject.SetActive(false);

			body.gameObject.SetActive(true);

			int posY = 0;
			foreach(ReinforcePlayer reinfoceplayer in reinfoceplayers)
			{
				ScoutReinforceTroopReportItem item = GameObject.Instantiate<ScoutReinforceTroopReportItem>(itemTemplate);
				List<TroopVO>  troopList = content.GetReinforceTroopsByPlayerId(reinfoceplayer.index);
                item.setData(reinfoceplayer.player_name, reinfoceplayer.player_level, troopList, isRough);
				item.transform.parent = this.content.transform ;
				item.transform.localPosition = new Vector3(0, -posY, 0);
				item.transform.localScale = Vector3.one;
				// Each item sits below the previous one with a 5-unit gap: items 100 and 120 tall
				// start at y 0 and -105, which leaves posY at 230.
				posY += (item.ItemHeight + 5);
			}
			// Adds 80 units beyond the stacked items, so a posY of 230 gives a height of 310.
			bg.height = posY + 80;
			border.height = bg.height;
            itemHeight = border.height;
        }
        
    }
    public float bottom
    {
        get
        {
            return this.transform.localPosition.y - itemHeight;
        }
    }

    public float height
    {
        get
        {
            return itemHeight;
        }
    }
}
