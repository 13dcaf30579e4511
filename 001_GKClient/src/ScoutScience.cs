/*
 * Shows the localized science title and content.science as text; a null science value leaves the
 * label as it was.
 */
using UnityEngine;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;

public class ScoutScience : MonoBehaviour {
    public UILabel lblTitle;
    public UILabel lblDefenseNumber;
    public void SetData(ScoutContent content)
    {
        lblTitle.text = I18n.T("common.scoutscience");
        if (content.science != null)
        {
            lblDefenseNumber.text = content.science;
        }
    }
}
