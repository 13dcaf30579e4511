/// <summary>
/// One item on sale in the alliance store and its stock, named as the buy requests send them.
/// </summary>
public class ApiShopItemVO : GKServerVO
{
    public int item;
    public int count;
}
