/*
 * DevLogin is a developer login panel. Show saves a callback, fills the test mobile and user IDs
 * from Settings, and rebuilds the server, language and skip-FTE controls from PlayerPrefs.
 * DebugLogin writes the entered IDs back, applies the chosen language and server, stores the
 * server key and then runs the saved callback. The Clear methods wipe PlayerPrefs, the GDS cache,
 * the message database or the bundle cache. The two toggles switch local GDS use and FTE skipping.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.AssetBundles;

public class DevLogin : MonoBehaviour
{
    public const string DEV = "dev";
	public const string BETA = "beta";
	public const string STAGE = "stage";
	public const string PROD = "prod";

    public UIPopupList popServer;
    public UIInput lblName;
    public UIInput lblUser;
	public UIPopupList popLan;
    public UIToggle localGDS;
    public UIToggle skipFTE;

	private System.Action callback;

    public void Awake()
    {
        I18n.lang = LanguageManager.currentLanguage.ToString();

        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            // The picker is hidden but is still filled in Show and read in DebugLogin, so the
            // stored or English default language is still applied.
            popLan.gameObject.SetActive(false);
        }
    }

    public void Show(System.Action callback)
    {
        this.callback = callback;

        gameObject.SetActive(true);

        if (Settings.testMobileId != null)
        {
            lblName.value = Settings.testMobileId;
        }

        if (Settings.testUserId != null)
        {
            lblUser.value = Settings.testUserId;
        }

        InitServerPort();
        InitLanguage();
        InitSkipFTEToggle();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void InitServerPort()
    {
        popServer.Clear();
        popServer.AddItem(DEV);
        popServer.AddItem(BETA);
        popServer.AddItem(STAGE);
        popServer.AddItem(PROD);

        if (PlayerPrefs.HasKey("port"))
        {
            string key = PlayerPrefs.GetString("port");
            // A stored key that is not one of the four names falls back to BETA, the same as
            // having no stored key.
            popServer.value = key == DEV || key == BETA || key == STAGE || key == PROD ? key : BETA;
        }
        else
        {
            popServer.value = BETA;
        }
    }

	private void InitLanguage()
	{
		popLan.Clear();

		var langs = System.Enum.GetNames(typeof(LanguageConstants));

		foreach(var lang in langs)
		{
            // Each item shows the display name but carries the enum name as its data; DebugLogin
            // parses that data back with Enum.Parse.
            popLan.AddItem(LanguageManager.GetLangName(lang), lang); 
		}

        if (PlayerPrefs.HasKey("lan"))
        {
            popLan.value = LanguageManager.GetLangName(PlayerPrefs.GetString("lan"));
        }
        else
        {
            // With no saved "lan" preference, English is selected.
            popLan.value = LanguageManager.GetLangName( LanguageConstants.en.ToString() );
        }
	}

	public void DebugLogin()
    {
        // When either ID differs from the last one used, the cached AccountProxy user ID and
        // original mobile ID are cleared.
        if (Settings.testMobileId != lblName.value || Settings.testUserId != lblUser.value)
        {
            AccountProxy.UserID = 0;
            AccountProxy.OrgMobileID = string.Empty;
        }
        Settings.testMobileId = lblName.value;
        Settings.testUserId = lblUser.value;

        // Without a callback, which means Show was never called, only the IDs are saved; language
        // and server are applied only on this path.
        if ( callback != null )
        {
            gameObject.SetActive(false);
            var lanCode = popLan.data.ToString();
			var lanEnum = (LanguageConstants)System.Enum.Parse(typeof(LanguageConstants), lanCode);
            LanguageManager.currentLanguage = lanEnum;
            I18n.lang = LanguageManager.currentLanguage.ToString();

            var portKey = popServer.value;
            NetAPI.SetPort(portKey);

            // Only the server key is persisted here; the language choice is not written to
            // PlayerPrefs.
            PlayerPrefs.SetString("port", portKey);

            callback();
        }
    }

    public void ClearCache()
    {
        PlayerPrefs.DeleteAll();
    }

    public void ClearGDS()
    {
        FileSystem.CleanCache();
    }

    public void ClearBundle()
    {
        CacheManager.Instance.CleanCache();
    }

    public void ClearDB()
    {
        FileSystem.CleanMessageDB();
    }

    public void SwitchLocalGDS()
    {
        // Ticking the local GDS toggle turns VersionSystem.isUpgrade off, and unticking it turns
        // it on.
        VersionSystem.isUpgrade = !localGDS.value;
    }

    private void InitSkipFTEToggle()
    {
        // GetInt returns 0 for a missing key, so FTE skipping is off until it has been saved as 1.
        int i = PlayerPrefs.GetInt("skipFTE");
        var value = i == 0 ? false : true;
        skipFTE.value = value;
        FTECommand.SkipFTE = value;
        skipFTE.onChange.Add(new EventDelegate(SwitchSkipFTE));
    }

    public void SwitchSkipFTE()
    {
        var state = skipFTE.value;
        FTECommand.SkipFTE = state;
        PlayerPrefs.SetInt("skipFTE", state ? 1 : 0);
    }

}
