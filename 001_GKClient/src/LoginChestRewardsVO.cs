/*
 * Builds a displayable reward from a raw int array. arr[0] is the reward type, arr[1] the item id
 * for item rewards and arr[2] the count; the display fields come from Utils.getRewardParseData.
 */
using System;
using GKClient;
using UnityEngine;

public class LoginChestRewardsVO
{
    public int count;
    public object type;

    public bool isTexture;

    public object texInfo;
    public string itemIco;

    public ItemVO item;

    public string name;

    public LoginChestRewardsVO(int[] arr)
    {
        object[] data = Utils.getRewardParseData(arr);

        RewardTypeConstants rewardType = (RewardTypeConstants)arr[0];

        if (rewardType == RewardTypeConstants.ITEM)
        {
            item = ItemProxy.Instance.getGdsItemVO(arr[1]);
        }
        else
        {
            item = null;
        }

        // Index 2 decides whether index 0 is texture info or a sprite name; index 1 is the name
        // and index 5 the type.
        isTexture = Convert.ToBoolean(data[2]);

        if (isTexture)
        {
            texInfo = data[0];
        }
        else
        {
            itemIco = data[0].ToString();
        }

        type = data[5];
        name = data[1].ToString();  
        count = arr[2];
    }
}
