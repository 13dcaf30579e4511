/*
 * Fills a panel with the dragon's name and the level limits for stages 0 to 2, marks stage 3 as
 * maximum, and then shows the panel. A click on the panel hides it again.
 */
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO;

public class DragonUpgradeInfo : MonoBehaviour
{
    public UILabel lblUpgradeTitle;
    public UILabel lblUpgrade1;
    public UILabel lblUpgrade2;
    public UILabel lblUpgrade3;
    public UILabel lblUpgrade4;

    private DragonVO dragon;

    public void SetData(DragonVO dragon)
    {
        this.dragon = dragon;

        lblUpgradeTitle.text = I18n.T("common.dragonstage.desc", new I18NDefine { { "dragontype", dragon.name } });
        // Each line joins the stage name, the level-limit caption and the level that
        // GetLevelByStage returns for that stage.
        lblUpgrade1.text = I18n.T("common.dragonstage.0") + ": " + I18n.T("common.dragonlimitlevel") + " " + dragon.GetLevelByStage(0);
        lblUpgrade2.text = I18n.T("common.dragonstage.1") + ": " + I18n.T("common.dragonlimitlevel") + " " + dragon.GetLevelByStage(1);
        lblUpgrade3.text = I18n.T("common.dragonstage.2") + ": " + I18n.T("common.dragonlimitlevel") + " " + dragon.GetLevelByStage(2);
        lblUpgrade4.text = I18n.T("common.dragonstage.3") + ": " + I18n.T("common.max");
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        Hide();
    }
}
