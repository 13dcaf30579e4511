/// <summary>
/// Item ids of the login chest keys, as ItemProxy names them.
/// </summary>
public class CommConst
{
	public const int PROP_SILVERKEY_ID = ItemProxy.ID_SILVER_CHEST_KEY;
	public const int PROP_GOLDKEY_ID = ItemProxy.ID_GOLD_CHEST_KEY;
}
