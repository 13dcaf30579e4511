/// <summary>
/// Plain data row pairing a localization key with its text content.
/// </summary>
public class LocalizationGDS
{
	public string	S_KEY;
	public string	S_CONTENT;	
}
