/*
 * Fills a scout report's city-defense row, either from a ScoutContent (localized title and
 * "current/total" defense) or from a caller's own title and text, and reports its extent from the
 * header sprite.
 */
using UnityEngine;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;

public class ScoutDefenseCity : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblDefenseNumber;
    public UISprite header;
    public void SetData(ScoutContent content)
    {
       
        lblTitle.text = I18n.T("common.scoutcity");
        lblDefenseNumber.text = content.currentDefense + "/" + content.totalDefense;
    }
    public void SetData(string title,string desc)
    {
        lblTitle.text = title;
        lblDefenseNumber.text = desc;
    }
    public float bottom
    {
        get
        {
            // Subtracting the header height gives the row's lower edge, where a stacking caller
            // can place the next row.
            return this.transform.localPosition.y - header.height;
        }
    }

    public float height
    {
        get
        {
            return header.height;
        }
    }
}
