/*
 * Applies a server reward payload to the client's state and prepares the reward popup. SeedRewards
 * hands each non-null part to the proxy that owns it: items, equipment, resources, player config
 * and alliance. GetChangeRewards compares inventory counts with what the player holds now, and the
 * two Notify methods turn inventory into an item list and open the obtain dialog through
 * GKFrameManager.
 */
using SELSAVIO;
using GKClient;
using GKView;
using GKServer;
using System.Collections.Generic;

public class GameRewardsProxy : SELSAVIO.MVC.Proxy
{
    public new const string NAME = "GameRewardsProxy";
    public GameRewardsProxy() : base(NAME) { }

	public override void OnRegister()
	{
	}

	public override void OnRemove()
	{
	}

    public static GameRewardsProxy Instance
    {
        get { return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as GameRewardsProxy; }
    }

    public void SeedRewards(ApiReceiveRewardsVO rewards)
    {
        if (rewards.inventory != null)
        {
            ItemProxy.Instance.ChangePlayerItems(rewards.inventory);
		}
		if (rewards.equip_list != null)
		{
			EquipProxy.Instance.ChangePlayerEquip(rewards.equip_list);
		}
        if (rewards.player_resource != null)
        {
            PlayerProxy.Instance.SeedResource(rewards.player_resource);
        }
        if (rewards.player_config != null)
        {
            PlayerProxy.Instance.SeedConfig(rewards.player_config);
        }
        if (rewards.alliance != null)
        {
            AllianceProxy.Instance.SeedAllianceVO(rewards.alliance, null);
        }
    }

    public Dictionary<string, int> GetChangeRewards(ApiReceiveRewardsVO rewards)
    {
        return GetChangeRewards(rewards.inventory);
    }

    /// <summary>
    /// Each entry is the inventory value minus the count held at call time, so the result depends
    /// on whether SeedRewards has run yet; with 15 in inventory and 10 held, the entry is 5. Keys
    /// must parse as integers or int.Parse throws, and a null inventory gives an empty dictionary.
    /// </summary>
    public Dictionary<string, int> GetChangeRewards(Dictionary<string, int> inventory)
    {
        Dictionary<string, int> changeRewards = new Dictionary<string, int>();
        if (inventory != null)
        {
            foreach (KeyValuePair<string, int> i in inventory)
            {
                int oldCount = ItemProxy.Instance.getPlayerItemCount(int.Parse(i.Key));
                changeRewards.Add(i.Key, i.Value - oldCount);
            }
        }

        return changeRewards;
    }
	
	public void NotifyBreakObtainView(ApiReceiveRewardsVO rewards)
	{
		List<ItemVO> rv = ItemProxy.Instance.ItemsDValue(rewards.inventory, false);
		GKFrameManager.Instance.Show("obtain_dialog", "obtain_content", new ObtainViewVO(rv, true, true, true), "transformwindow");
	}
	
	/// <summary>
	/// Unlike the break variant, this opens nothing when the payload has no inventory.
	/// </summary>
	public void NotifyChestObtainView(ApiReceiveRewardsVO rewards)
	{
		if (rewards.inventory != null)
		{
			List<ItemVO> rv = ItemProxy.Instance.ItemsDValue(rewards.inventory, false);
			GKFrameManager.Instance.Show("obtain_dialog", "obtain_content", new ObtainViewVO(rv, true, true, true), "transformwindow");
		}
	}
	
}
