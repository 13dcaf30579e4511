using System.Collections.Generic;

/// <summary>
/// One catalog row of the alliance store list: its title, its row height and its items.
/// </summary>
public class AllianceStoreVO : GKClientVO
{
    public string CatalogType;
    public int height;
    public List<AllianceStoreItemVO> storeItems;
}
