using System.Collections.Generic;

public class ApiShopItemVO : GKServerVO
{
}
