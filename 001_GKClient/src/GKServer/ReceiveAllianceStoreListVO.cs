using System.Collections.Generic;

namespace GKServer
{
    /// <summary>
    /// Server reply to NetAPI.SendAPI.ALLIANCE_SHOP_LIST, as the client reads it.
    /// </summary>
    public class ReceiveAllianceStoreListVO : GKServerVO
    {
        public List<ApiShopItemVO> list;
    }
}
