/*
 * Base for map cells with a level badge. Show runs the render base, then shows the level label
 * group when the cell is in view or under dragon view and hides it otherwise. Subclasses such as
 * MapCastleObj override showLevel and reuse lblGroup.
 */
using UnityEngine;
using GKClient;

public class MapDataObj : MapRenderObj 
{
    public GameObject lblGroup;
	public UILabel lblLevel;

    public override void Show(MapCellVO vo,  int moveState = -1)
    {
        base.Show(vo, moveState);

		if ((vo.IsView) ||  (vo.HaveDragonView)) {
            showLevel(MapTypeConstants.FOOD);
        } else {
            hideLevel();
        }
        
        // Arabic builds use tighter character spacing on the level label.
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            this.lblLevel.spacingX = -3;
        }
    }

    protected override void DisplayPath() {

    }

    public virtual bool showLevel(MapTypeConstants mapType = MapTypeConstants.FOOD)
    {
        bool visible = false;
        
        // NONE and MONSTER leave the group untouched and return false. For other types, a level of
        // zero or less hides the group.
        if (MapTypeConstants.NONE != mapType && MapTypeConstants.MONSTER != mapType)
        {
            if (this.vo != null && this.vo.level > 0)
            {
                if (!lblGroup.activeSelf) { 
                    lblGroup.SetActive (true);
                }
                lblLevel.fontSize = 28;
                lblLevel.depth = 11;
                // Expects a child named "Sprite" under lblGroup. Its depth of 10 sits just under
                // the label's 11.
                UISprite sp = lblGroup.transform.Find("Sprite").GetComponent<UISprite> ();
                sp.depth = 10;
                lblLevel.text = this.vo.level.ToString();
                visible = true;
            }
            else
            {
                hideLevel();
            }
        }
        return visible;
    }

    void hideLevel()
    {
        if (this.lblGroup.activeSelf)
        {
            this.lblGroup.SetActive(false);
        }
    }

    public override void Hide()
    {
        base.Hide();
        hideLevel();
    }
}
