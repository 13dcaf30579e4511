/*
 * Fills the resource section of a scout report with held and uncollected amounts for wood, food,
 * stone and ore. All four rows are filled, but stone and ore stay hidden unless CityProxy reports
 * that resource as displayed. Each shown row adds 50 to the base height of 180 for both the
 * background and the border. bottom and height follow the border height.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;


public class ScoutResource : MonoBehaviour {
    public UILabel lblRes;
    public UISprite lblResBg;
	public UILabel lblHeld;
	public UILabel lblNotCollect;
	public GameObject resGroup;
    public ScoutResourceItem wood;
    public ScoutResourceItem food;
    public ScoutResourceItem stone;
    public ScoutResourceItem ore;


    public UISprite bg;
	public UISprite border;

    public void SetData(ScoutContent content)
	{
        lblRes.text = I18n.T("common.resource");
        lblHeld.text = I18n.T("common.scoutresheld");
        lblNotCollect.text = I18n.T("common.notcollect");
        // The title background is 72 units wider than the measured label.
        lblResBg.width = lblRes.width + 72;

        wood.SetData(new ScoutRes(I18n.T("common.wood.name"), content.woodheld,content.woodNotCollect));
        food.SetData(new ScoutRes(I18n.T("common.food.name"), content.foodheld, content.foodNotCollect));
        stone.SetData(new ScoutRes(I18n.T("common.stone.name"), content.stoneheld, content.stoneNotCollect));
        ore.SetData(new ScoutRes(I18n.T("common.ore.name"), content.oreheld, content.oreNotCollect));

        // Set height (180) and show necessary element
        stone.gameObject.SetActive(false);
        ore.gameObject.SetActive(false);
        // Resetting the height before adding means repeated calls don't pile up the 50-unit
        // increments; with both stone and ore shown, the height is 280.
        border.height = bg.height = 180;

        if (CityProxy.Instance.IsResDisplay(ResourceConstants.STONE))
        {
            stone.gameObject.SetActive(true);
            bg.height += 50;
            border.height += 50;
        }
        if (CityProxy.Instance.IsResDisplay(ResourceConstants.ORE))
        {
            ore.gameObject.SetActive(true);
            bg.height += 50;
            border.height += 50;
        }
    }

    public float bottom
	{
		get
		{
			return this.transform.localPosition.y - border.height;
		}
	}
	
	public float height
	{
		get
		{
			return border.height;
		}
	}
}
