/*
 * One row of reward icons. SetData fills one RewardListItem per entry of itemList and hides the
 * rest, so a list shorter than items leaves the trailing slots hidden.
 */
using GKClient;
using System.Collections.Generic;
using System;

public class IAPRandomGridItem:ViewListItem {
    public static String TypeName = "IAPRandomGridItem";
    
    public List<RewardListItem> items;
    public override String Type {
        get {
            return IAPRandomGridItem.TypeName;
        }
    }
    public void SetData(List<int[]> itemList)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (i < itemList.Count)
            {
                items[i].gameObject.SetActive(true);
                int[] itemArray = itemList[i];
                // Each entry is read as type, id and count. Only type 1 is looked up through
                // ItemProxy and given data; for other types the slot is shown but SetData is not
                // called.
                int itemType = itemArray[0];
                int itemId = itemArray[1];
                if(itemType == 1)
                {
                    ItemVO itemVO = ItemProxy.Instance.getGdsItemVO(itemId);
                    items[i].SetData(
                        new RewardVO() { item_ico = itemVO.getIcoPath(), itemCount = itemArray[2], itemName = itemVO.name, itemDesc = itemVO.desc, item = itemVO }
                        );
                }
                
                
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }
    }

    
}
