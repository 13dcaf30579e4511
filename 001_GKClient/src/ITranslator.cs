/// <summary>
/// A message whose text can be shown translated: chat lines, private mail, news and alliance
/// comments. The row shows translation_msg while isShowTranslation is set, else source_msg, and
/// remembers its measured heights for both.
/// </summary>
public interface ITranslator
{
	bool isShowTranslation { get; set; }
	bool isTranslating { get; set; }
	string translation_msg { get; set; }
	string source_msg { get; }
	bool hasTranslation { get; }
	float itemheight { get; set; }
	float itemtranslationheight { get; set; }
	string from_lang { get; set; }
	bool canTranslation { get; }
}
