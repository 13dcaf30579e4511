/// <summary>
/// Alliance store row (GDS_alliance_store): an item of the store, the tab it shows under, its
/// prices in loyalty and in alliance funds, and the level it unlocks at.
/// </summary>
public class AllianceStoreGDS
{
	public	int		ID;
	public	int		TAB;
	public	int		LOYALTY_PRICE;
	public	int		FUNDS_PRICE;
	public	int		UNLOCK_LEVEL;
}
