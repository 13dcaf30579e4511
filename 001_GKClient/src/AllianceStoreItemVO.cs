/// <summary>
/// One item of the alliance store. number is the stock, -1 for unlimited; the list shows only
/// items whose UnlockLevel the castle has reached.
/// </summary>
public class AllianceStoreItemVO : GKClientVO
{
    public int id;
    public string Name;
    public string Ico;
    public int funds_price;
    public int loyalty_price;
    public int number;
    public int UnlockLevel;
}
