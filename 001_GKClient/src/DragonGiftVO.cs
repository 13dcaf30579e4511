/*
 * Keeps the client-side state of a dragon's seven-day reward track: Seed merges a server reward
 * list into per-day DragonRewardItem entries and stores the purchase config, and the properties
 * read that merged state back for display.
 */
using System.Collections.Generic;

public class DragonGiftVO: GKClientVO
{
    public DragonVO dragon;
    private List<DragonRewardItem> _items;
    private List<IapGDS> iap_cfg;
    private int _day;

    public DragonGiftVO()
    {

    }

    /// <summary>
    /// Matches server entries to items by index: a missing item is created with its day and
    /// rewards, while an existing one keeps its rewards and only takes the new status. _day ends as
    /// the day of the last entry in CANT or CLAIMED state, and keeps its previous value if no entry
    /// is in either state.
    /// </summary>
    public void Seed(GKServer.DragonSevenDaysReward info)
    {
        if (_items == null)
        {
            _items = new List<DragonRewardItem>();
        }
        for (int i = 0; i < info.summon_rewards.Count; i++)
        {
            GKServer.SummonRewardApi reward = info.summon_rewards[i];
            DragonRewardItem item = null;
            if (_items.Count <= i)
            {
                item = new DragonRewardItem();
                item.day = i;
                if (reward.rewards != null)
                {
                    item.SetReward(reward.rewards);
                }
                _items.Add(item);
            }
            else
            {
                item = _items[i];
            }

            item.status = (DragonRewardItemStatus)reward.reward_status;
            if (item.status == DragonRewardItemStatus.CANT || item.status == DragonRewardItemStatus.CLAIMED)
            {
                _day = item.day;
            }
        }
        iap_cfg = info.iap_cfg;
    }

    public void SeedDragon(DragonVO dragon)
    {
        this.dragon = dragon;
    }

    public List<DragonRewardItem> itemList
    {
        get
        {
            return _items;
        }
    }

    /// <summary>
    /// True if any item is CANT or WAIT. Seed must run first, since _items stays null until then.
    /// </summary>
    public bool HasGift
    {
        get
        {
            bool has = false;
            foreach(DragonRewardItem item in _items){
                if(item.status == DragonRewardItemStatus.CANT || item.status == DragonRewardItemStatus.WAIT){
                    has = true;
                    break;
                }
            }
            return has;
        }
    }

    public List<IapGDS> iapList
    {
        get
        {
            return iap_cfg;
        }
    }

    public int day
    {
        get
        {
            return _day;
        }
    }

    public bool canClaim
    {
        get
        {
            return true;
        }
    }

    public int iapID
    {
        get
        {
            return iapGDS.iap_id;
        }
    }

    /// <summary>
    /// Needs at least one IAP entry from the last Seed; iapID reads through this.
    /// </summary>
    public IapGDS iapGDS
    {
        get
        {
            return iapList[0];
        }
    }
}
