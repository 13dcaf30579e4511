/// <summary>
/// Plain data row for one merchant offer: tab, order, prices, purchase limits and view and sale
/// dates. It has no parsing logic.
/// </summary>
public class MerchantGDS
{
	public int		PID;
	public int		ID;
	public int		TYPE;
	public int		TAB;
	public int		ORDER;
	public int		EXCHANGE_TYPE;
	public string	REWARD_ID;
	public int		OLD_PRICE;
	public string	STORE_PRICE;
	public int		LIMIT;
	public int		PERSON_LIMIT;
	public int		START_DATE_VIEW;
	public int		START_DATE_SALE;
	public int		PIC;
}
