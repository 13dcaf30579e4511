namespace SELSAVIO.I18N
{
    /// <summary>
    /// A message that can be shown translated: its own text, the translation once it has come,
    /// whether it shows the translation or is waiting for one, and the heights its list row keeps
    /// for each.
    /// </summary>
    public interface ITranslator
    {
        bool isShowTranslation { get; set; }

        bool isTranslating { get; set; }

        string translation_msg { get; set; }

        string source_msg { get; }

        bool hasTranslation { get; }

        bool canTranslation { get; }

        float itemheight { get; set; }

        float itemtranslationheight { get; set; }
    }
}
