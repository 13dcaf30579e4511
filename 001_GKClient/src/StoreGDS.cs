/// <summary>
/// Plain data row placing one store entry by tab and order, with its prices.
/// </summary>
public class StoreGDS
{
	public	int		TAB	;
	public	int		ID	;
	public	int		ORDER	;
	public	int		ORG_PRICE	;
	public	int		STORE_PRICE	;
	public	int		HOT_NUM;
}
