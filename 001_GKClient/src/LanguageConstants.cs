/// <summary>
/// Languages of the game. The name, in lower case, is the code saved in the "lan" preference and
/// the suffix of the localization table (GDS_localization_&lt;name&gt;); en is the default.
/// </summary>
public enum LanguageConstants
{
    en,
    fr,
    de,
    it,
    es,
    pt,
    ru,
    ko,
    ja,
    zh_cn,
    zh_tw,
    ar,
    fa,
}
