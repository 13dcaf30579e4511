/*
 * Shows one troop type's losses in a report: an icon loaded from a Resources path, wounded, killed
 * and survived counts with comma grouping, and the troop level.
 */
using UnityEngine;
using SELSAVIO;

using GKClient;
using I18N = SELSAVIO.I18N;
public class ReportTroopItem : ViewListItem {
    public UITexture troopIco;
    public UILabel lblWounded;
    public UILabel lblWoundedNumber;
    public UILabel lblKilled;
    public UILabel lblKilledNumber;
    public UILabel lblSurvied;
    public UILabel lblSurviedNumber;
    public UILabel lblLevel;
    public static string TypeName = "ReportTroopItem";
    public override string Type
    {
        get { return ReportTroopItem.TypeName; }
    }
    public void Awake()
    {
        this.lblWounded.text = I18N.I18n.T("dialogs.report.wounded.title");
        this.lblKilled.text = I18N.I18n.T("dialogs.report.killed.title");
        this.lblSurvied.text = I18N.I18n.T("dialogs.report.survived.title");
    }

    public void SetData(ReportTroop report)
    {
        // Resources.Load returns null when the path is missing, which leaves the icon without a
        // texture.
        this.troopIco.mainTexture = Resources.Load<Texture2D>(report.troopico);
        // A wounded count of -1 is shown as "~" instead of a number.
        this.lblWoundedNumber.text = report.wounded == -1 ? "~" : report.wounded.FormatWithComma();
        this.lblKilledNumber.text = report.killed.FormatWithComma();
        this.lblSurviedNumber.text = report.survied.FormatWithComma();
        this.lblLevel.text = Utils.getTroopLevel(report.troopLevel);
    }
}
