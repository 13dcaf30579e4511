using System.Collections.Generic;

public class ApiAllianceShopBuyVO : GKServerVO
{
}
