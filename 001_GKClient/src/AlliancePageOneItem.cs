using UnityEngine;
/// <summary>
/// First menu page of alliance features; labels are filled once in Awake, and only the two counter
/// badges change afterwards.
/// </summary>
public class AlliancePageOneItem : ViewListItem
{
    public static string TypeName = "AlliancePageOneItem";
    public UILabel lblAllianceNumber;
    public UILabel lblBattle;
    public UILabel lblStore;
    public UILabel lblHelp;
    public UILabel lblResHelp;
    public UILabel lblReinfore;
	public UILabel lblTerriory;
    public UILabel lblTerrioryTip;
    public UILabel lblTech;

    public override string Type { get { return TypeName; } }

    public void Awake()
    {
        lblBattle.text = I18N.T("common.alliancebattles");
        lblStore.text = I18N.T("dialogs.alliancestore.title");
        lblHelp.text = I18N.T("dialogs.alliancehelp.title");
        lblResHelp.text = I18N.T("common.resourcehelp");
        lblReinfore.text = I18N.T("common.reinforce");
		lblTerriory.text = I18N.T("common.allianceterriory");
        lblTech.text = I18N.T("common.alliance_research");
    }

    /// <summary>
    /// The badge is hidden for zero or negative counts, but its text is still set, so a stale value
    /// never shows when it reappears.
    /// </summary>
    public void ShowAllianceNumber(int num)
    {
        lblAllianceNumber.gameObject.SetActive(num > 0);
        lblAllianceNumber.text = num.ToString();
    }
    
    /// <summary>
    /// Same rule as the member badge: shown only for a positive count.
    /// </summary>
    public void ShowAllianceTerrioryTip(int num)
    {
        lblTerrioryTip.gameObject.SetActive(num > 0);
        lblTerrioryTip.text = num.ToString();
    }
}
