/*
 * One day's reward entry with a claim status. SetReward turns reward rows into item objects.
 */
using GKClient;
using System.Collections.Generic;

public class DragonRewardItem
{
    public int day;
    public List<ItemVO> items;
    public DragonRewardItemStatus status;

    public void SetReward(int[][] rewards)
    {
        if (items == null)
        {
            items = new List<ItemVO>();
        }
        foreach (int[] row in rewards)
        {
            // Only indexes 1 and 2 of each row are read, as item type and count.
            int itemType = row[1];
            int itemCount = row[2];
            items.Add(new ItemVO(itemType, itemCount));
        }
    }
}
