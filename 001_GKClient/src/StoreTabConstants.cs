/// <summary>
/// Store tabs that the item window opens at: OTHER holds the materials.
/// </summary>
public class StoreTabConstants
{
	public const int OTHER = 5;
}
