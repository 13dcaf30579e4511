/*
 * Resolves the UI language and maps language codes to display names and ISO codes. In the
 * currentLanguage getter, an Arabic app build forces Arabic. Otherwise a saved "lan" preference
 * wins, and failing that the device system language is mapped, falling back to English. The setter
 * saves the choice to PlayerPrefs, so the getter picks it up on the next read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;

public class LanguageManager
{
    static LanguageConstants _currentLanguage = LanguageConstants.en;
    static Dictionary<LanguageConstants, string> languageNames = new Dictionary<LanguageConstants, string> {
        { LanguageConstants.en, "English" },
        { LanguageConstants.fr, "Français" },
        { LanguageConstants.de, "Deutsch" },
        { LanguageConstants.it, "Italiano" },
        { LanguageConstants.es, "Español" },
        { LanguageConstants.pt, "Português" },
        { LanguageConstants.ru, "Pусский" },
        { LanguageConstants.ko, "한국어" },
        { LanguageConstants.ja, "日本語" },
        { LanguageConstants.zh_cn, "简体中文" },
        { LanguageConstants.zh_tw, "繁體中文" },
        { LanguageConstants.ar, "العربية"},
        { LanguageConstants.fa, "فارسی"}
    };
    /// <summary>
    /// Equal to the display names stored for ar and fa in languageNames.
    /// </summary>
    public const string ArabicLangName = "العربية";
    public const string IranLangName = "فارسی";
    private LanguageManager ()
    {

    }



    static LanguageManager _instance;

    public static LanguageManager Instance {
        get {
            if (_instance == null) {
                _instance = new LanguageManager ();
            }
            return LanguageManager._instance;
        }
    }

    /// <summary>
    /// Drops the shared instance; the next Instance read builds a new one.
    /// </summary>
    public void Clear ()
    {
        _instance = null;
    }

    public static LanguageConstants currentLanguage {
        get {
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
                return LanguageConstants.ar;
            }
            if (PlayerPrefs.HasKey ("lan")) {
                // Enum.Parse here is case sensitive. The setter stores the lowercased enum name,
                // which matches lowercase names such as "en" and "zh_cn". An unknown stored string
                // makes Parse throw.
                return (LanguageConstants)LanguageConstants.Parse (typeof(LanguageConstants), PlayerPrefs.GetString ("lan"));
            }
        
            LanguageConstants lan = LanguageConstants.en;
            switch (Application.systemLanguage) {
            case SystemLanguage.French:
                lan = LanguageConstants.fr;
                break;
            case SystemLanguage.German:
                lan = LanguageConstants.de;
                break;
            case SystemLanguage.Italian:
                lan = LanguageConstants.it;
                break;
            case SystemLanguage.Spanish:
                lan = LanguageConstants.es;
                break;
            case SystemLanguage.Portuguese:
                lan = LanguageConstants.pt;
                break;
            case SystemLanguage.Russian:
                lan = LanguageConstants.ru;
                break;
            case SystemLanguage.Korean:
                lan = LanguageConstants.ko;
                break;
            case SystemLanguage.Japanese:
                lan = LanguageConstants.ja;
                break;
            // Both the generic and the simplified Chinese system languages map to zh_cn. Any
            // language not listed, for example Dutch, falls to en.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                lan = LanguageConstants.zh_cn;
                    break;
            case SystemLanguage.ChineseTraditional:
                lan = LanguageConstants.zh_tw;
                    break;
            default:
                    lan = LanguageConstants.en;
                    break;
            }
            return lan;
        }
        set {
            
            _currentLanguage = value;
            // In the Arabic build the saved value is always ar, whatever was passed in.
            if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION) {
                _currentLanguage = LanguageConstants.ar;
            }
            PlayerPrefs.SetString ("lan", _currentLanguage.ToString ().ToLower ());
        }
    }

    public static string GetLangName (string abb)
    {
        // An abbreviation that is not an enum name throws here. A valid one missing from
        // languageNames returns "English".
        LanguageConstants enumLang = (LanguageConstants)LanguageConstants.Parse (typeof(LanguageConstants), abb);
        if (languageNames.ContainsKey (enumLang)) {
            return languageNames [enumLang];
        } else {
            return "English";
        }
    }

    public static string GetCurrentLangISOCode ()
    {
        LanguageConstants lang = LanguageManager.currentLanguage;
        // Only the two Chinese variants need conversion: zh_cn becomes "zh-CN" and zh_tw becomes
        // "zh-TW". Others return the enum name, so fr gives "fr".
        if (lang == LanguageConstants.zh_cn)
            return "zh-CN";
        else if (lang == LanguageConstants.zh_tw)
            return "zh-TW";
        else
            return lang.ToString ();
    }
}
