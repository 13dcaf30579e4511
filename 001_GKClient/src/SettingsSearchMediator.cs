/*
 * Mediator for the search window. On creation it sets the title and calls
 * Utils.setHNavigationWindowPaper on the view's window. SettingsSearchView reverses this with the
 * resume call in its OnDisable.
 */
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;


public class SettingsSearchMediator : GKContentMediator
{

    public new const string NAME = "SettingsSearchMediator";

    public SettingsSearchMediator(object viewComponent) : base(NAME, viewComponent) { }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("settings.search"));
        Utils.setHNavigationWindowPaper(SettingsSearchView.window);

    }

    public SettingsSearchView SettingsSearchView
    {
        get { return ViewComponent as SettingsSearchView; }
    }
}
