/*
 * Shows the localized skill title and content.skills as text; a null skills value leaves the label
 * unchanged.
 */
using UnityEngine;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;

public class ScoutSkill : MonoBehaviour {
    public UILabel lblTitle;
    public UILabel lblDefenseNumber;
    public void SetData(ScoutContent content)
	{
        lblTitle.text = I18n.T("common.scoutskill");
        if (content.skills!=null)
		{
            lblDefenseNumber.text = content.skills;
		}

	}
}
