/// <summary>
/// Item ids of the login chest keys.
/// </summary>
public class CommConst
{
	public const int PROP_SILVERKEY_ID = 90001;
	public const int PROP_GOLDKEY_ID = 90002;
}
