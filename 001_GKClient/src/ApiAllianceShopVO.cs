using System.Collections.Generic;

public class ApiAllianceShopVO : GKServerVO
{
}
