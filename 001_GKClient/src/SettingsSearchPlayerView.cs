/*
 * Player search tab. On start it sets the placeholder and button text and switches the list to two
 * columns. The search button raises OnClickSearch with the raw input value, unless the input is
 * still showing its placeholder.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("settings_search_player_content")]
[Register(typeof(SettingsSearchPlayerViewMediator))]
public class SettingsSearchPlayerView : SimpleListView
{
    public UIInput InputLabel;

    public UILabel lblSearch;

	protected override void Start()
	{
		base.Start();
		InputLabel.defaultText = I18n.T("alliance.invites.tip");
		lblSearch.text = I18n.T("common.search");
		NumColumns = 2;
	}

    public void onClickSearch()
    {
        // The visible label equals the placeholder text while the input is empty, so an empty
        // search is skipped.
        if (InputLabel.label.text == InputLabel.defaultText)
        {
            return;
        }

        if (OnClickSearch != null)
        {
            OnClickSearch(InputLabel.value);
        }
    }

    public event Action<string> OnClickSearch;

}
