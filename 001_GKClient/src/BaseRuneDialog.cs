/*
 * Shared base for rune dialogs that builds a hidden help panel in Awake and toggles it against the
 * help button, so the button is hidden while the panel shows and comes back when the panel closes.
 */
using UnityEngine;

using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using I18N = SELSAVIO.I18N.I18n;

public class BaseRuneDialog : GKContent
{
    public UIButton btnHelp;
    public UIHelpContent helpContent;

    public virtual void Awake()
    {
        InitHelpContent();
    }

    private void InitHelpContent()
    {
        // Replaces the prefab reference with a child instance, so later Show and Hide calls act on
        // this dialog's own copy.
        helpContent = MonoBehaviour.Instantiate(helpContent);
        helpContent.transform.parent = transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300,-190,0);
        helpContent.Hide();
        helpContent.SetAttr(I18N.T("common.rune.spells"), I18N.T("rune.help.content"), () =>
        {
            btnHelp.gameObject.SetActive(true);
            helpContent.Hide();
        }, false);
    }

    public void OnClickHelp()
    {
        btnHelp.gameObject.SetActive(false);
        helpContent.Show();
    }
}
